/*
 * Tagged union with two payload-free tags, time and get, stored as an Imm variant; MkTime and
 * MkGet build them, and IsTime and IsGet test them.
 */
using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class SendDatasetting {
		private SendDatasetting(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static SendDatasetting FromImm(thislib.Imm imm){ return new SendDatasetting(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			// Accepts only the tags time and get; any other Imm leaves anyTest false and throws
			// PTDTypeErrorException.
			bool anyTest = false;
			if (imm.Is("time")) { anyTest=true; }
			else if (imm.Is("get")) { anyTest=true; }
			if (!anyTest) { throw new thislib.PTDTypeErrorException(); }
		
		}
		public override string ToString(){ return this.imm.ToString(); }
		public bool IsTime(){ return this.imm.Is("time"); }
		public static SendDatasetting MkTime(){ return new SendDatasetting(thislib.Imm.Variant("time")); }
		public bool IsGet(){ return this.imm.Is("get"); }
		public static SendDatasetting MkGet(){ return new SendDatasetting(thislib.Imm.Variant("get")); }
	}
}
