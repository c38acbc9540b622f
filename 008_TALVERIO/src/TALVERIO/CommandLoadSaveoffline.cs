/*
 * Holds a record of four named fields, source, files, setting and schedules, in one
 * dictionary-shaped Imm. Each getter reads its key and wraps the value in that field's type. Each
 * setter takes the dictionary from AsDict, replaces one key and returns a new
 * CommandLoadSaveoffline over a new Imm. Mk builds all four keys at once, and Ensure2 passes each
 * key's value to its field type's Ensure.
 */
using System;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO {
public class CommandLoadSaveoffline {

	private readonly Imm imm;

	private CommandLoadSaveoffline(Imm imm) {
		this.imm = imm;
	}

	public static CommandLoadSaveoffline FromImm(Imm imm) {
		return new CommandLoadSaveoffline(imm);
	}

	public Imm ToImm() {
		return imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	public static void Ensure2(Imm imm)
	{
		// The checks run in the order source, files, setting, schedules, so the first field that
		// fails decides which exception surfaces.
		PTDString.Ensure(imm["source"]);
		CommandLoadSaveoffline_files.Ensure(imm["files"]);
		Setting_var.Ensure(imm["setting"]);
		CommandLoadSaveoffline_schedules.Ensure(imm["schedules"]);
	}

	public override String ToString() {
		return imm.ToString();
	}

	public PTDString GetSource() {
		return PTDString.FromImm(imm["source"]);

	}

	/// <summary>
	/// The changed record is only in the return value. If the caller discards it, this instance's
	/// readonly field still refers to the same Imm as before.
	/// </summary>
	public CommandLoadSaveoffline SetSource(PTDString value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["source"] = value.ToImm();
		return new CommandLoadSaveoffline(new Imm(dict));
	}

	public CommandLoadSaveoffline_files GetFiles() {
		return CommandLoadSaveoffline_files.FromImm(imm["files"]);

	}

	public CommandLoadSaveoffline SetFiles(CommandLoadSaveoffline_files value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["files"] = value.ToImm();
		return new CommandLoadSaveoffline(new Imm(dict));
	}

	public Setting_var GetSetting() {
		return Setting_var.FromImm(imm["setting"]);

	}

	public CommandLoadSaveoffline SetSetting(Setting_var value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["setting"] = value.ToImm();
		return new CommandLoadSaveoffline(new Imm(dict));
	}

	public CommandLoadSaveoffline_schedules GetSchedules() {
		return CommandLoadSaveoffline_schedules.FromImm(imm["schedules"]);

	}

	public CommandLoadSaveoffline SetSchedules(CommandLoadSaveoffline_schedules value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["schedules"] = value.ToImm();
		return new CommandLoadSaveoffline(new Imm(dict));
	}

	/// <summary>
	/// Each argument has ToImm called on it, so none may be null. The key strings must match those
	/// used by the getters and setters, or those methods would read a different key.
	/// </summary>
	public static CommandLoadSaveoffline Mk(PTDString source, CommandLoadSaveoffline_files files, Setting_var setting, CommandLoadSaveoffline_schedules schedules) {
		Dictionary<string,Imm> dict = new Dictionary<string,Imm>();
		dict["source"] = source.ToImm();
		dict["files"] = files.ToImm();
		dict["setting"] = setting.ToImm();
		dict["schedules"] = schedules.ToImm();
		return new CommandLoadSaveoffline(new Imm(dict));
	}
}

} // TALVERIO
