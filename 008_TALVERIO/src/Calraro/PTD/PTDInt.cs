namespace Calraro.PTD
{
	// PTDInt
	public class PTDInt {
		readonly Imm imm;
		PTDInt(Imm imm) { this.imm = imm; }
		public static PTDInt FromImm(Imm imm) { return new PTDInt(imm); }
		public Imm ToImm() { return imm; }
		public static void Ensure(Imm imm) { }
		/// <summary>
		/// Only an integer value passes. Anything else throws PTDTypeErrorException.
		/// </summary>
		public static void Ensure2(Imm imm) { if (!imm.IsInt()) { throw new PTDTypeErrorException(); } }
		public override string ToString() { return imm.ToString(); }
		/// <summary>
		/// Lets a plain int be passed where a PTDInt is expected, so MkGet(5) builds a get variant
		/// holding 5.
		/// </summary>
		public static implicit operator PTDInt(int value) { return FromImm(new Imm(value)); }
		/// <summary>
		/// The conversion calls AsInt on the wrapped value, and converting a null PTDInt throws
		/// NullReferenceException.
		/// </summary>
		public static implicit operator int(PTDInt ptd) { return ptd.imm.AsInt(); }
		public static PTDInt Mk(int e) { return new PTDInt(new Imm(e)); }
	}
}
