/*
 * Holds a Statistic_row under "row" and a PTDInt under "max_serwer" in one dictionary-shaped Imm.
 * It has getters, setters that return a new instance, a Mk that builds both keys, and an Ensure2
 * that validates row and then max_serwer.
 */
using System;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO {
public class ExtCommandstatisticsadd {

	private readonly Imm imm;

	private ExtCommandstatisticsadd(Imm imm) {
		this.imm = imm;
	}

	public static ExtCommandstatisticsadd FromImm(Imm imm) {
		return new ExtCommandstatisticsadd(imm);
	}

	public Imm ToImm() {
		return imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	public static void Ensure2(Imm imm)
	{
		Statistic_row.Ensure(imm["row"]);
		// The key "max_serwer" is spelled the same way in Ensure2, the getter, the setter and Mk,
		// and it must stay identical in all four.
		PTDInt.Ensure(imm["max_serwer"]);
	}

	public override String ToString() {
		return imm.ToString();
	}

	public Statistic_row GetRow() {
		return Statistic_row.FromImm(imm["row"]);

	}

	public ExtCommandstatisticsadd SetRow(Statistic_row value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["row"] = value.ToImm();
		return new ExtCommandstatisticsadd(new Imm(dict));
	}

	public PTDInt GetMax_serwer() {
		return PTDInt.FromImm(imm["max_serwer"]);

	}

	/// <summary>
	/// Replaces only the "max_serwer" key in the dictionary from AsDict and returns a new wrapper,
	/// leaving row as it was.
	/// </summary>
	public ExtCommandstatisticsadd SetMax_serwer(PTDInt value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["max_serwer"] = value.ToImm();
		return new ExtCommandstatisticsadd(new Imm(dict));
	}

	public static ExtCommandstatisticsadd Mk(Statistic_row row, PTDInt max_serwer) {
		Dictionary<string,Imm> dict = new Dictionary<string,Imm>();
		dict["row"] = row.ToImm();
		dict["max_serwer"] = max_serwer.ToImm();
		return new ExtCommandstatisticsadd(new Imm(dict));
	}
}

} // TALVERIO
