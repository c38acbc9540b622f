/*
 * String-keyed map to material values, stored as one Imm dictionary. Put, the indexer and
 * ContainsKey read from or build on that dictionary, and Mk converts an IDictionary of material
 * into it. The nested enumerator walks the underlying Dictionary<string, Imm> and yields
 * KeyValuePair<string, material> values, wrapping each Imm as it is read. Ensure2 throws
 * PTDTypeErrorException when the Imm is not a dictionary, then passes every value to
 * material.Ensure.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class schedule_index {
		private schedule_index(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static schedule_index FromImm(thislib.Imm imm){ return new schedule_index(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			if (!imm.IsDictionary()) { throw new thislib.PTDTypeErrorException(); }
			foreach(var i in imm.AsDict())
				{ material.Ensure(i.Value); }
		}
		public override string ToString(){ return this.imm.ToString(); }
		/// <summary>
		/// Adds the key or overwrites an existing entry, then returns a new schedule_index around a
		/// new Imm.
		/// </summary>
		public schedule_index Put(string key, material value){
			var dict = this.imm.AsDict();
			dict[key] = value.ToImm();
			return new schedule_index(new thislib.Imm(dict));
		}
		/// <summary>
		/// The class does not declare IEnumerable, but foreach still finds this method by name.
		/// Current is typed object, so a loop must name KeyValuePair&lt;string, material&gt; to
		/// cast each item.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator() {
			return new DictionaryEnumerator(this);
		}
		public bool ContainsKey(string key){ return this.imm.ContainsKey(key); }
              	private class DictionaryEnumerator : System.Collections.IEnumerator
               	{
               		private System.Collections.Generic.Dictionary<String,thislib.Imm>.Enumerator enumerator;              
 
              		private schedule_index t;
              
                  	public DictionaryEnumerator(schedule_index t)
                  	{
                      		this.t = t;
                      		this.enumerator = t.imm.GetEnumerator();
                  	}
              
                  	public bool MoveNext()
                  	{
                      		return enumerator.MoveNext();
                  	}
              
                  	public void Reset()
                  	{
                      		// Replaces the enumerator with a fresh one from t.imm, so the walk
                      		// starts again before the first entry.
                      		enumerator = t.imm.GetEnumerator();
                  	}
              
                  	public object Current
                  	{
                      		get
                      		{
                          		var p = enumerator.Current;
                          		return new KeyValuePair<string, material>(p.Key,material.FromImm(p.Value));
                      		}
                  	}
              	}
		public material this[string index]{
			get{ return material.FromImm(this.imm[index]); }
		}
		/// <summary>
		/// A null value in dict throws NullReferenceException when ToImm is called on it.
		/// </summary>
		public static schedule_index Mk(IDictionary<string,material> dict) {
			var newDict = new Dictionary<string, thislib.Imm>();
			foreach (var i in dict) {
				newDict[i.Key] = i.Value.ToImm();
			}
			return new schedule_index(new thislib.Imm(newDict));
		}
	}
}
