/*
 * Holds three fields in one dictionary-shaped Imm: a Cabinets value under "brigness", a Coordinate
 * under "size" and a PTDDouble under "level". Getters wrap each key's value, setters return a new
 * ExtCommandpipecabinets, Mk builds all three keys, and Ensure2 validates them in that order.
 */
using System;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO {
public class ExtCommandpipecabinets {

	private readonly Imm imm;

	private ExtCommandpipecabinets(Imm imm) {
		this.imm = imm;
	}

	public static ExtCommandpipecabinets FromImm(Imm imm) {
		return new ExtCommandpipecabinets(imm);
	}

	public Imm ToImm() {
		return imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	public static void Ensure2(Imm imm)
	{
		// The key is spelled "brigness" in Ensure2, the getter, the setter and Mk alike, so any
		// change to it must touch all four places.
		Cabinets.Ensure(imm["brigness"]);
		Coordinate.Ensure(imm["size"]);
		PTDDouble.Ensure(imm["level"]);
	}

	public override String ToString() {
		return imm.ToString();
	}

	public Cabinets GetBrigness() {
		return Cabinets.FromImm(imm["brigness"]);

	}

	public ExtCommandpipecabinets SetBrigness(Cabinets value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["brigness"] = value.ToImm();
		return new ExtCommandpipecabinets(new Imm(dict));
	}

	public Coordinate GetSize() {
		return Coordinate.FromImm(imm["size"]);

	}

	public ExtCommandpipecabinets SetSize(Coordinate value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["size"] = value.ToImm();
		return new ExtCommandpipecabinets(new Imm(dict));
	}

	public PTDDouble GetLevel() {
		return PTDDouble.FromImm(imm["level"]);

	}

	public ExtCommandpipecabinets SetLevel(PTDDouble value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["level"] = value.ToImm();
		return new ExtCommandpipecabinets(new Imm(dict));
	}

	/// <summary>
	/// Builds a fresh dictionary, so the result has exactly these three keys.
	/// </summary>
	public static ExtCommandpipecabinets Mk(Cabinets brigness, Coordinate size, PTDDouble level) {
		Dictionary<string,Imm> dict = new Dictionary<string,Imm>();
		dict["brigness"] = brigness.ToImm();
		dict["size"] = size.ToImm();
		dict["level"] = level.ToImm();
		return new ExtCommandpipecabinets(new Imm(dict));
	}
}

} // TALVERIO
