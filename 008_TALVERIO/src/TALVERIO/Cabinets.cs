/*
 * Presents one Calraro.Imm array as an indexed, enumerable list of Cabinets_PTDArray elements.
 * Reads wrap the raw element on each access instead of caching it, and every edit (SetAt, Append,
 * RemoveAt) builds a new Imm array and returns a new Cabinets, so the readonly imm field of the
 * receiver is never reassigned. Ensure2 validates the array shape and each element, and the nested
 * enumerator walks the same array by position.
 */
namespace TALVERIO
{
   
   public class Cabinets: System.Collections.IEnumerable
   {
      private readonly Calraro.Imm imm;
      
      private Cabinets(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      //Produce from the Immobile
      public static Cabinets FromImm(Calraro.Imm imm)
      {
         return new Cabinets(imm);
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
      /// Throws PTDTypeErrorException when the value is not an array; otherwise passes each
      /// element, in order, to Cabinets_PTDArray.Ensure.
      /// </summary>
      public static void Ensure2(Calraro.Imm imm)
      {
         if(imm.IsArray())
         {
            foreach(var el in imm.AsArray())
            {
               Cabinets_PTDArray.Ensure(el);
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
      
      
      /*array [id]*/
      public Cabinets_PTDArray this[int index] 
      {
         get { return Cabinets_PTDArray.FromImm(imm[index]); }
      }
      
      
      /// <summary>
      /// Converts each element with ToImm into a same-length Imm array; an empty input gives an
      /// empty array and a null element throws NullReferenceException.
      /// </summary>
      public static Cabinets Mk(Cabinets_PTDArray[] arr)
      {
         Calraro.Imm[] items = new Calraro.Imm[arr.Length];
         for(int i= 0; i < arr.Length; i ++)
         {
            items[i] = arr[i].ToImm();
         }
         return new Cabinets(new Calraro.Imm(items));
      }
      
      /* set element of array */
      public Cabinets SetAt(int index, Cabinets_PTDArray el)
      {
         var mutableArr = imm.AsMutableArray();
         mutableArr[index] = el.ToImm();
         return Cabinets.FromImm(new Calraro.Imm(mutableArr));
      }
      
      /// <summary>
      /// Copies the existing items into an array one longer and puts the new element in the last
      /// slot; for two items the result has three, with the new one at index 2.
      /// </summary>
      public Cabinets Append(Cabinets_PTDArray el)
      {
         var arr = imm.AsArray();
         var newArr = new Calraro.Imm[arr.Count+1];
         arr.CopyTo(newArr, 0);
         newArr[arr.Count] = el.ToImm();
         return Cabinets.FromImm(new Calraro.Imm(newArr));
      }
      
      /// <summary>
      /// Copies items before index as they are and shifts those after it down one: for [a, b, c]
      /// and index 1 the first loop copies a, the second copies c into slot 1, giving [a, c]. On an
      /// empty array the size Count-1 is -1 and allocating it throws OverflowException; an index of
      /// Count or more throws IndexOutOfRangeException in the first loop.
      /// </summary>
      public Cabinets RemoveAt(int index)
      {
         var arr = imm.AsArray();
         var newArr = new Calraro.Imm[arr.Count-1];
         int i = 0;
         for(; i < index; i ++)
         {
            newArr[i] = arr[i];
         }
         for(i = index+1; i < arr.Count; i ++)
         {
            newArr[i-1] = arr[i];
         }
         return Cabinets.FromImm(new Calraro.Imm(newArr));
      }
      
      public int Length
      {
         get {
            return imm.Length;
         }
      }
      
      public System.Collections.IEnumerator GetEnumerator()
      {
         return new Cabinets.ArrayEnumerator(this);
      }
      
      private class ArrayEnumerator: System.Collections.IEnumerator
      {
         Cabinets t;
         int position = -1;
         
         public ArrayEnumerator(Cabinets t)
         {
            this.t = t;
         }
         
         /// <summary>
         /// Advances only while the next position is still inside the array; with three items it
         /// returns true for positions 0, 1 and 2, then false, leaving position at 2.
         /// </summary>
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
            get {
               // Wraps the element at the current position on every read, so two reads give two
               // distinct wrapper objects over the same Imm.
               return Cabinets_PTDArray.FromImm(t.imm[position]);
            }
         }
      }
   }
}
