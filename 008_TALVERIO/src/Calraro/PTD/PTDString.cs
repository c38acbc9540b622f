/*
 * Wraps an Imm meant to hold a string, with implicit conversions both ways; Ensure2 rejects a
 * non-string with PTDTypeErrorException.
 */
using System;
using Calraro;
using Imm = Calraro.Imm;
using Calraro.PTD;

namespace Calraro.PTD {
	public class PTDString {

		//Contructors
		private readonly Imm imm;
		private PTDString(Imm imm) {
			this.imm = imm;
		}

		public static PTDString FromImm(Imm imm) {
			return new PTDString(imm);
		}

		public Imm ToImm() {
			return imm;
		}

		public static void Ensure(Imm imm) {
		}

		public static void Ensure2(Imm imm) {
			if (!imm.IsString()) {
				throw new PTDTypeErrorException();
			}
		}

		//Text representation
		public override string ToString() {
			return imm.ToString();
		}

		public static implicit operator PTDString(String value) { return FromImm(new Imm(value)); }
		/// <summary>
		/// Throws InvalidOperationException when the wrapped value is not a string; converting a
		/// null string the other way throws ArgumentNullException.
		/// </summary>
		public static implicit operator String(PTDString ptd) { return ptd.imm.AsString(); }
		
		public static PTDString Mk(string e) {
			return new PTDString(new Imm(e));
		}
	}
}
