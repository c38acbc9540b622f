/*
 * Wraps an Imm array whose elements are read and written as PTDDouble values. Mk, SetAt, Append
 * and RemoveAt each return a new Cabinets_PTDArray built on a new Imm. The indexer and the
 * enumerator create a PTDDouble wrapper on every read. Ensure2 checks the array shape before it
 * passes every element to PTDDouble.Ensure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Calraro;
using Calraro.PTD;

namespace TALVERIO {

public class Cabinets_PTDArray : IEnumerable {

	private readonly Imm imm;

	private Cabinets_PTDArray(Imm imm) {
		this.imm = imm;
	}

	public static Cabinets_PTDArray FromImm(Imm imm) {
		return new Cabinets_PTDArray(imm);
	}

	public Imm ToImm() {
		return imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	public static void Ensure2(Imm imm)
	{
		// The IsArray test comes first, so AsArray below only runs on an Imm that passed it.
		if (!imm.IsArray()) {
			throw new PTDTypeErrorException();
		}
		foreach (Imm iter in imm.AsArray()) {
			PTDDouble.Ensure(iter);
		}
	}

	public override String ToString() {
		return imm.ToString();
	}

	public PTDDouble this[int index] {
		get {
			return PTDDouble.FromImm(imm[index]);
		}
	}

	public static Cabinets_PTDArray Mk(PTDDouble[] arr) {
		var imm_ = new Imm[arr.Length];
		for (int i = 0; i < arr.Length; i++) {
			imm_[i] = arr[i].ToImm();
		}
		return new Cabinets_PTDArray(new Imm(imm_));
	}

	public Cabinets_PTDArray SetAt(int index, PTDDouble el) {
		Imm[] arr = imm.AsMutableArray();
		arr[index] = el.ToImm();
		return Cabinets_PTDArray.FromImm(new Imm(arr));
	}

	public Cabinets_PTDArray Append(PTDDouble el) {
		ReadOnlyCollection<Imm> arr = imm.AsArray();
		// The new array is one slot longer than the source: CopyTo fills indices 0..Count-1 and el
		// lands at index Count, so 2 elements give 3 slots with el at index 2.
		Imm[] arr2 = new Imm[arr.Count + 1];
		arr.CopyTo(arr2, 0);
		arr2[arr.Count] = el.ToImm();
		return Cabinets_PTDArray.FromImm(new Imm(arr2));
	}

	public Cabinets_PTDArray RemoveAt(int index) {
		ReadOnlyCollection<Imm> arr = imm.AsArray();
		// With [a,b,c,d] and index 1, arr2 has 3 slots: the first loop copies a, and the second
		// shifts c and d down to slots 1 and 2. On an empty array Count - 1 is -1, and the
		// allocation throws OverflowException.
		Imm[] arr2 = new Imm[arr.Count - 1];
		for (var i = 0; i < index; i++) {
			arr2[i] = arr[i];
		}
		for (var i = index + 1; i < arr.Count; i++) {
			arr2[i - 1] = arr[i];
		}
		return Cabinets_PTDArray.FromImm(new Imm(arr2));
	}

	public int Length {
		get {
			return imm.Length;
		}
	}

	public IEnumerator GetEnumerator() {
		return new ArrayEnumerator(this);
	}

	private class ArrayEnumerator : IEnumerator
	{
		private Cabinets_PTDArray t;
		private int position = -1;

		public ArrayEnumerator(Cabinets_PTDArray t)
		{
			this.t = t;
		}

		public bool MoveNext()
		{
			// Position starts at -1, so for Length 3 MoveNext returns true three times, for
			// positions 0, 1 and 2, then false.
			if (position < t.imm.Length - 1) {
				position++;
				return true;
			} else {
				return false;
			}
		}
		public void Reset()
		{
			position = -1;
		}

		public object Current
		{
			get
			{
				return PTDDouble.FromImm(t.imm[position]);
			}
		}
	}
}

} // TALVERIO
