/*
 * Describes a file download as a record with source and destination strings, an integer id and a
 * progress state, all stored in one dictionary Imm. DownloadFile_state is a tagged variant with
 * three tags: ready, rss carrying a string, and download. Its Mk methods build each case and its
 * Is and As methods read it back. Each DownloadFile setter puts the new value under its key in the
 * dictionary from AsDict and wraps the result in a new DownloadFile, so callers must keep the
 * returned object. Ensure2 on both types is the structural check to run on an Imm before FromImm,
 * which checks nothing itself.
 */
using System.Collections.Generic;
using Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO
{
    public class DownloadFile_state
    {
        private readonly Calraro.Imm imm;
        
        private DownloadFile_state(Calraro.Imm imm)
        {
            this.imm = imm;
        }

        public static DownloadFile_state FromImm(Calraro.Imm imm)
        {
            return new DownloadFile_state(imm);
        }

        public Calraro.Imm ToImm()
        {
            return imm;
        }
        
        public static void Ensure(Calraro.Imm imm)
        {
        }
        /// <summary>
        /// Accepts the Imm if it carries any of the three tags, and passes the rss payload to
        /// PTDString.Ensure; an Imm with none of them throws PTDTypeErrorException.
        /// </summary>
        public static void Ensure2(Calraro.Imm imm)
        {
            var ok = false;
            if(imm.Is("ready"))
                { ok = true; }
            if(imm.Is("rss"))
                { ok = true; Calraro.PTD.PTDString.Ensure(imm.As("rss")); }
                if(imm.Is("download"))
                { ok = true; }
            if(!ok) throw new Calraro.PTDTypeErrorException();
        }
        
        public override string ToString()
        {
            return imm.ToString();
        }

        public bool IsReady()
        {
            return imm.Is("ready");
        }

        public static DownloadFile_state MkReady()
        {
            return new DownloadFile_state(Calraro.Imm.Variant("ready"));
        }

        public bool IsRss()
        {
            return imm.Is("rss");
        }

        public static DownloadFile_state MkRss(Calraro.PTD.PTDString var)
        {
            return new DownloadFile_state(Calraro.Imm.Variant("rss", var.ToImm()));
        }

        /// <summary>
        /// Call only when IsRss is true; the payload is read under the rss tag and wrapped without
        /// checks.
        /// </summary>
        public Calraro.PTD.PTDString AsRss()
        {
            return Calraro.PTD.PTDString.FromImm(imm.As("rss"));
        }

        public bool IsDownload()
        {
            return imm.Is("download");
        }

        public static DownloadFile_state MkDownload()
        {
            return new DownloadFile_state(Calraro.Imm.Variant("download"));
        }
    }

    public class DownloadFile
    {
        private readonly Calraro.Imm imm;
        
        private DownloadFile(Calraro.Imm imm)
        {
            this.imm = imm;
        }
        
        public static DownloadFile FromImm(Calraro.Imm imm)
        {
            return new DownloadFile(imm);
        }
        
        public Calraro.Imm ToImm()
        {
            return imm;
        }

        public static void Ensure(Calraro.Imm imm)
        {
        }
        /// <summary>
        /// Passes each of the four fields to its own type's Ensure; the lookups assume all four
        /// keys are present.
        /// </summary>
        public static void Ensure2(Calraro.Imm imm)
        {
            PTD.PTDString.Ensure(imm["source"]);
            PTD.PTDString.Ensure(imm["dest"]);
            PTD.PTDInt.Ensure(imm["id"]);
            DownloadFile_state.Ensure(imm["state"]);
        }
        
        public override string ToString()
        {
            return imm.ToString();
        }
        
        public PTD.PTDString GetSource()
        {
            return PTD.PTDString.FromImm(imm["source"]);
        }
        
        /// <summary>
        /// This object's readonly field keeps its reference, so the change shows only through the
        /// returned DownloadFile; the other setters follow the same pattern.
        /// </summary>
        public DownloadFile SetSource(PTD.PTDString value)
        {
            var dict = imm.AsDict();
            dict["source"] = value.ToImm();
            return new DownloadFile(new Imm(dict));
        }
        
        public PTD.PTDString GetDest()
        {
            return PTD.PTDString.FromImm(imm["dest"]);
        }
        
        public DownloadFile SetDest(PTD.PTDString value)
        {
            var dict = imm.AsDict();
            dict["dest"] = value.ToImm();
            return new DownloadFile(new Imm(dict));
        }
        
        public PTD.PTDInt GetId()
        {
            return PTD.PTDInt.FromImm(imm["id"]);
        }
        
        public DownloadFile SetId(PTD.PTDInt value)
        {
            var dict = imm.AsDict();
            dict["id"] = value.ToImm();
            return new DownloadFile(new Imm(dict));
        }
        
        public DownloadFile_state GetState()
        {
            return DownloadFile_state.FromImm(imm["state"]);
        }
        
        public DownloadFile SetState(DownloadFile_state value)
        {
            var dict = imm.AsDict();
            dict["state"] = value.ToImm();
            return new DownloadFile(new Imm(dict));
        }

        /// <summary>
        /// Writes the same four keys that the getters and Ensure2 read, so a key renamed here must
        /// be renamed there too.
        /// </summary>
        public static DownloadFile Mk(PTD.PTDString source, PTD.PTDString dest, PTD.PTDInt id, DownloadFile_state state)
		{
            var dict = new Dictionary<string, Imm>();
            dict["source"] = source.ToImm();
            dict["dest"] = dest.ToImm();
            dict["id"] = id.ToImm();
            dict["state"] = state.ToImm();
            return new DownloadFile(new Imm(dict));
		}
	}
}
