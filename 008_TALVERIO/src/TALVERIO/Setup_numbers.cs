/*
 * Record of three PTDInt fields, stat, servStat and unicInt, held in an Imm dictionary. Get
 * methods wrap the value under their key. Set methods copy through AsDict, overwrite one key and
 * return a new Setup_numbers, so a caller must keep the returned object to see the change. Mk
 * creates the dictionary with all three keys.
 */
using System.Collections.Generic;

using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class Setup_numbers {
		private Setup_numbers(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static Setup_numbers FromImm(thislib.Imm imm){ return new Setup_numbers(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			// The checks run in the order stat, servStat, unicInt, each through PTDInt.Ensure2.
			PTD.PTDInt.Ensure2(imm["stat"])
		;
			PTD.PTDInt.Ensure2(imm["servStat"])
		;
			PTD.PTDInt.Ensure2(imm["unicInt"])
		;
		
		}
		public override string ToString(){ return this.imm.ToString(); }
		public PTD.PTDInt GetStat(){ return PTD.PTDInt.FromImm(this.imm["stat"]); }
		public Setup_numbers SetStat(PTD.PTDInt value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["stat"] = value.ToImm();
			return new Setup_numbers(new thislib.Imm(d));
		}
		public PTD.PTDInt GetServStat(){ return PTD.PTDInt.FromImm(this.imm["servStat"]); }
		public Setup_numbers SetServStat(PTD.PTDInt value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["servStat"] = value.ToImm();
			return new Setup_numbers(new thislib.Imm(d));
		}
		public PTD.PTDInt GetUnicInt(){ return PTD.PTDInt.FromImm(this.imm["unicInt"]); }
		public Setup_numbers SetUnicInt(PTD.PTDInt value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["unicInt"] = value.ToImm();
			return new Setup_numbers(new thislib.Imm(d));
		}
		public static Setup_numbers Mk(PTD.PTDInt stat,PTD.PTDInt servStat,PTD.PTDInt unicInt){
			Dictionary<string,thislib.Imm> d = new Dictionary<string,thislib.Imm>(){
				{"stat",stat.ToImm()},
				{"servStat",servStat.ToImm()},
				{"unicInt",unicInt.ToImm()}
			};
			return new Setup_numbers(new thislib.Imm(d));
		}
	}
}
