/*
 * Immutable string map: an Imm dictionary keyed by plain strings whose values are PTDString. Put
 * copies the dictionary, sets one key and returns a new material, and the indexer wraps a single
 * value. DictionaryEnumerator walks the underlying Dictionary<string, Imm> and converts each entry
 * to a KeyValuePair<string, PTDString> as it is read.
 */
using TALVERIO;
using System.Collections;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class material
    {
        private readonly Imm imm;
        private material(Imm imm)
        {
            this.imm = imm;
        }
        public static material FromImm(Imm imm)
        {
            return new material(imm);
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
            // The input must be a dictionary. Each value, not each key, is then checked with
            // PTDString.Ensure, so an empty dictionary passes.
            if (!imm.IsDictionary())
            {
                throw new PTDTypeErrorException();
            }
            foreach (KeyValuePair<string, Imm> item in imm.AsDict())
            {
                PTDString.Ensure(item.Value);
            }
        }

        public override string ToString()
        {
            return imm.ToString();
        }

        public material Put(string key, PTDString value)
        {
            var dict = imm.AsDict();
            // Adds the key if it is absent and overwrites it if it is present, as the Dictionary
            // indexer does.
            dict[key] = value.ToImm();
            return new material(new Imm(dict));
        }

        /// <summary>
        /// The class does not implement IEnumerable, yet foreach still works because C# binds to
        /// any public GetEnumerator. Items arrive as object, each holding a KeyValuePair&lt;string,
        /// PTDString&gt;.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new DictionaryEnumerator(this);
        }

        public bool ContainsKey(string key)
        {
            return imm.ContainsKey(key);
        }

        public PTDString this[string index]
        {
            get
            {
                return PTDString.FromImm(imm[index]);
            }
        }
        public static material Mk(IDictionary<string, PTDString> dict)
        {
            var dict2 = new Dictionary<string, Imm>();
            foreach (var item in dict)
            {
                dict2[item.Key] = item.Value.ToImm();
            }
            return new material(new Imm(dict2));
        }
        private class DictionaryEnumerator : IEnumerator
        {
            private Dictionary<string, Imm>.Enumerator enumerator;
            private material t;
            public DictionaryEnumerator(material t)
            {
                this.t = t;
                enumerator = t.imm.GetEnumerator();
            }
            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }
            public void Reset()
            {
               // Reset fetches a fresh enumerator from the map rather than rewinding the old one.
               enumerator = t.imm.GetEnumerator();
            }
            public object Current
            {
                get
                {
                    var item = enumerator.Current;
                    return new KeyValuePair<string, PTDString>(item.Key, PTDString.FromImm(item.Value));
                }
            }
        }
    }
}
