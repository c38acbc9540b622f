/*
 * Wraps one Imm as an object-typed value, and Ensure2 rejects any Imm whose IsObject check fails
 * by throwing PTDTypeErrorException.
 */
using System;

namespace Calraro.PTD {
public class PTDObject {

	private readonly Imm imm;

	private PTDObject(Imm imm) {
		this.imm = imm;
	}

	public static PTDObject FromImm(Imm imm) {
		return new PTDObject(imm);
	}

	public Imm ToImm() {
		return imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	public static void Ensure2(Imm imm)
	{
		if (!imm.IsObject()) {
			throw new PTDTypeErrorException();
		}
	}

	public override String ToString() {
		return imm.ToString();
	}
}

} // Calraro.PTD
