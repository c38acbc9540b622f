/*
 * Wraps a dictionary Imm with integer "gamma", "brightness" and "contrast" entries. Getters wrap
 * one entry as PTDInt. Setters copy the dictionary, replace one key and return a new
 * Setting_brightness, and Mk fills all three keys.
 */
using System.Collections.Generic;
using Calraro;
using Imm = Calraro.Imm;
using TALVERIO;
using Calraro.PTD;

namespace TALVERIO {
	public class Setting_brightness {

		//Contructors
		private readonly Imm imm;
		private Setting_brightness(Imm imm) {
			this.imm = imm;
		}

		public static Setting_brightness FromImm(Imm imm) {
			return new Setting_brightness(imm);
		}

		public Imm ToImm() {
			return imm;
		}

		public static void Ensure(Imm imm) {
		}

		/// <summary>
		/// A non-dictionary throws InvalidOperationException and a missing key throws
		/// KeyNotFoundException from the indexer, before PTDInt.Ensure sees the entry.
		/// </summary>
		public static void Ensure2(Imm imm) {
			Calraro.PTD.PTDInt.Ensure(imm["gamma"]);
			Calraro.PTD.PTDInt.Ensure(imm["brightness"]);
			Calraro.PTD.PTDInt.Ensure(imm["contrast"]);
		}

		//Text representation
		public override string ToString() {
			return imm.ToString();
		}

		public Calraro.PTD.PTDInt GetGamma() {
			return Calraro.PTD.PTDInt.FromImm(imm["gamma"]);
		}

		public Setting_brightness SetGamma(Calraro.PTD.PTDInt value) {
			// The copy from AsDict keeps the other two entries. SetGamma with 7 on gamma=1,
			// brightness=2, contrast=3 gives gamma=7, brightness=2, contrast=3, and the original
			// still has gamma=1.
			Dictionary<string, Imm> dict = imm.AsDict();
			dict["gamma"] = value.ToImm();
			return new Setting_brightness(new Imm(dict));
		}

		public Calraro.PTD.PTDInt GetBrightness() {
			return Calraro.PTD.PTDInt.FromImm(imm["brightness"]);
		}

		public Setting_brightness SetBrightness(Calraro.PTD.PTDInt value) {
			Dictionary<string, Imm> dict = imm.AsDict();
			dict["brightness"] = value.ToImm();
			return new Setting_brightness(new Imm(dict));
		}

		public Calraro.PTD.PTDInt GetContrast() {
			return Calraro.PTD.PTDInt.FromImm(imm["contrast"]);
		}

		public Setting_brightness SetContrast(Calraro.PTD.PTDInt value) {
			Dictionary<string, Imm> dict = imm.AsDict();
			dict["contrast"] = value.ToImm();
			return new Setting_brightness(new Imm(dict));
		}

		/// <summary>
		/// Null arguments throw NullReferenceException at their ToImm calls.
		/// </summary>
		public static Setting_brightness Mk(Calraro.PTD.PTDInt gamma, Calraro.PTD.PTDInt brightness, Calraro.PTD.PTDInt contrast) {
			var aux = new Dictionary<string, Imm>();
			aux["gamma"] = gamma.ToImm();
			aux["brightness"] = brightness.ToImm();
			aux["contrast"] = contrast.ToImm();
			return new Setting_brightness(new Imm(aux));
		}

	}
}
