/*
 * Holds a two-field record, data as RespData and login as Login, in one Calraro.Imm dictionary. Mk
 * fills both keys, Get methods wrap the stored entries in their types on each call, and Set
 * methods return a new Commandpost with one key replaced. Ensure2 passes each stored field to its
 * own type's Ensure.
 */
using System.Collections.Generic;

namespace TALVERIO
{
   
   public class Commandpost
   {
      private readonly Calraro.Imm imm;
      
      private Commandpost(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      //Produce from the Immobile
      public static Commandpost FromImm(Calraro.Imm imm)
      {
         return new Commandpost(imm);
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
         RespData.Ensure(imm["data"]);
         Login.Ensure(imm["login"]);
      }
      
      public override string ToString()
      {
         return imm.ToString();
      }
      
      /* field data */
      public RespData GetData()
      {
         return RespData.FromImm(imm["data"]);
      }
      
      /// <summary>
      /// Writes the value under data in the dictionary from AsDict and wraps the result in a new
      /// instance; the receiver keeps referring to its own readonly imm.
      /// </summary>
      public Commandpost SetData(RespData value)
      {
         var d = imm.AsDict();
         d["data"] = value.ToImm();
         return new Commandpost(new Calraro.Imm(d));
      }
      
      /* field login */
      public Login GetLogin()
      {
         return Login.FromImm(imm["login"]);
      }
      
      public Commandpost SetLogin(Login value)
      {
         var d = imm.AsDict();
         d["login"] = value.ToImm();
         return new Commandpost(new Calraro.Imm(d));
      }
      
      public static Commandpost Mk(RespData data, Login login)
      {
         Dictionary<string, Calraro.Imm> dict = new Dictionary<string, Calraro.Imm>();
         dict[ "data" ] = data.ToImm();
         dict[ "login" ] = login.ToImm();
         return new Commandpost(new Calraro.Imm(dict));
      }
   }
}
