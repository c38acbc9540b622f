/*
 * Wraps a dictionary Imm that maps string keys to PTDDouble values; json2schedule builds one from
 * the glosnosc object. Values are read through the indexer, ContainsKey or enumeration, and
 * enumeration yields KeyValuePair<string, PTDDouble> items. Put returns a new wrapper with one
 * entry set, and Mk builds the Imm from a plain dictionary by converting each value with ToImm.
 */
using Calraro;
using PTD = Calraro.PTD;
using System.Collections;
using System.Collections.Generic;

namespace TALVERIO
{
	/// <summary>
	/// typ pomocniczny do SCHEDULE
	/// </summary>
	public class schedule_audio
	{
        private readonly Imm imm;
        
        private schedule_audio(Imm imm)
        {
            this.imm = imm;
        }

        public static schedule_audio FromImm(Imm imm)
        {
            return new schedule_audio(imm);
        }

        public Imm ToImm()
        {
            return imm;
        }
        
        public static void Ensure(Imm imm)
        {
        }
        public static void Ensure2(Imm imm)
        {
            // Throws PTDTypeErrorException unless the Imm is a dictionary, then hands each value
            // to PTDDouble.Ensure.
            if(!imm.IsDictionary())
                throw new PTDTypeErrorException();
            foreach (var kv in imm.AsDict())
                PTD.PTDDouble.Ensure(kv.Value);
        }
        
        public override string ToString()
        {
            return imm.ToString();
        }

        private class DictionaryEnumerator : System.Collections.IEnumerator
        {
            /// <summary>
            /// The field is not readonly because the dictionary enumerator is a struct, and
            /// MoveNext must advance this stored copy in place.
            /// </summary>
            private Dictionary<string, Imm>.Enumerator enumerator;
            schedule_audio t;
            
            public DictionaryEnumerator(schedule_audio t)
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
                // Starts over by taking a fresh enumerator from the same Imm.
                enumerator = t.imm.GetEnumerator();
            }
            
            public object Current
            {
                get
                {
                    var kv = enumerator.Current;
                    // Each item is boxed as object, so foreach callers must cast it to
                    // KeyValuePair<string, PTDDouble>.
                    return new KeyValuePair<string, PTD.PTDDouble>(kv.Key, PTD.PTDDouble.FromImm(kv.Value));
                }
            }
        }

        public schedule_audio Put(string key, PTD.PTDDouble value)
        {
            var dict = imm.AsDict();
            dict[key] = value.ToImm();
            return new schedule_audio(new Imm(dict));
        }

        /// <summary>
        /// Because GetEnumerator is public, foreach can iterate a schedule_audio directly.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new DictionaryEnumerator(this);
        }

        public bool ContainsKey(string key)
        {
            return imm.ContainsKey(key);
        }

        public PTD.PTDDouble this[string index]
        {
            get { return PTD.PTDDouble.FromImm(imm[index]); }
        }

		public static schedule_audio Mk(IDictionary<string, PTD.PTDDouble> dict)
		{
            var dict2 = new Dictionary<string, Imm>();
			foreach (var kv in dict)
				dict2[kv.Key] = kv.Value.ToImm();
            return new schedule_audio(new Imm(dict2));
		}
	}
}
