/*
 * Pairs a State with a CommandResult_extCommands under the keys "state" and "extCommands" in one
 * dictionary-shaped Imm. It has getters, setters that return a new CommandResult, a Mk that builds
 * both keys, and an Ensure2 that validates each key in turn.
 */
using System;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO {
public class CommandResult {

	private readonly Imm imm;

	private CommandResult(Imm imm) {
		this.imm = imm;
	}

	public static CommandResult FromImm(Imm imm) {
		return new CommandResult(imm);
	}

	public Imm ToImm() {
		return imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	public static void Ensure2(Imm imm)
	{
		// state is validated before extCommands, so a bad state surfaces first.
		State.Ensure(imm["state"]);
		CommandResult_extCommands.Ensure(imm["extCommands"]);
	}

	public override String ToString() {
		return imm.ToString();
	}

	public State GetState() {
		return State.FromImm(imm["state"]);

	}

	/// <summary>
	/// Returns a new CommandResult over a new Imm, and the caller must keep that returned value to
	/// see the change.
	/// </summary>
	public CommandResult SetState(State value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["state"] = value.ToImm();
		return new CommandResult(new Imm(dict));
	}

	public CommandResult_extCommands GetExtCommands() {
		return CommandResult_extCommands.FromImm(imm["extCommands"]);

	}

	public CommandResult SetExtCommands(CommandResult_extCommands value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["extCommands"] = value.ToImm();
		return new CommandResult(new Imm(dict));
	}

	public static CommandResult Mk(State state, CommandResult_extCommands extCommands) {
		Dictionary<string,Imm> dict = new Dictionary<string,Imm>();
		dict["state"] = state.ToImm();
		dict["extCommands"] = extCommands.ToImm();
		return new CommandResult(new Imm(dict));
	}
}

} // TALVERIO
