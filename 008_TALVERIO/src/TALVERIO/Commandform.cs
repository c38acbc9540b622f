/*
 * Tagged union over four command forms held in one Imm variant: getLogin with no payload, offline
 * carrying a PTDString, setLogin carrying a Login, and closing carrying a PTDInt. Each Mk method
 * builds the variant for one tag, and each Is method tests the tag. Each As method reads the
 * payload without checking the tag, so callers test with the matching Is first.
 */
using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class Commandform {
		private Commandform(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static Commandform FromImm(thislib.Imm imm){ return new Commandform(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			// Tags are tested in order; the first match sets anyTest and hands the payload to its
			// type's Ensure. An Imm that matches no tag throws PTDTypeErrorException.
			bool anyTest = false;
			if (imm.Is("getLogin")) { anyTest=true; }
			else if (imm.Is("offline")) {
				anyTest = true;
				PTD.PTDString.Ensure(imm.As("offline"));
			}
			else if (imm.Is("setLogin")) {
				anyTest = true;
				Login.Ensure(imm.As("setLogin"));
			}
			else if (imm.Is("closing")) {
				anyTest = true;
				PTD.PTDInt.Ensure(imm.As("closing"));
			}
			if (!anyTest) { throw new thislib.PTDTypeErrorException(); }
		
		}
		public override string ToString(){ return this.imm.ToString(); }
		public bool IsGetLogin(){ return this.imm.Is("getLogin"); }
		public static Commandform MkGetLogin(){ return new Commandform(thislib.Imm.Variant("getLogin")); }
		public bool IsOffline(){ return this.imm.Is("offline"); }
		public static Commandform MkOffline(PTD.PTDString var){ return new Commandform(thislib.Imm.Variant("offline",var.ToImm())); }
		public PTD.PTDString AsOffline(){ return PTD.PTDString.FromImm(this.imm.As("offline")); }
		public bool IsSetLogin(){ return this.imm.Is("setLogin"); }
		public static Commandform MkSetLogin(Login var){ return new Commandform(thislib.Imm.Variant("setLogin",var.ToImm())); }
		public Login AsSetLogin(){ return Login.FromImm(this.imm.As("setLogin")); }
		public bool IsClosing(){ return this.imm.Is("closing"); }
		public static Commandform MkClosing(PTD.PTDInt var){ return new Commandform(thislib.Imm.Variant("closing",var.ToImm())); }
		public PTD.PTDInt AsClosing(){ return PTD.PTDInt.FromImm(this.imm.As("closing")); }
	}
}
