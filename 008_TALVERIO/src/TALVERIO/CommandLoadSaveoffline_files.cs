/*
 * Wraps a Calraro.Imm dictionary that maps string keys to OffLineFile records. Put and Mk write
 * entries and return new instances, the indexer and ContainsKey read by key, and GetEnumerator
 * yields each entry as a KeyValuePair whose value is re-wrapped as an OffLineFile. The class does
 * not implement IEnumerable, but foreach still works because C# binds to any public GetEnumerator
 * method.
 */
using System.Collections.Generic;

namespace TALVERIO
{
   
   public class CommandLoadSaveoffline_files
   {
      private readonly Calraro.Imm imm;
      
      private CommandLoadSaveoffline_files(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      //Produce from the Immobile
      public static CommandLoadSaveoffline_files FromImm(Calraro.Imm imm)
      {
         return new CommandLoadSaveoffline_files(imm);
      }
      //Convert into Immobile
      public Calraro.Imm ToImm()
      {
         return imm;
      }
      
      public static void Ensure(Calraro.Imm imm)
      {
      }
      
      /// <summary>
      /// Throws PTDTypeErrorException unless the value is a dictionary, then passes each stored
      /// value, not its key, to OffLineFile.Ensure.
      /// </summary>
      public static void Ensure2(Calraro.Imm imm)
      {
         if(imm.IsDictionary())
         {
            foreach(var kv in imm.AsDict())
            {
               OffLineFile.Ensure(kv.Value);
            }
         }
         else 
         {
            throw new Calraro.PTDTypeErrorException();
         }
      }
      
      public override string ToString()
      {
         return imm.ToString();
      }
      
      
      /* put an object into dictionary of Objects */
      public CommandLoadSaveoffline_files Put(string key, OffLineFile value)
      {
         // Assigning by key replaces an existing entry of the same name instead of adding a second
         // one; the result is wrapped in a new instance that the caller must keep.
         var dic = imm.AsDict();
         dic[key] = value.ToImm();
         return new CommandLoadSaveoffline_files(new Calraro.Imm(dic));
      }
      
      public System.Collections.IEnumerator GetEnumerator()
      {
         return new DictionaryEnumerator(this);
      }
      
      private class DictionaryEnumerator: System.Collections.IEnumerator
      {
         Dictionary<string, Calraro.Imm>.Enumerator enumerator;
         CommandLoadSaveoffline_files t;
         
         public DictionaryEnumerator(CommandLoadSaveoffline_files t)
         {
            this.t = t;
            // Takes the dictionary's struct enumerator from the Imm; Reset fetches a fresh one to
            // start over from the first entry, and Dictionary promises no particular entry order.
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
            get {
               var current = enumerator.Current;
               // Returns a boxed KeyValuePair, so a foreach variable must be cast to
               // KeyValuePair<string, OffLineFile> to reach Key and Value.
               return new KeyValuePair<string, OffLineFile>(current.Key, OffLineFile.FromImm(current.Value));
            }
         }
      }
      
      /* check if dictionary contains this key */
      public bool ContainsKey(string key)
      {
         return imm.ContainsKey(key);
      }
      
      public OffLineFile this[string index] 
      {
         get { return OffLineFile.FromImm(imm[index]); }
      }
      
      
      public static CommandLoadSaveoffline_files Mk(IDictionary<string, OffLineFile> dict)
      {
         Dictionary<string, Calraro.Imm> d = new Dictionary<string, Calraro.Imm>();
         foreach(var kv in dict)
         {
            // Each value is converted with ToImm; a null value throws NullReferenceException, and
            // an empty dictionary gives an empty Imm dictionary.
            d[kv.Key] = kv.Value.ToImm();
         }
         return new CommandLoadSaveoffline_files(new Calraro.Imm(d));
      }
   }
}
