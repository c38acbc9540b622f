/*
 * Represents a choice between an existing schedule position and a new one. "index" carries a
 * PTDInt payload, while "new" is built from the tag alone with Imm.Variant. Ensure2 accepts either
 * tag and rejects anything else.
 */
using System;
using Calraro;
using Calraro.PTD;

namespace TALVERIO {
public class ScheduleIndex {

	private readonly Imm imm;

	private ScheduleIndex(Imm imm) {
		this.imm = imm;
	}

	public static ScheduleIndex FromImm(Imm imm) {
		return new ScheduleIndex(imm);
	}

	public Imm ToImm() {
		return imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	public static void Ensure2(Imm imm)
	{
		bool ok = false;
		if (imm.Is("index")) {
			ok = true;
			PTDInt.Ensure(imm.As("index"));
		}
		if (imm.Is("new")) {
			// "new" carries no payload, so matching the tag is all that is checked.
			ok = true;
		}
		if (!ok) {
			throw new PTDTypeErrorException();
		}
	}

	public override String ToString() {
		return imm.ToString();
	}

	public bool IsIndex() {
		return imm.Is("index");
	}

	public static ScheduleIndex MkIndex(PTDInt value) {
		return new ScheduleIndex(Imm.Variant("index", value.ToImm()));
	}

	public PTDInt AsIndex() {
		return PTDInt.FromImm(imm.As("index"));
	}

	public bool IsNew() {
		return imm.Is("new");
	}

	/// <summary>
	/// There is no AsNew, since this case holds nothing to read back.
	/// </summary>
	public static ScheduleIndex MkNew() {
		return new ScheduleIndex(Imm.Variant("new"));
	}
}

} // TALVERIO
