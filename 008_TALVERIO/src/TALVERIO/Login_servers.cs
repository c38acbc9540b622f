/*
 * Wraps an array Imm of Address values; indexing and enumeration wrap elements on demand. SetAt,
 * Append and RemoveAt each build a new array and a new Login_servers, leaving the original
 * untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calraro;
using Imm = Calraro.Imm;
using TALVERIO;
using Calraro.PTD;

namespace TALVERIO {
	public class Login_servers : IEnumerable{

		//Contructors
		private readonly Imm imm;
		private Login_servers(Imm imm) {
			this.imm = imm;
		}

		public static Login_servers FromImm(Imm imm) {
			return new Login_servers(imm);
		}

		public Imm ToImm() {
			return imm;
		}

		public static void Ensure(Imm imm) {
		}

		/// <summary>
		/// Rejects a non-array with PTDTypeErrorException, then passes every element to
		/// Address.Ensure2.
		/// </summary>
		public static void Ensure2(Imm imm) {
			if (!imm.IsArray()) {
				throw new PTDTypeErrorException();
			}
			foreach (Imm el in imm.AsArray()) {
				Address.Ensure2(el);
			}
		}

		//Text representation
		public override string ToString() {
			return imm.ToString();
		}

		public Address this[int index] {
			get {
				return Address.FromImm(imm[index]);
			}
		}

		/// <summary>
		/// A null element throws NullReferenceException at its ToImm call.
		/// </summary>
		public static Login_servers Mk(Address[] arr) {
			var aux = new Imm[arr.Length];
			for(int i = 0; i < arr.Length; i++) {
				aux[i] = arr[i].ToImm();
			}
			return new Login_servers(new Imm(aux));
		}

		public Login_servers SetAt(int index, Address el) {
			Imm[] aux = imm.AsMutableArray();
			aux[index] = el.ToImm();
			return FromImm(new Imm(aux));
		}

		public Login_servers Append(Address el) {
			var arr = imm.AsArray();
			Imm[] aux = new Imm[arr.Count+1];
			arr.CopyTo(aux, 0);
			aux[arr.Count] = el.ToImm();
			return FromImm(new Imm(aux));
		}

		public Login_servers RemoveAt(int index) {
			var arr = imm.AsArray();
			// Example: [a, b, c] with index 1 copies a, skips b, then copies c into slot 1, giving
			// [a, c]. An index outside 0..Count-1 throws IndexOutOfRangeException, and an empty
			// array throws OverflowException on the negative size.
			Imm[] aux = new Imm[arr.Count-1];
			for(int i = 0; i < index; i++) {
				aux[i] = arr[i];
			}
			for(int i = index+1; i < arr.Count; i++) {
				aux[i-1] = arr[i];
			}
			return FromImm(new Imm(aux));
		}

		public int Length{
			get {
				return imm.Length;
			}
		}

	    public IEnumerator GetEnumerator() {
	    	return (IEnumerator) new ArrayEnumerator(this);
	    }


		//Enumerator
		private class ArrayEnumerator : IEnumerator {
			int position = -1;
			private Login_servers t;
			public ArrayEnumerator(Login_servers t) {
				this.t = t;
			}

			public bool MoveNext() {
				// Starting from -1, a two-element array yields true for positions 0 and 1 and
				// false after that; reading Current before the first MoveNext throws
				// IndexOutOfRangeException.
				if (position < t.imm.Length-1) {
			          position++;
			          return true;
			       } else {
			          return false;
			       }
			}

			public void Reset () {
				position = -1;
			}

			public object Current {
				get {
					return Address.FromImm(t.imm[position]);
				}
			}
		}
	}
}
