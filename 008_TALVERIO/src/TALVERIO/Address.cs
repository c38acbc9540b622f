/*
 * Wraps one Calraro.Imm dictionary as a record with an integer count and a string url. FromImm and
 * ToImm move between the wrapper and the raw value unchanged, Mk builds the dictionary from both
 * fields, each Get reads one key and wraps it in its PTD type, and each Set returns a new Address
 * instead of changing a field in place.
 */
using System.Collections.Generic;

namespace TALVERIO
{
   
   public class Address
   {
      private readonly Calraro.Imm imm;
      
      private Address(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      //Produce from the Immobile
      public static Address FromImm(Calraro.Imm imm)
      {
         return new Address(imm);
      }
      //Convert into Immobile
      public Calraro.Imm ToImm()
      {
         return imm;
      }
      
      public static void Ensure(Calraro.Imm imm)
      {
      }
      
      /// <summary>
      /// Validates the stored value field by field, count as an integer and url as a string, by
      /// passing each entry to the matching PTD check.
      /// </summary>
      public static void Ensure2(Calraro.Imm imm)
      {
         Calraro.PTD.PTDInt.Ensure2(imm["count"]);
         Calraro.PTD.PTDString.Ensure2(imm["url"]);
      }
      
      public override string ToString()
      {
         return imm.ToString();
      }
      
      /* field count */
      public Calraro.PTD.PTDInt GetCount()
      {
         return Calraro.PTD.PTDInt.FromImm(imm["count"]);
      }
      
      /// <summary>
      /// Writes the new count into the dictionary from AsDict and wraps a fresh Imm built from it,
      /// so callers must keep the returned Address.
      /// </summary>
      public Address SetCount(Calraro.PTD.PTDInt value)
      {
         var d = imm.AsDict();
         d["count"] = value.ToImm();
         return new Address(new Calraro.Imm(d));
      }
      
      /* field url */
      public Calraro.PTD.PTDString GetUrl()
      {
         return Calraro.PTD.PTDString.FromImm(imm["url"]);
      }
      
      public Address SetUrl(Calraro.PTD.PTDString value)
      {
         var d = imm.AsDict();
         d["url"] = value.ToImm();
         return new Address(new Calraro.Imm(d));
      }
      
      public static Address Mk(Calraro.PTD.PTDInt count, Calraro.PTD.PTDString url)
      {
         Dictionary<string, Calraro.Imm> dict = new Dictionary<string, Calraro.Imm>();
         dict[ "count" ] = count.ToImm();
         dict[ "url" ] = url.ToImm();
         return new Address(new Calraro.Imm(dict));
      }
   }
}
