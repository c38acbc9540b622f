/*
 * Wraps a dictionary Imm mapping string keys to PTDString values. The indexer and enumerator wrap
 * values on read, Put returns a new Setting_info from a copied dictionary, and Mk converts a
 * caller's dictionary entry by entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calraro;
using Imm = Calraro.Imm;
using TALVERIO;
using Calraro.PTD;

namespace TALVERIO {
	public class Setting_info {

		//Contructors
		private readonly Imm imm;
		private Setting_info(Imm imm) {
			this.imm = imm;
		}

		public static Setting_info FromImm(Imm imm) {
			return new Setting_info(imm);
		}

		public Imm ToImm() {
			return imm;
		}

		public static void Ensure(Imm imm) {
		}

		/// <summary>
		/// PTDString.Ensure has an empty body, so this check covers only that the payload is a
		/// dictionary.
		/// </summary>
		public static void Ensure2(Imm imm) {
			if (!imm.IsDictionary()) {
				throw new PTDTypeErrorException();
			}
			foreach (KeyValuePair<String, Imm> el in imm.AsDict()) {
				PTDString.Ensure(el.Value);
			}
		}

		//Text representation
		public override string ToString() {
			return imm.ToString();
		}

		/// <summary>
		/// Adds the key or replaces its value in the copy; the original keeps its old entries.
		/// </summary>
		public Setting_info Put(string key, PTDString value) {
			Dictionary<string, Imm> dict = imm.AsDict();
			dict[key] = value.ToImm();
			return new Setting_info(new Imm(dict));
		}

	    public IEnumerator GetEnumerator() {
	    	return (IEnumerator) new DictionaryEnumerator(this);
	    }

		public bool ContainsKey(string key) {
			return imm.ContainsKey(key);
		}

		public PTDString this[string index] {
			get {
				return PTDString.FromImm(imm[index]);
			}
		}

		public static Setting_info Mk(IDictionary<string, PTDString> dict) {
			var aux = new Dictionary<string, Imm>();
			foreach(var el in dict) {
				aux[el.Key] = el.Value.ToImm();
			}
			return new Setting_info(new Imm(aux));
		}

		//Enumerator
		private class DictionaryEnumerator : IEnumerator {

			/// <summary>
			/// Kept as a non-readonly field because Dictionary.Enumerator is a struct; a readonly
			/// field would hand MoveNext a copy on each call and never advance.
			/// </summary>
			private Dictionary<string, Imm>.Enumerator enumerator;
			private Setting_info t;
			public DictionaryEnumerator(Setting_info t) {
				this.t = t;
				enumerator = t.imm.GetEnumerator();
			}

			public bool MoveNext() {
				return enumerator.MoveNext();
			}

			public void Reset() {
				enumerator = t.imm.GetEnumerator();
			}

			public object Current {
				get {
					var aux = enumerator.Current;
					// Yields KeyValuePair<string, PTDString> items built from the stored
					// dictionary's entries.
					return new KeyValuePair<String, PTDString>(aux.Key, PTDString.FromImm(aux.Value));
				}
			}
		}
	}
}
