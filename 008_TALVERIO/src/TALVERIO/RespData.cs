/*
 * Represents a tagged union of five response cases in one Imm. "none" is built by Imm.Variant with
 * the tag alone, so it has MkNone and IsNone but no As accessor. "statistics", "get", "setting"
 * and "schedule" each carry a payload and have an Is test, a Mk factory and an As accessor.
 * Ensure2 accepts the value if any tag matches and validates that tag's payload.
 */
using System;
using Calraro;
using Calraro.PTD;

namespace TALVERIO {
public class RespData {

	private readonly Imm imm;

	private RespData(Imm imm) {
		this.imm = imm;
	}

	public static RespData FromImm(Imm imm) {
		return new RespData(imm);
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
		// "none" only sets ok, because it has no payload to check.
		if (imm.Is("none")) {
			ok = true;
		}
		if (imm.Is("statistics")) {
			ok = true;
			PTDInt.Ensure(imm.As("statistics"));
		}
		if (imm.Is("get")) {
			ok = true;
			PTDString.Ensure(imm.As("get"));
		}
		if (imm.Is("setting")) {
			ok = true;
			RespDatasetting.Ensure(imm.As("setting"));
		}
		if (imm.Is("schedule")) {
			ok = true;
			schedule_var.Ensure(imm.As("schedule"));
		}
		// Only when no tested tag matched is the value rejected, with PTDTypeErrorException.
		if (!ok) {
			throw new PTDTypeErrorException();
		}
	}

	public override String ToString() {
		return imm.ToString();
	}

	public bool IsNone() {
		return imm.Is("none");
	}

	public static RespData MkNone() {
		return new RespData(Imm.Variant("none"));
	}

	public bool IsStatistics() {
		return imm.Is("statistics");
	}

	public static RespData MkStatistics(PTDInt value) {
		return new RespData(Imm.Variant("statistics", value.ToImm()));
	}

	public PTDInt AsStatistics() {
		return PTDInt.FromImm(imm.As("statistics"));
	}

	public bool IsGet() {
		return imm.Is("get");
	}

	public static RespData MkGet(PTDString value) {
		return new RespData(Imm.Variant("get", value.ToImm()));
	}

	public PTDString AsGet() {
		return PTDString.FromImm(imm.As("get"));
	}

	public bool IsSetting() {
		return imm.Is("setting");
	}

	public static RespData MkSetting(RespDatasetting value) {
		return new RespData(Imm.Variant("setting", value.ToImm()));
	}

	public RespDatasetting AsSetting() {
		return RespDatasetting.FromImm(imm.As("setting"));
	}

	public bool IsSchedule() {
		return imm.Is("schedule");
	}

	public static RespData MkSchedule(schedule_var value) {
		return new RespData(Imm.Variant("schedule", value.ToImm()));
	}

	/// <summary>
	/// As with every accessor here, IsSchedule should be checked first, because the tag is not
	/// tested before the payload is read.
	/// </summary>
	public schedule_var AsSchedule() {
		return schedule_var.FromImm(imm.As("schedule"));
	}
}

} // TALVERIO
