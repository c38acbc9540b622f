/*
 * Size and offset are read as PTDInt wrappers made on each call, replaced through setters that
 * return a new OffLineFile, and checked by Ensure2 with PTDInt.Ensure. The same type is the value
 * of each entry in the offline files dictionary, whose Ensure2 calls OffLineFile.Ensure per entry.
 */
using System.Collections.Generic;

namespace TALVERIO
{
   
   /// <summary>
   /// Record with two integer fields, size and offset, kept as a dictionary inside one Calraro.Imm.
   /// </summary>
   public class OffLineFile
   {
      private readonly Calraro.Imm imm;
      
      private OffLineFile(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      //Produce from the Immobile
      public static OffLineFile FromImm(Calraro.Imm imm)
      {
         return new OffLineFile(imm);
      }
      //Convert into Immobile
      public Calraro.Imm ToImm()
      {
         return imm;
      }
      
      public static void Ensure(Calraro.Imm imm)
      {
      }
      
      public static void Ensure2(Calraro.Imm imm)
      {
         Calraro.PTD.PTDInt.Ensure(imm["size"]);
         Calraro.PTD.PTDInt.Ensure(imm["offset"]);
      }
      
      public override string ToString()
      {
         return imm.ToString();
      }
      
      /* field size */
      public Calraro.PTD.PTDInt GetSize()
      {
         return Calraro.PTD.PTDInt.FromImm(imm["size"]);
      }
      
      /// <summary>
      /// Writes the new size into the dictionary from AsDict and returns a new OffLineFile around
      /// it; keep the result, since the receiver's readonly imm is never reassigned.
      /// </summary>
      public OffLineFile SetSize(Calraro.PTD.PTDInt value)
      {
         var d = imm.AsDict();
         d["size"] = value.ToImm();
         return new OffLineFile(new Calraro.Imm(d));
      }
      
      /* field offset */
      public Calraro.PTD.PTDInt GetOffset()
      {
         return Calraro.PTD.PTDInt.FromImm(imm["offset"]);
      }
      
      public OffLineFile SetOffset(Calraro.PTD.PTDInt value)
      {
         var d = imm.AsDict();
         d["offset"] = value.ToImm();
         return new OffLineFile(new Calraro.Imm(d));
      }
      
      /// <summary>
      /// Both arguments go through ToImm, so a null size or offset throws NullReferenceException
      /// before the record is built.
      /// </summary>
      public static OffLineFile Mk(Calraro.PTD.PTDInt size, Calraro.PTD.PTDInt offset)
      {
         Dictionary<string, Calraro.Imm> dict = new Dictionary<string, Calraro.Imm>();
         dict[ "size" ] = size.ToImm();
         dict[ "offset" ] = offset.ToImm();
         return new OffLineFile(new Calraro.Imm(dict));
      }
   }
}
