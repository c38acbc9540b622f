/*
 * Wraps a dictionary Imm with integer "y" and "x" entries; getters wrap an entry as PTDInt, and
 * setters return a new Coordinate built from a copied dictionary.
 */
using System.Collections.Generic;
using Calraro;
using Imm = Calraro.Imm;
using TALVERIO;
using Calraro.PTD;

namespace TALVERIO {
	public class Coordinate {

		//Contructors
		private readonly Imm imm;
		private Coordinate(Imm imm) {
			this.imm = imm;
		}

		public static Coordinate FromImm(Imm imm) {
			return new Coordinate(imm);
		}

		public Imm ToImm() {
			return imm;
		}

		public static void Ensure(Imm imm) {
		}

		/// <summary>
		/// A missing "y" or "x" throws KeyNotFoundException from the indexer before PTDInt.Ensure
		/// sees it.
		/// </summary>
		public static void Ensure2(Imm imm) {
			Calraro.PTD.PTDInt.Ensure(imm["y"]);
			Calraro.PTD.PTDInt.Ensure(imm["x"]);
		}

		//Text representation
		public override string ToString() {
			return imm.ToString();
		}

		public Calraro.PTD.PTDInt GetY() {
			return Calraro.PTD.PTDInt.FromImm(imm["y"]);
		}

		public Coordinate SetY(Calraro.PTD.PTDInt value) {
			Dictionary<string, Imm> dict = imm.AsDict();
			dict["y"] = value.ToImm();
			// Example: SetY with a PTDInt of 5 on a value holding y=1, x=2 returns one holding
			// y=5, x=2, while the original still has y=1.
			return new Coordinate(new Imm(dict));
		}

		public Calraro.PTD.PTDInt GetX() {
			return Calraro.PTD.PTDInt.FromImm(imm["x"]);
		}

		public Coordinate SetX(Calraro.PTD.PTDInt value) {
			Dictionary<string, Imm> dict = imm.AsDict();
			dict["x"] = value.ToImm();
			return new Coordinate(new Imm(dict));
		}

		public static Coordinate Mk(Calraro.PTD.PTDInt y, Calraro.PTD.PTDInt x) {
			var aux = new Dictionary<string, Imm>();
			aux["y"] = y.ToImm();
			aux["x"] = x.ToImm();
			return new Coordinate(new Imm(aux));
		}

	}
}
