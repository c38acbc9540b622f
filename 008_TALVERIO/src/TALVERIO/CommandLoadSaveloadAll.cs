/*
 * Wraps a dictionary Imm with "setup", "setting" and "play" entries. Each getter wraps one entry
 * in its own type. Each setter copies the dictionary and returns a new command, leaving this one
 * unchanged, and Mk builds all three entries at once.
 */
using System.Collections.Generic;
using Calraro;
using Imm = Calraro.Imm;
using TALVERIO;
using Calraro.PTD;

namespace TALVERIO {
	public class CommandLoadSaveloadAll {

		//Contructors
		private readonly Imm imm;
		private CommandLoadSaveloadAll(Imm imm) {
			this.imm = imm;
		}

		public static CommandLoadSaveloadAll FromImm(Imm imm) {
			return new CommandLoadSaveloadAll(imm);
		}

		public Imm ToImm() {
			return imm;
		}

		public static void Ensure(Imm imm) {
		}

		/// <summary>
		/// Needs a dictionary payload. A missing key throws KeyNotFoundException, and a
		/// non-dictionary throws InvalidOperationException, before the per-field checks run.
		/// </summary>
		public static void Ensure2(Imm imm) {
			Setup.Ensure(imm["setup"]);
			Setting.Ensure(imm["setting"]);
			play.Ensure(imm["play"]);
		}

		//Text representation
		public override string ToString() {
			return imm.ToString();
		}

		public Setup GetSetup() {
			return Setup.FromImm(imm["setup"]);
		}

		public CommandLoadSaveloadAll SetSetup(Setup value) {
			// AsDict returns a copy, so the write below never reaches the dictionary inside the
			// original command.
			Dictionary<string, Imm> dict = imm.AsDict();
			dict["setup"] = value.ToImm();
			return new CommandLoadSaveloadAll(new Imm(dict));
		}

		public Setting GetSetting() {
			return Setting.FromImm(imm["setting"]);
		}

		public CommandLoadSaveloadAll SetSetting(Setting value) {
			Dictionary<string, Imm> dict = imm.AsDict();
			dict["setting"] = value.ToImm();
			return new CommandLoadSaveloadAll(new Imm(dict));
		}

		public play GetPlay() {
			return play.FromImm(imm["play"]);
		}

		public CommandLoadSaveloadAll SetPlay(play value) {
			Dictionary<string, Imm> dict = imm.AsDict();
			dict["play"] = value.ToImm();
			return new CommandLoadSaveloadAll(new Imm(dict));
		}

		/// <summary>
		/// Arguments are not checked; a null one throws NullReferenceException at its ToImm call.
		/// </summary>
		public static CommandLoadSaveloadAll Mk(Setup setup, Setting setting, play play) {
			var aux = new Dictionary<string, Imm>();
			aux["setup"] = setup.ToImm();
			aux["setting"] = setting.ToImm();
			aux["play"] = play.ToImm();
			return new CommandLoadSaveloadAll(new Imm(aux));
		}

	}
}
