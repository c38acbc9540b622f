/*
 * Record pairing two TimeNumber values, rss and material, in an Imm dictionary. Getters wrap the
 * stored Imm in a TimeNumber. Setters copy the dictionary via AsDict, replace one key and return a
 * new State_run_timery around a new Imm. Ensure2 passes both values to TimeNumber.Ensure, and Mk
 * builds the dictionary with both keys.
 */
using System.Collections.Generic;

using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class State_run_timery {
		private State_run_timery(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static State_run_timery FromImm(thislib.Imm imm){ return new State_run_timery(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			TimeNumber.Ensure(imm["rss"])
		;
			TimeNumber.Ensure(imm["material"])
		;
		
		}
		public override string ToString(){ return this.imm.ToString(); }
		public TimeNumber GetRss(){ return TimeNumber.FromImm(this.imm["rss"]); }
		/// <summary>
		/// Returns the new record; keep it, because the readonly imm of this object is not
		/// reassigned.
		/// </summary>
		public State_run_timery SetRss(TimeNumber value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["rss"] = value.ToImm();
			return new State_run_timery(new thislib.Imm(d));
		}
		public TimeNumber GetMaterial(){ return TimeNumber.FromImm(this.imm["material"]); }
		public State_run_timery SetMaterial(TimeNumber value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["material"] = value.ToImm();
			return new State_run_timery(new thislib.Imm(d));
		}
		public static State_run_timery Mk(TimeNumber rss,TimeNumber material){
			Dictionary<string,thislib.Imm> d = new Dictionary<string,thislib.Imm>(){
				{"rss",rss.ToImm()},
				{"material",material.ToImm()}
			};
			return new State_run_timery(new thislib.Imm(d));
		}
	}
}
