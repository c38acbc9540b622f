/*
 * Holds a PTDString under "hour" and a PTDDouble under "j" in one dictionary-shaped Imm. It has
 * getters, setters that return a new Point, and a Mk that builds both keys.
 */
using System;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO {
public class Point {

	private readonly Imm imm;

	private Point(Imm imm) {
		this.imm = imm;
	}

	public static Point FromImm(Imm imm) {
		return new Point(imm);
	}

	public Imm ToImm() {
		return imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	public static void Ensure2(Imm imm)
	{
		// hour is checked as a string and j as a double, in that order.
		PTDString.Ensure(imm["hour"]);
		PTDDouble.Ensure(imm["j"]);
	}

	public override String ToString() {
		return imm.ToString();
	}

	public PTDString GetHour() {
		return PTDString.FromImm(imm["hour"]);

	}

	public Point SetHour(PTDString value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["hour"] = value.ToImm();
		return new Point(new Imm(dict));
	}

	public PTDDouble GetJ() {
		return PTDDouble.FromImm(imm["j"]);

	}

	public Point SetJ(PTDDouble value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["j"] = value.ToImm();
		return new Point(new Imm(dict));
	}

	public static Point Mk(PTDString hour, PTDDouble j) {
		Dictionary<string,Imm> dict = new Dictionary<string,Imm>();
		dict["hour"] = hour.ToImm();
		dict["j"] = j.ToImm();
		return new Point(new Imm(dict));
	}
}

} // TALVERIO
