using System.Collections.Generic;

using thislib = Calraro;
using imc = Calraro.PTD;

namespace TALVERIO {
	/// <summary>
	/// Immutable record with the integers "l" and "m" and the double "t".
	/// </summary>
	public class rss_entitycontent {
		private rss_entitycontent(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static rss_entitycontent FromImm(thislib.Imm imm){ return new rss_entitycontent(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		/// <summary>
		/// Each field's type is checked separately, so an integer stored under "t" is judged by
		/// PTDDouble.Ensure, not by the integer check.
		/// </summary>
		public static void Ensure2(thislib.Imm imm){
			imc.PTDInt.Ensure(imm["l"])
		;
			imc.PTDInt.Ensure(imm["m"])
		;
			imc.PTDDouble.Ensure(imm["t"])
		;
		
		}
		public override string ToString(){ return this.imm.ToString(); }
		public imc.PTDInt GetL(){ return imc.PTDInt.FromImm(this.imm["l"]); }
		/// <summary>
		/// Each setter returns a new instance and leaves the current one as it was.
		/// </summary>
		public rss_entitycontent SetL(imc.PTDInt value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["l"] = value.ToImm();
			return new rss_entitycontent(new thislib.Imm(d));
		}
		public imc.PTDInt GetM(){ return imc.PTDInt.FromImm(this.imm["m"]); }
		public rss_entitycontent SetM(imc.PTDInt value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["m"] = value.ToImm();
			return new rss_entitycontent(new thislib.Imm(d));
		}
		public imc.PTDDouble GetT(){ return imc.PTDDouble.FromImm(this.imm["t"]); }
		public rss_entitycontent SetT(imc.PTDDouble value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["t"] = value.ToImm();
			return new rss_entitycontent(new thislib.Imm(d));
		}
		/// <summary>
		/// Arguments are in the order l, m, t and must be non-null.
		/// </summary>
		public static rss_entitycontent Mk(imc.PTDInt l,imc.PTDInt m,imc.PTDDouble t){
			Dictionary<string,thislib.Imm> d = new Dictionary<string,thislib.Imm>(){
				{"l",l.ToImm()},
				{"m",m.ToImm()},
				{"t",t.ToImm()}
			};
			return new rss_entitycontent(new thislib.Imm(d));
		}
	}
}
