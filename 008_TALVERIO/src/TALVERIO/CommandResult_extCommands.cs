/*
 * Typed array of ExtCommand values stored in one Imm array. Reads go through the indexer or the
 * enumerator, and both wrap the stored Imm in a new ExtCommand on every access. SetAt, Append and
 * RemoveAt never assign the readonly field; each builds a new Imm array and returns a new wrapper.
 * Ensure2 throws PTDTypeErrorException if the Imm is not an array, then hands every element to
 * ExtCommand.Ensure.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class CommandResult_extCommands : System.Collections.IEnumerable {
		private CommandResult_extCommands(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static CommandResult_extCommands FromImm(thislib.Imm imm){ return new CommandResult_extCommands(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			if (!imm.IsArray()) { throw new thislib.PTDTypeErrorException(); }
			foreach(var i in imm.AsArray())
				{ ExtCommand.Ensure(i); }
		}
		public override string ToString(){ return this.imm.ToString(); }
		public ExtCommand this[int index]{
			get{ return ExtCommand.FromImm(this.imm[index]); }
		}
		public static CommandResult_extCommands Mk(ExtCommand[] arr) {
			var newArr = new thislib.Imm[arr.Length];
			for (int i = 0; i < arr.Length; ++i ) {
				newArr[i] = arr[i].ToImm();
			}
			return new CommandResult_extCommands(new thislib.Imm(newArr));
		}
		public CommandResult_extCommands SetAt(int index, ExtCommand el){
			var arr = this.imm.AsMutableArray();
			arr[index] = el.ToImm();
			return FromImm(new thislib.Imm(arr));
		}
		public CommandResult_extCommands Append(ExtCommand el){
			var old = this.imm.AsArray();
			// Example: with 2 elements the new array has 3 slots; CopyTo fills slots 0 and 1, and
			// the new element goes into slot 2.
			var arr = new thislib.Imm[old.Count + 1];
			old.CopyTo(arr,0);
			arr[old.Count] = el.ToImm();
			return FromImm(new thislib.Imm(arr));
		}
		public CommandResult_extCommands RemoveAt(int index){
			var old = this.imm.AsArray();
			// The new array is one slot shorter than the source, and index must lie in 0..Length-1
			// or a copy step goes out of bounds. On an empty array the size is -1, and the
			// allocation throws OverflowException.
			var arr = new thislib.Imm[old.Count - 1];
			int i =0;
			while(i<index) {
				arr[i] = old[i];
				++i;
			}
			// Skips the removed slot and shifts later elements down one. Example: with 4 elements
			// and index 1, the first loop copies old[0], and this loop copies old[2] and old[3]
			// into arr[1] and arr[2].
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
 
              		private CommandResult_extCommands t;
                  	/// <summary>
                  	/// Starts before the first element, and MoveNext advances only while a next
                  	/// element exists. With Length 3 it yields positions 0, 1 and 2, then returns
                  	/// false.
                  	/// </summary>
                  	int position = -1;
              
                  	public ArrayEnumerator(CommandResult_extCommands t)
                  	{
                      		this.t = t;
                  	}
              
                  	public bool MoveNext()
                  	{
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
                          		return ExtCommand.FromImm(t.imm[position]);
                      		}
                  	}
              	}
	}
}
