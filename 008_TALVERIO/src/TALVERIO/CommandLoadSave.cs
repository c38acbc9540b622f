/*
 * Models a tagged union held in one Calraro.Imm: save with no payload, or loadSetup, offline,
 * loadSetting or loadAll, each carrying a payload of its own type. Mk methods store the payload's
 * Imm under its tag through Imm.Variant, Is methods test the tag, and As methods unwrap the
 * payload into its type, so a caller tests with Is before calling the matching As. Ensure2 accepts
 * the value only when one of the five tags is present and checks that tag's payload.
 */
namespace TALVERIO
{
   
   public class CommandLoadSave
   {
      private readonly Calraro.Imm imm;
      
      private CommandLoadSave(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      
      //Produce from the Immobile
      public static CommandLoadSave FromImm(Calraro.Imm imm)
      {
         return new CommandLoadSave(imm);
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
      /// Each tag is tested by its own independent if, so a known tag sets ok and has its payload
      /// checked by that type's Ensure; save has no payload and only sets ok. If none of the five
      /// tags match, PTDTypeErrorException is thrown.
      /// </summary>
      public static void Ensure2(Calraro.Imm imm)
      {
         bool ok= false;
         if(imm.Is("save")){ok=true;}
         if(imm.Is("loadSetup"))
         {
            ok=true;
            Setup.Ensure(imm.As("loadSetup"));
         }
         if(imm.Is("offline"))
         {
            ok=true;
            CommandLoadSaveoffline.Ensure(imm.As("offline"));
         }
         if(imm.Is("loadSetting"))
         {
            ok=true;
            Setting.Ensure(imm.As("loadSetting"));
         }
         if(imm.Is("loadAll"))
         {
            ok=true;
            CommandLoadSaveloadAll.Ensure(imm.As("loadAll"));
         }
         if(!ok)
         {
            throw new Calraro.PTDTypeErrorException();
         }
      }
      
      public override string ToString()
      {
         return imm.ToString();
      }
      
      /* check if object is variant save */
      public bool IsSave()
      {
         return imm.Is("save");
      }
      
      public static CommandLoadSave MkSave()
      {
         // Builds the tag alone, with no payload argument to Imm.Variant.
         return new CommandLoadSave(Calraro.Imm.Variant("save"));
      }
      
      /* check if object is variant loadSetup */
      public bool IsLoadSetup()
      {
         return imm.Is("loadSetup");
      }
      
      public static CommandLoadSave MkLoadSetup(Setup var)
      {
         return new CommandLoadSave(Calraro.Imm.Variant("loadSetup", var.ToImm()));
      }
      
      /// <summary>
      /// Reads the payload stored under loadSetup and wraps it as a Setup; this method makes no Is
      /// test of its own, so call it after IsLoadSetup returns true.
      /// </summary>
      public Setup AsLoadSetup()
      {
         return Setup.FromImm(imm.As("loadSetup"));
      }
      
      /* check if object is variant offline */
      public bool IsOffline()
      {
         return imm.Is("offline");
      }
      
      public static CommandLoadSave MkOffline(CommandLoadSaveoffline var)
      {
         return new CommandLoadSave(Calraro.Imm.Variant("offline", var.ToImm()));
      }
      
      public CommandLoadSaveoffline AsOffline()
      {
         return CommandLoadSaveoffline.FromImm(imm.As("offline"));
      }
      
      /* check if object is variant loadSetting */
      public bool IsLoadSetting()
      {
         return imm.Is("loadSetting");
      }
      
      public static CommandLoadSave MkLoadSetting(Setting var)
      {
         return new CommandLoadSave(Calraro.Imm.Variant("loadSetting", var.ToImm()));
      }
      
      public Setting AsLoadSetting()
      {
         return Setting.FromImm(imm.As("loadSetting"));
      }
      
      /* check if object is variant loadAll */
      public bool IsLoadAll()
      {
         return imm.Is("loadAll");
      }
      
      public static CommandLoadSave MkLoadAll(CommandLoadSaveloadAll var)
      {
         return new CommandLoadSave(Calraro.Imm.Variant("loadAll", var.ToImm()));
      }
      
      public CommandLoadSaveloadAll AsLoadAll()
      {
         return CommandLoadSaveloadAll.FromImm(imm.As("loadAll"));
      }
   }
}
