/*
 * Aggregates seven named parts into one Calraro.Imm dictionary: info, brightness, time, cabinets,
 * points, login and size, the last held as a Coordinate. Each getter wraps the stored entry in its
 * own type on every call, each setter replaces one key and returns a new Setting, and Mk needs all
 * seven parts at once. Ensure2 hands every key to the matching type's Ensure. CommandLoadSave
 * carries a Setting as the payload of its loadSetting tag.
 */
using System.Collections.Generic;

namespace TALVERIO
{
   
   public class Setting
   {
      private readonly Calraro.Imm imm;
      
      private Setting(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      //Produce from the Immobile
      public static Setting FromImm(Calraro.Imm imm)
      {
         return new Setting(imm);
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
      /// Checks all seven keys in the order Mk stores them; the key size is validated as a
      /// Coordinate, not as an integer.
      /// </summary>
      public static void Ensure2(Calraro.Imm imm)
      {
         Setting_info.Ensure(imm["info"]);
         Setting_brightness.Ensure(imm["brightness"]);
         OptionalTime.Ensure(imm["time"]);
         Cabinets.Ensure(imm["cabinets"]);
         Points.Ensure(imm["points"]);
         Login.Ensure(imm["login"]);
         Coordinate.Ensure(imm["size"]);
      }
      
      public override string ToString()
      {
         return imm.ToString();
      }
      
      /* field info */
      public Setting_info GetInfo()
      {
         return Setting_info.FromImm(imm["info"]);
      }
      
      public Setting SetInfo(Setting_info value)
      {
         var d = imm.AsDict();
         d["info"] = value.ToImm();
         return new Setting(new Calraro.Imm(d));
      }
      
      /* field brightness */
      public Setting_brightness GetBrightness()
      {
         return Setting_brightness.FromImm(imm["brightness"]);
      }
      
      /// <summary>
      /// Replaces the whole brightness part; the other six keys are carried over from the
      /// dictionary AsDict returns.
      /// </summary>
      public Setting SetBrightness(Setting_brightness value)
      {
         var d = imm.AsDict();
         d["brightness"] = value.ToImm();
         return new Setting(new Calraro.Imm(d));
      }
      
      /* field time */
      public OptionalTime GetTime()
      {
         return OptionalTime.FromImm(imm["time"]);
      }
      
      public Setting SetTime(OptionalTime value)
      {
         var d = imm.AsDict();
         d["time"] = value.ToImm();
         return new Setting(new Calraro.Imm(d));
      }
      
      /* field cabinets */
      public Cabinets GetCabinets()
      {
         return Cabinets.FromImm(imm["cabinets"]);
      }
      
      /// <summary>
      /// Replaces the whole cabinets list; to change one cabinet, call SetAt or Append on
      /// GetCabinets() and pass the returned Cabinets here, since those edits return a new Cabinets
      /// that must be stored back through this method.
      /// </summary>
      public Setting SetCabinets(Cabinets value)
      {
         var d = imm.AsDict();
         d["cabinets"] = value.ToImm();
         return new Setting(new Calraro.Imm(d));
      }
      
      /* field points */
      public Points GetPoints()
      {
         return Points.FromImm(imm["points"]);
      }
      
      public Setting SetPoints(Points value)
      {
         var d = imm.AsDict();
         d["points"] = value.ToImm();
         return new Setting(new Calraro.Imm(d));
      }
      
      /* field login */
      public Login GetLogin()
      {
         return Login.FromImm(imm["login"]);
      }
      
      public Setting SetLogin(Login value)
      {
         var d = imm.AsDict();
         d["login"] = value.ToImm();
         return new Setting(new Calraro.Imm(d));
      }
      
      /* field size */
      public Coordinate GetSize()
      {
         return Coordinate.FromImm(imm["size"]);
      }
      
      /// <summary>
      /// Size is a Coordinate, so this setter takes a Coordinate value rather than a number.
      /// </summary>
      public Setting SetSize(Coordinate value)
      {
         var d = imm.AsDict();
         d["size"] = value.ToImm();
         return new Setting(new Calraro.Imm(d));
      }
      
      /// <summary>
      /// All seven arguments are converted with ToImm; any null argument throws
      /// NullReferenceException before the Setting is built.
      /// </summary>
      public static Setting Mk(Setting_info info, Setting_brightness brightness, OptionalTime time, Cabinets cabinets, Points points, Login login, Coordinate size)
      {
         Dictionary<string, Calraro.Imm> dict = new Dictionary<string, Calraro.Imm>();
         dict[ "info" ] = info.ToImm();
         dict[ "brightness" ] = brightness.ToImm();
         dict[ "time" ] = time.ToImm();
         dict[ "cabinets" ] = cabinets.ToImm();
         dict[ "points" ] = points.ToImm();
         dict[ "login" ] = login.ToImm();
         dict[ "size" ] = size.ToImm();
         return new Setting(new Calraro.Imm(dict));
      }
   }
}
