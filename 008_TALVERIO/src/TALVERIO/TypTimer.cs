/*
 * Represents a timer kind as a tagged union in one Calraro.Imm with nine tags: formKill, unic, rss
 * and material each carry a PTDInt, download carries a DownloadFile, and active, setting, schedule
 * and statistic carry nothing. Mk methods build the tagged value with Imm.Variant, Is methods test
 * for a tag, and As methods unwrap the payload, so callers check Is first. Ensure2 accepts a value
 * only when a known tag is present and validates that tag's payload.
 */
namespace TALVERIO
{
   
   public class TypTimer
   {
      private readonly Calraro.Imm imm;
      
      private TypTimer(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      
      //Produce from the Immobile
      public static TypTimer FromImm(Calraro.Imm imm)
      {
         return new TypTimer(imm);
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
      /// Each of the nine tags is tested by a separate if; payload tags are validated with
      /// PTDInt.Ensure or DownloadFile.Ensure, and if no tag matches, ok stays false and
      /// PTDTypeErrorException is thrown.
      /// </summary>
      public static void Ensure2(Calraro.Imm imm)
      {
         bool ok= false;
         if(imm.Is("formKill"))
         {
            ok=true;
            Calraro.PTD.PTDInt.Ensure(imm.As("formKill"));
         }
         // These four tags carry no payload, so only their presence is checked.
         if(imm.Is("active")){ok=true;}
         if(imm.Is("setting")){ok=true;}
         if(imm.Is("schedule")){ok=true;}
         if(imm.Is("statistic")){ok=true;}
         if(imm.Is("unic"))
         {
            ok=true;
            Calraro.PTD.PTDInt.Ensure(imm.As("unic"));
         }
         if(imm.Is("rss"))
         {
            ok=true;
            Calraro.PTD.PTDInt.Ensure(imm.As("rss"));
         }
         if(imm.Is("material"))
         {
            ok=true;
            Calraro.PTD.PTDInt.Ensure(imm.As("material"));
         }
         if(imm.Is("download"))
         {
            ok=true;
            DownloadFile.Ensure(imm.As("download"));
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
      
      /* check if object is variant formKill */
      public bool IsFormKill()
      {
         return imm.Is("formKill");
      }
      
      /// <summary>
      /// Wraps the integer as the payload of formKill; unic, rss and material are built the same
      /// way under their own tag names.
      /// </summary>
      public static TypTimer MkFormKill(Calraro.PTD.PTDInt var)
      {
         return new TypTimer(Calraro.Imm.Variant("formKill", var.ToImm()));
      }
      
      public Calraro.PTD.PTDInt AsFormKill()
      {
         // This method makes no Is test of its own; call it after IsFormKill returns true.
         return Calraro.PTD.PTDInt.FromImm(imm.As("formKill"));
      }
      
      /* check if object is variant active */
      public bool IsActive()
      {
         return imm.Is("active");
      }
      
      public static TypTimer MkActive()
      {
         // Calls Imm.Variant with the tag only, the same form used for setting, schedule and
         // statistic.
         return new TypTimer(Calraro.Imm.Variant("active"));
      }
      
      /* check if object is variant setting */
      public bool IsSetting()
      {
         return imm.Is("setting");
      }
      
      public static TypTimer MkSetting()
      {
         return new TypTimer(Calraro.Imm.Variant("setting"));
      }
      
      /* check if object is variant schedule */
      public bool IsSchedule()
      {
         return imm.Is("schedule");
      }
      
      public static TypTimer MkSchedule()
      {
         return new TypTimer(Calraro.Imm.Variant("schedule"));
      }
      
      /* check if object is variant statistic */
      public bool IsStatistic()
      {
         return imm.Is("statistic");
      }
      
      public static TypTimer MkStatistic()
      {
         return new TypTimer(Calraro.Imm.Variant("statistic"));
      }
      
      /* check if object is variant unic */
      public bool IsUnic()
      {
         return imm.Is("unic");
      }
      
      public static TypTimer MkUnic(Calraro.PTD.PTDInt var)
      {
         return new TypTimer(Calraro.Imm.Variant("unic", var.ToImm()));
      }
      
      public Calraro.PTD.PTDInt AsUnic()
      {
         // Unwraps the unic payload as a PTDInt; call after IsUnic returns true, as no tag test
         // happens here.
         return Calraro.PTD.PTDInt.FromImm(imm.As("unic"));
      }
      
      /* check if object is variant rss */
      public bool IsRss()
      {
         return imm.Is("rss");
      }
      
      public static TypTimer MkRss(Calraro.PTD.PTDInt var)
      {
         return new TypTimer(Calraro.Imm.Variant("rss", var.ToImm()));
      }
      
      public Calraro.PTD.PTDInt AsRss()
      {
         return Calraro.PTD.PTDInt.FromImm(imm.As("rss"));
      }
      
      /* check if object is variant material */
      public bool IsMaterial()
      {
         return imm.Is("material");
      }
      
      public static TypTimer MkMaterial(Calraro.PTD.PTDInt var)
      {
         return new TypTimer(Calraro.Imm.Variant("material", var.ToImm()));
      }
      
      public Calraro.PTD.PTDInt AsMaterial()
      {
         return Calraro.PTD.PTDInt.FromImm(imm.As("material"));
      }
      
      /* check if object is variant download */
      public bool IsDownload()
      {
         return imm.Is("download");
      }
      
      public static TypTimer MkDownload(DownloadFile var)
      {
         // The only tag whose payload is a DownloadFile; its Imm is stored as it is under
         // download.
         return new TypTimer(Calraro.Imm.Variant("download", var.ToImm()));
      }
      
      public DownloadFile AsDownload()
      {
         // Unwraps the download payload as a DownloadFile; call after IsDownload returns true.
         return DownloadFile.FromImm(imm.As("download"));
      }
   }
}
