/*
 * Wraps an Imm holding a byte array in a typed handle, with implicit conversions to and from
 * byte[]. Ensure2 throws PTDTypeErrorException when the Imm is not a byte array.
 */
using thislib = Calraro;
using PTD = Calraro.PTD;

namespace Calraro.PTD{
	public class PTDByteArray{
		PTDByteArray(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static PTDByteArray FromImm(thislib.Imm imm){ return new PTDByteArray(imm); }
		public thislib.Imm ToImm(){ return imm; }
		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			if (!imm.IsByteArray()) { throw new thislib.PTDTypeErrorException(); }
		
		}
		public override string ToString(){ return this.imm.ToString(); }

		/// <summary>
		/// Builds a fresh Imm from the array, so a byte[] can be passed wherever a PTDByteArray is
		/// expected.
		/// </summary>
		public static implicit operator PTDByteArray(byte[] value){
		    return FromImm(new thislib.Imm(value));
		}
		public static implicit operator byte[](PTDByteArray ptd){
		    return ptd.imm.AsByteArray();
		}
		public static PTDByteArray Mk(byte[] e){ return new PTDByteArray(new thislib.Imm(e));}
	}
}
