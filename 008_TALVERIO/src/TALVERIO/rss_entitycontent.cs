/*
 * Record of three numbers in an Imm dictionary: l and m as PTDInt, and t as PTDDouble. Getters
 * wrap the stored Imm in the matching type. Setters copy through AsDict, overwrite one key and
 * return a new rss_entitycontent. Ensure2 passes l and m to PTDInt.Ensure and t to
 * PTDDouble.Ensure, and Mk builds all three keys.
 */
using System.Collections.Generic;

using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class rss_entitycontent {
		private rss_entitycontent(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static rss_entitycontent FromImm(thislib.Imm imm){ return new rss_entitycontent(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			PTD.PTDInt.Ensure(imm["l"])
		;
			PTD.PTDInt.Ensure(imm["m"])
		;
			PTD.PTDDouble.Ensure(imm["t"])
		;
		
		}
		public override string ToString(){ return this.imm.ToString(); }
		public PTD.PTDInt GetL(){ return PTD.PTDInt.FromImm(this.imm["l"]); }
		public rss_entitycontent SetL(PTD.PTDInt value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["l"] = value.ToImm();
			return new rss_entitycontent(new thislib.Imm(d));
		}
		public PTD.PTDInt GetM(){ return PTD.PTDInt.FromImm(this.imm["m"]); }
		public rss_entitycontent SetM(PTD.PTDInt value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["m"] = value.ToImm();
			return new rss_entitycontent(new thislib.Imm(d));
		}
		public PTD.PTDDouble GetT(){ return PTD.PTDDouble.FromImm(this.imm["t"]); }
		/// <summary>
		/// T is the only PTDDouble field, so SetT and the third argument of Mk take a PTDDouble,
		/// while l and m take a PTDInt.
		/// </summary>
		public rss_entitycontent SetT(PTD.PTDDouble value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["t"] = value.ToImm();
			return new rss_entitycontent(new thislib.Imm(d));
		}
		public static rss_entitycontent Mk(PTD.PTDInt l,PTD.PTDInt m,PTD.PTDDouble t){
			Dictionary<string,thislib.Imm> d = new Dictionary<string,thislib.Imm>(){
				{"l",l.ToImm()},
				{"m",m.ToImm()},
				{"t",t.ToImm()}
			};
			return new rss_entitycontent(new thislib.Imm(d));
		}
	}
}
