/*
 * Wraps an array Imm of PointMonth values. Elements are wrapped on each read, and SetAt, Append
 * and RemoveAt return a new Points over a new array instead of changing this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calraro;
using Imm = Calraro.Imm;
using TALVERIO;
using Calraro.PTD;

namespace TALVERIO {
	public class Points : IEnumerable{

		//Contructors
		private readonly Imm imm;
		private Points(Imm imm) {
			this.imm = imm;
		}

		public static Points FromImm(Imm imm) {
			return new Points(imm);
		}

		public Imm ToImm() {
			return imm;
		}

		public static void Ensure(Imm imm) {
		}

		/// <summary>
		/// A non-array throws PTDTypeErrorException; every element then goes to PointMonth.Ensure.
		/// </summary>
		public static void Ensure2(Imm imm) {
			if (!imm.IsArray()) {
				throw new PTDTypeErrorException();
			}
			foreach (Imm el in imm.AsArray()) {
				PointMonth.Ensure(el);
			}
		}

		//Text representation
		public override string ToString() {
			return imm.ToString();
		}

		public PointMonth this[int index] {
			get {
				return PointMonth.FromImm(imm[index]);
			}
		}

		public static Points Mk(PointMonth[] arr) {
			var aux = new Imm[arr.Length];
			for(int i = 0; i < arr.Length; i++) {
				aux[i] = arr[i].ToImm();
			}
			return new Points(new Imm(aux));
		}

		public Points SetAt(int index, PointMonth el) {
			Imm[] aux = imm.AsMutableArray();
			aux[index] = el.ToImm();
			return FromImm(new Imm(aux));
		}

		public Points Append(PointMonth el) {
			var arr = imm.AsArray();
			// One slot longer than the current array: the existing elements are copied in order
			// and the new element fills the last index, so [a, b] plus c becomes [a, b, c].
			Imm[] aux = new Imm[arr.Count+1];
			arr.CopyTo(aux, 0);
			aux[arr.Count] = el.ToImm();
			return FromImm(new Imm(aux));
		}

		public Points RemoveAt(int index) {
			var arr = imm.AsArray();
			// An index outside 0..Count-1 throws IndexOutOfRangeException from the copy loops; on
			// an empty array the size -1 throws OverflowException.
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
			private Points t;
			public ArrayEnumerator(Points t) {
				this.t = t;
			}

			public bool MoveNext() {
				// Length is read on each call; with three elements, MoveNext returns true for
				// positions 0, 1 and 2, then false.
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
					return PointMonth.FromImm(t.imm[position]);
				}
			}
		}
	}
}
