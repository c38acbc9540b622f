/*
 * Represents a tagged union of eight command cases, each pairing a string tag with a typed payload
 * held in one Imm. For each case, a Mk factory builds the value with Imm.Variant, an Is method
 * tests the tag, and an As method reads the payload under that tag and wraps it in the payload
 * type. Ensure2 checks the shape by testing every tag in turn and validating the payload of any
 * tag that matches.
 */
using System;
using Calraro;
using Calraro.PTD;

namespace TALVERIO {
public class Command {

	private readonly Imm imm;

	private Command(Imm imm) {
		this.imm = imm;
	}

	public static Command FromImm(Imm imm) {
		return new Command(imm);
	}

	public Imm ToImm() {
		return imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	public static void Ensure2(Imm imm)
	{
		// ok records whether any tag matched. The tags are tested as independent ifs, so every
		// matching test runs its payload check, and PTDTypeErrorException is thrown only when none
		// matches.
		bool ok = false;
		if (imm.Is("statistics")) {
			ok = true;
			Commandstatistics.Ensure(imm.As("statistics"));
		}
		if (imm.Is("form")) {
			ok = true;
			Commandform.Ensure(imm.As("form"));
		}
		if (imm.Is("post")) {
			ok = true;
			Commandpost.Ensure(imm.As("post"));
		}
		if (imm.Is("timer")) {
			ok = true;
			// The timer and download cases carry payload types without the Command prefix, so
			// their checks go to TypTimer and DownloadFile.
			TypTimer.Ensure(imm.As("timer"));
		}
		if (imm.Is("pipes")) {
			ok = true;
			Commandpipes.Ensure(imm.As("pipes"));
		}
		if (imm.Is("start")) {
			ok = true;
			Commandstart.Ensure(imm.As("start"));
		}
		if (imm.Is("download")) {
			ok = true;
			DownloadFile.Ensure(imm.As("download"));
		}
		// This tag literal must match the ones in IsLoadSave, MkLoadSave and AsLoadSave exactly,
		// because each method passes its own copy of the string.
		if (imm.Is("LoadSave")) {
			ok = true;
			CommandLoadSave.Ensure(imm.As("LoadSave"));
		}
		if (!ok) {
			throw new PTDTypeErrorException();
		}
	}

	public override String ToString() {
		return imm.ToString();
	}

	public bool IsStatistics() {
		return imm.Is("statistics");
	}

	public static Command MkStatistics(Commandstatistics value) {
		return new Command(Imm.Variant("statistics", value.ToImm()));
	}

	/// <summary>
	/// The accessor reads the payload under its tag without testing the tag itself, so callers
	/// check IsStatistics first; the same holds for every other As method here.
	/// </summary>
	public Commandstatistics AsStatistics() {
		return Commandstatistics.FromImm(imm.As("statistics"));
	}

	public bool IsForm() {
		return imm.Is("form");
	}

	public static Command MkForm(Commandform value) {
		return new Command(Imm.Variant("form", value.ToImm()));
	}

	public Commandform AsForm() {
		return Commandform.FromImm(imm.As("form"));
	}

	public bool IsPost() {
		return imm.Is("post");
	}

	public static Command MkPost(Commandpost value) {
		return new Command(Imm.Variant("post", value.ToImm()));
	}

	public Commandpost AsPost() {
		return Commandpost.FromImm(imm.As("post"));
	}

	public bool IsTimer() {
		return imm.Is("timer");
	}

	public static Command MkTimer(TypTimer value) {
		return new Command(Imm.Variant("timer", value.ToImm()));
	}

	public TypTimer AsTimer() {
		return TypTimer.FromImm(imm.As("timer"));
	}

	public bool IsPipes() {
		return imm.Is("pipes");
	}

	public static Command MkPipes(Commandpipes value) {
		return new Command(Imm.Variant("pipes", value.ToImm()));
	}

	public Commandpipes AsPipes() {
		return Commandpipes.FromImm(imm.As("pipes"));
	}

	public bool IsStart() {
		return imm.Is("start");
	}

	public static Command MkStart(Commandstart value) {
		return new Command(Imm.Variant("start", value.ToImm()));
	}

	public Commandstart AsStart() {
		return Commandstart.FromImm(imm.As("start"));
	}

	public bool IsDownload() {
		return imm.Is("download");
	}

	public static Command MkDownload(DownloadFile value) {
		return new Command(Imm.Variant("download", value.ToImm()));
	}

	public DownloadFile AsDownload() {
		return DownloadFile.FromImm(imm.As("download"));
	}

	public bool IsLoadSave() {
		return imm.Is("LoadSave");
	}

	public static Command MkLoadSave(CommandLoadSave value) {
		return new Command(Imm.Variant("LoadSave", value.ToImm()));
	}

	public CommandLoadSave AsLoadSave() {
		return CommandLoadSave.FromImm(imm.As("LoadSave"));
	}
}

} // TALVERIO
