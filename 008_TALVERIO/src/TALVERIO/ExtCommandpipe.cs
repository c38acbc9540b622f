/*
 * Tagged union over seven pipe commands held in one Imm variant. Brightness, cabinets and rss
 * carry their own ExtCommandpipe records, load carries a Cache_entity, and play, dispose and kill
 * each carry a PTDInt. Every tag has a matching Mk, Is and As method: Mk wraps the payload's Imm
 * under the tag, and Is compares the tag. As rewraps the payload under its tag without checking
 * that this is the current tag, so As should follow a true Is.
 */
using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class ExtCommandpipe {
		private ExtCommandpipe(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static ExtCommandpipe FromImm(thislib.Imm imm){ return new ExtCommandpipe(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			// Checks tags in the fixed order brightness, cabinets, rss, play, load, dispose, kill,
			// and passes only the first matching tag's payload to its type's Ensure. If none
			// matches, anyTest stays false and PTDTypeErrorException is thrown, so an unknown tag
			// never passes.
			bool anyTest = false;
			if (imm.Is("brightness")) {
				anyTest = true;
				ExtCommandpipebrightness.Ensure(imm.As("brightness"));
			}
			else if (imm.Is("cabinets")) {
				anyTest = true;
				ExtCommandpipecabinets.Ensure(imm.As("cabinets"));
			}
			else if (imm.Is("rss")) {
				anyTest = true;
				ExtCommandpiperss.Ensure(imm.As("rss"));
			}
			else if (imm.Is("play")) {
				anyTest = true;
				PTD.PTDInt.Ensure(imm.As("play"));
			}
			else if (imm.Is("load")) {
				anyTest = true;
				Cache_entity.Ensure(imm.As("load"));
			}
			else if (imm.Is("dispose")) {
				anyTest = true;
				PTD.PTDInt.Ensure(imm.As("dispose"));
			}
			else if (imm.Is("kill")) {
				anyTest = true;
				PTD.PTDInt.Ensure(imm.As("kill"));
			}
			if (!anyTest) { throw new thislib.PTDTypeErrorException(); }
		
		}
		public override string ToString(){ return this.imm.ToString(); }
		public bool IsBrightness(){ return this.imm.Is("brightness"); }
		public static ExtCommandpipe MkBrightness(ExtCommandpipebrightness var){ return new ExtCommandpipe(thislib.Imm.Variant("brightness",var.ToImm())); }
		public ExtCommandpipebrightness AsBrightness(){ return ExtCommandpipebrightness.FromImm(this.imm.As("brightness")); }
		public bool IsCabinets(){ return this.imm.Is("cabinets"); }
		public static ExtCommandpipe MkCabinets(ExtCommandpipecabinets var){ return new ExtCommandpipe(thislib.Imm.Variant("cabinets",var.ToImm())); }
		public ExtCommandpipecabinets AsCabinets(){ return ExtCommandpipecabinets.FromImm(this.imm.As("cabinets")); }
		public bool IsRss(){ return this.imm.Is("rss"); }
		public static ExtCommandpipe MkRss(ExtCommandpiperss var){ return new ExtCommandpipe(thislib.Imm.Variant("rss",var.ToImm())); }
		public ExtCommandpiperss AsRss(){ return ExtCommandpiperss.FromImm(this.imm.As("rss")); }
		public bool IsPlay(){ return this.imm.Is("play"); }
		/// <summary>
		/// Play, dispose and kill share the payload type PTDInt, so only the tag tells these
		/// commands apart; choosing the wrong Mk method is not caught by the type system.
		/// </summary>
		public static ExtCommandpipe MkPlay(PTD.PTDInt var){ return new ExtCommandpipe(thislib.Imm.Variant("play",var.ToImm())); }
		public PTD.PTDInt AsPlay(){ return PTD.PTDInt.FromImm(this.imm.As("play")); }
		public bool IsLoad(){ return this.imm.Is("load"); }
		public static ExtCommandpipe MkLoad(Cache_entity var){ return new ExtCommandpipe(thislib.Imm.Variant("load",var.ToImm())); }
		public Cache_entity AsLoad(){ return Cache_entity.FromImm(this.imm.As("load")); }
		public bool IsDispose(){ return this.imm.Is("dispose"); }
		public static ExtCommandpipe MkDispose(PTD.PTDInt var){ return new ExtCommandpipe(thislib.Imm.Variant("dispose",var.ToImm())); }
		public PTD.PTDInt AsDispose(){ return PTD.PTDInt.FromImm(this.imm.As("dispose")); }
		public bool IsKill(){ return this.imm.Is("kill"); }
		public static ExtCommandpipe MkKill(PTD.PTDInt var){ return new ExtCommandpipe(thislib.Imm.Variant("kill",var.ToImm())); }
		public PTD.PTDInt AsKill(){ return PTD.PTDInt.FromImm(this.imm.As("kill")); }
	}
}
