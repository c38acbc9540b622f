/*
 * Record of three Coordinate values under the keys black, begin and end, stored in an Imm
 * dictionary. Getters rewrap the Imm under their key as a Coordinate. Setters copy via AsDict,
 * overwrite one key and wrap the result in a new View_info. Mk creates all three keys in one call.
 */
using System.Collections.Generic;

using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class View_info {
		private View_info(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static View_info FromImm(thislib.Imm imm){ return new View_info(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			// Each of the three entries is read by key and handed to Coordinate.Ensure, in the
			// order black, begin, end.
			Coordinate.Ensure(imm["black"])
		;
			Coordinate.Ensure(imm["begin"])
		;
			Coordinate.Ensure(imm["end"])
		;
		
		}
		public override string ToString(){ return this.imm.ToString(); }
		public Coordinate GetBlack(){ return Coordinate.FromImm(this.imm["black"]); }
		public View_info SetBlack(Coordinate value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["black"] = value.ToImm();
			return new View_info(new thislib.Imm(d));
		}
		public Coordinate GetBegin(){ return Coordinate.FromImm(this.imm["begin"]); }
		public View_info SetBegin(Coordinate value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["begin"] = value.ToImm();
			return new View_info(new thislib.Imm(d));
		}
		public Coordinate GetEnd(){ return Coordinate.FromImm(this.imm["end"]); }
		public View_info SetEnd(Coordinate value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["end"] = value.ToImm();
			return new View_info(new thislib.Imm(d));
		}
		/// <summary>
		/// The argument order black, begin, end maps directly to the keys of the same names.
		/// </summary>
		public static View_info Mk(Coordinate black,Coordinate begin,Coordinate end){
			Dictionary<string,thislib.Imm> d = new Dictionary<string,thislib.Imm>(){
				{"black",black.ToImm()},
				{"begin",begin.ToImm()},
				{"end",end.ToImm()}
			};
			return new View_info(new thislib.Imm(d));
		}
	}
}
