/*
 * Immutable map from string keys to DownloadFile values, backed by an Imm dictionary. Put returns
 * a new play_files with one entry added or replaced, and Mk converts a whole IDictionary. The
 * indexer and the enumerator wrap stored Imm values as DownloadFile only when they are read.
 * Ensure2 requires a dictionary and checks each value with DownloadFile.Ensure.
 */
using TALVERIO;
using System.Collections;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class play_files
    {
        private readonly Imm imm;
        private play_files(Imm imm)
        {
            this.imm = imm;
        }
        public static play_files FromImm(Imm imm)
        {
            return new play_files(imm);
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
            if (!imm.IsDictionary())
            {
                throw new PTDTypeErrorException();
            }
            foreach (KeyValuePair<string, Imm> item in imm.AsDict())
            {
                DownloadFile.Ensure(item.Value);
            }
        }

        public override string ToString()
        {
            return imm.ToString();
        }

        public play_files Put(string key, DownloadFile value)
        {
            var dict = imm.AsDict();
            dict[key] = value.ToImm();
            return new play_files(new Imm(dict));
        }

        /// <summary>
        /// Usable in foreach through C#'s pattern-based GetEnumerator binding, even though the
        /// class itself is not IEnumerable. Each item is a boxed KeyValuePair&lt;string,
        /// DownloadFile&gt;.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new DictionaryEnumerator(this);
        }

        public bool ContainsKey(string key)
        {
            return imm.ContainsKey(key);
        }

        public DownloadFile this[string index]
        {
            get
            {
                return DownloadFile.FromImm(imm[index]);
            }
        }
        public static play_files Mk(IDictionary<string, DownloadFile> dict)
        {
            var dict2 = new Dictionary<string, Imm>();
            // Each value is converted with ToImm on the spot, so a null DownloadFile in the input
            // throws here.
            foreach (var item in dict)
            {
                dict2[item.Key] = item.Value.ToImm();
            }
            return new play_files(new Imm(dict2));
        }
        private class DictionaryEnumerator : IEnumerator
        {
            /// <summary>
            /// Keeps the Dictionary&lt;string, Imm&gt; enumerator struct in a non-readonly field so
            /// that MoveNext advances the stored copy. Current converts the entry again on every
            /// read.
            /// </summary>
            private Dictionary<string, Imm>.Enumerator enumerator;
            private play_files t;
            public DictionaryEnumerator(play_files t)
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
               enumerator = t.imm.GetEnumerator();
            }
            public object Current
            {
                get
                {
                    var item = enumerator.Current;
                    return new KeyValuePair<string, DownloadFile>(item.Key, DownloadFile.FromImm(item.Value));
                }
            }
        }
    }
}
