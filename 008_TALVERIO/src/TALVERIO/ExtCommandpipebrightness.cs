/*
 * Stores three integers, bright, gamma and contrast, as a Calraro.Imm dictionary and exposes them
 * as PTDInt values. Mk creates all three keys at once; each setter replaces one key and returns a
 * new instance, so changing two fields means chaining two calls and keeping the final result.
 * Ensure2 checks the three keys in turn with PTDInt.Ensure.
 */
using System.Collections.Generic;

namespace TALVERIO
{
   
   public class ExtCommandpipebrightness
   {
      private readonly Calraro.Imm imm;
      
      private ExtCommandpipebrightness(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      //Produce from the Immobile
      public static ExtCommandpipebrightness FromImm(Calraro.Imm imm)
      {
         return new ExtCommandpipebrightness(imm);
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
         Calraro.PTD.PTDInt.Ensure(imm["bright"]);
         Calraro.PTD.PTDInt.Ensure(imm["gamma"]);
         Calraro.PTD.PTDInt.Ensure(imm["contrast"]);
      }
      
      public override string ToString()
      {
         return imm.ToString();
      }
      
      /* field bright */
      public Calraro.PTD.PTDInt GetBright()
      {
         return Calraro.PTD.PTDInt.FromImm(imm["bright"]);
      }
      
      /// <summary>
      /// For example Mk(b, g, c).SetBright(b2) yields a new record with bright b2, gamma g and
      /// contrast c, built from the dictionary AsDict returns.
      /// </summary>
      public ExtCommandpipebrightness SetBright(Calraro.PTD.PTDInt value)
      {
         var d = imm.AsDict();
         d["bright"] = value.ToImm();
         return new ExtCommandpipebrightness(new Calraro.Imm(d));
      }
      
      /* field gamma */
      public Calraro.PTD.PTDInt GetGamma()
      {
         return Calraro.PTD.PTDInt.FromImm(imm["gamma"]);
      }
      
      public ExtCommandpipebrightness SetGamma(Calraro.PTD.PTDInt value)
      {
         var d = imm.AsDict();
         d["gamma"] = value.ToImm();
         return new ExtCommandpipebrightness(new Calraro.Imm(d));
      }
      
      /* field contrast */
      public Calraro.PTD.PTDInt GetContrast()
      {
         return Calraro.PTD.PTDInt.FromImm(imm["contrast"]);
      }
      
      public ExtCommandpipebrightness SetContrast(Calraro.PTD.PTDInt value)
      {
         var d = imm.AsDict();
         d["contrast"] = value.ToImm();
         return new ExtCommandpipebrightness(new Calraro.Imm(d));
      }
      
      /// <summary>
      /// Uses indexer assignment for each key, so the dictionary holds exactly these three keys; a
      /// null argument throws NullReferenceException at its ToImm call.
      /// </summary>
      public static ExtCommandpipebrightness Mk(Calraro.PTD.PTDInt bright, Calraro.PTD.PTDInt gamma, Calraro.PTD.PTDInt contrast)
      {
         Dictionary<string, Calraro.Imm> dict = new Dictionary<string, Calraro.Imm>();
         dict[ "bright" ] = bright.ToImm();
         dict[ "gamma" ] = gamma.ToImm();
         dict[ "contrast" ] = contrast.ToImm();
         return new ExtCommandpipebrightness(new Calraro.Imm(dict));
      }
   }
}
