/*
 * Record with two fields in an Imm dictionary: date as a PTDString and time as an OptionalTime.
 * Getters rewrap the stored value. Setters take the dictionary from AsDict, overwrite one key and
 * return a new SendDataschedule, and Mk builds both keys at once.
 */
using System.Collections.Generic;

using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class SendDataschedule {
		private SendDataschedule(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static SendDataschedule FromImm(thislib.Imm imm){ return new SendDataschedule(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			// Unlike Login's Ensure2, this method hands the fields to the plain Ensure of their
			// types rather than to Ensure2.
			PTD.PTDString.Ensure(imm["date"])
		;
			OptionalTime.Ensure(imm["time"])
		;
		
		}
		public override string ToString(){ return this.imm.ToString(); }
		public PTD.PTDString GetDate(){ return PTD.PTDString.FromImm(this.imm["date"]); }
		public SendDataschedule SetDate(PTD.PTDString value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["date"] = value.ToImm();
			return new SendDataschedule(new thislib.Imm(d));
		}
		public OptionalTime GetTime(){ return OptionalTime.FromImm(this.imm["time"]); }
		public SendDataschedule SetTime(OptionalTime value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["time"] = value.ToImm();
			return new SendDataschedule(new thislib.Imm(d));
		}
		public static SendDataschedule Mk(PTD.PTDString date,OptionalTime time){
			Dictionary<string,thislib.Imm> d = new Dictionary<string,thislib.Imm>(){
				{"date",date.ToImm()},
				{"time",time.ToImm()}
			};
			return new SendDataschedule(new thislib.Imm(d));
		}
	}
}
