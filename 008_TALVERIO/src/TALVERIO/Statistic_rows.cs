/*
 * Wraps an array Imm of Statistic_row values, and reads wrap elements on demand. SetAt, Append and
 * RemoveAt copy into a new array and return a new Statistic_rows, leaving this one unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calraro;
using Imm = Calraro.Imm;
using TALVERIO;
using Calraro.PTD;

namespace TALVERIO {
	public class Statistic_rows : IEnumerable{

		//Contructors
		private readonly Imm imm;
		private Statistic_rows(Imm imm) {
			this.imm = imm;
		}

		public static Statistic_rows FromImm(Imm imm) {
			return new Statistic_rows(imm);
		}

		public Imm ToImm() {
			return imm;
		}

		public static void Ensure(Imm imm) {
		}

		/// <summary>
		/// A non-array throws PTDTypeErrorException; every element then goes to
		/// Statistic_row.Ensure2.
		/// </summary>
		public static void Ensure2(Imm imm) {
			if (!imm.IsArray()) {
				throw new PTDTypeErrorException();
			}
			foreach (Imm el in imm.AsArray()) {
				Statistic_row.Ensure2(el);
			}
		}

		//Text representation
		public override string ToString() {
			return imm.ToString();
		}

		public Statistic_row this[int index] {
			get {
				return Statistic_row.FromImm(imm[index]);
			}
		}

		public static Statistic_rows Mk(Statistic_row[] arr) {
			var aux = new Imm[arr.Length];
			for(int i = 0; i < arr.Length; i++) {
				aux[i] = arr[i].ToImm();
			}
			return new Statistic_rows(new Imm(aux));
		}

		public Statistic_rows SetAt(int index, Statistic_row el) {
			// AsMutableArray copies, so replacing the slot leaves this value's array as it was; an
			// out-of-range index throws IndexOutOfRangeException.
			Imm[] aux = imm.AsMutableArray();
			aux[index] = el.ToImm();
			return FromImm(new Imm(aux));
		}

		public Statistic_rows Append(Statistic_row el) {
			var arr = imm.AsArray();
			Imm[] aux = new Imm[arr.Count+1];
			arr.CopyTo(aux, 0);
			aux[arr.Count] = el.ToImm();
			return FromImm(new Imm(aux));
		}

		public Statistic_rows RemoveAt(int index) {
			var arr = imm.AsArray();
			// Example: removing index 0 from [a, b] gives [b], since the first loop copies nothing
			// and the second shifts b down one slot; an empty array throws OverflowException at
			// this size.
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
			/// <summary>
			/// -1 means before the first element. MoveNext raises it up to Length-1 and Reset puts
			/// it back, so reading Current at -1 throws IndexOutOfRangeException.
			/// </summary>
			int position = -1;
			private Statistic_rows t;
			public ArrayEnumerator(Statistic_rows t) {
				this.t = t;
			}

			public bool MoveNext() {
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
					return Statistic_row.FromImm(t.imm[position]);
				}
			}
		}
	}
}
