/*
 * Typed array of Cache_entity values kept in one Imm array, built the same way as
 * CommandResult_extCommands. Its indexer and enumerator wrap each element in a new Cache_entity on
 * every read, and SetAt, Append and RemoveAt each return a new play_cache around a new Imm.
 * Ensure2 throws PTDTypeErrorException when the Imm is not an array; otherwise it passes every
 * element to Cache_entity.Ensure.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class play_cache : System.Collections.IEnumerable {
		private play_cache(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static play_cache FromImm(thislib.Imm imm){ return new play_cache(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			if (!imm.IsArray()) { throw new thislib.PTDTypeErrorException(); }
			foreach(var i in imm.AsArray())
				{ Cache_entity.Ensure(i); }
		}
		public override string ToString(){ return this.imm.ToString(); }
		public Cache_entity this[int index]{
			get{ return Cache_entity.FromImm(this.imm[index]); }
		}
		/// <summary>
		/// Converts each element to its Imm in order, so index i of the result holds arr[i]; an
		/// empty input gives an empty array.
		/// </summary>
		public static play_cache Mk(Cache_entity[] arr) {
			var newArr = new thislib.Imm[arr.Length];
			for (int i = 0; i < arr.Length; ++i ) {
				newArr[i] = arr[i].ToImm();
			}
			return new play_cache(new thislib.Imm(newArr));
		}
		public play_cache SetAt(int index, Cache_entity el){
			var arr = this.imm.AsMutableArray();
			arr[index] = el.ToImm();
			return FromImm(new thislib.Imm(arr));
		}
		public play_cache Append(Cache_entity el){
			var old = this.imm.AsArray();
			var arr = new thislib.Imm[old.Count + 1];
			old.CopyTo(arr,0);
			arr[old.Count] = el.ToImm();
			return FromImm(new thislib.Imm(arr));
		}
		public play_cache RemoveAt(int index){
			var old = this.imm.AsArray();
			// Needs index in 0..Length-1; an empty array makes the size -1, which throws
			// OverflowException. Example: with Length 3 and index 2, the first loop copies old[0]
			// and old[1], and the second loop has nothing left to copy.
			var arr = new thislib.Imm[old.Count - 1];
			int i =0;
			while(i<index) {
				arr[i] = old[i];
				++i;
			}
			i = index + 1;
			while(i<old.Count) {
				arr[i-1] = old[i];
				++i;
			}
			return FromImm(new thislib.Imm(arr));
		}
		public int Length{ get{ return this.imm.Length; } }
		public System.Collections.IEnumerator GetEnumerator() {
			return new ArrayEnumerator(this);
		}
              	private class ArrayEnumerator : System.Collections.IEnumerator
               	{
 
              		private play_cache t;
                  	int position = -1;
              
                  	public ArrayEnumerator(play_cache t)
                  	{
                      		this.t = t;
                  	}
              
                  	public bool MoveNext()
                  	{
                      		// Length is read on every call, so the bound always comes from t.imm.
                      		// With Length 0, the first MoveNext returns false.
                      		if (position < t.imm.Length - 1)
                      		{
                          		position++;
                          		return true;
                      		}
                     		else
                      		{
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
                          		return Cache_entity.FromImm(t.imm[position]);
                      		}
                  	}
              	}
	}
}
