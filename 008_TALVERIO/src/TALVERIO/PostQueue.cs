/*
 * Its elements are SendData records stored as raw Imm values and wrapped with SendData.FromImm
 * when read through the indexer or the enumerator. Mk builds a queue from an array, Append adds at
 * the end, SetAt replaces a slot and RemoveAt drops one while keeping the others in order. Ensure2
 * confirms the value is an array and runs SendData.Ensure on each element.
 */
namespace TALVERIO
{
   
   /// <summary>
   /// Immutable array of SendData elements backed by one Calraro.Imm; every change returns a new
   /// PostQueue and leaves this one as it was.
   /// </summary>
   public class PostQueue: System.Collections.IEnumerable
   {
      private readonly Calraro.Imm imm;
      
      private PostQueue(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      //Produce from the Immobile
      public static PostQueue FromImm(Calraro.Imm imm)
      {
         return new PostQueue(imm);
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
      /// Rejects a non-array value with PTDTypeErrorException; elements are checked from first to
      /// last.
      /// </summary>
      public static void Ensure2(Calraro.Imm imm)
      {
         if(imm.IsArray())
         {
            foreach(var el in imm.AsArray())
            {
               SendData.Ensure(el);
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
      public SendData this[int index] 
      {
         get { return SendData.FromImm(imm[index]); }
      }
      
      
      /// <summary>
      /// Keeps the input order, item i coming from arr[i]; an empty array gives an empty queue and
      /// a null element throws NullReferenceException.
      /// </summary>
      public static PostQueue Mk(SendData[] arr)
      {
         Calraro.Imm[] items = new Calraro.Imm[arr.Length];
         for(int i= 0; i < arr.Length; i ++)
         {
            items[i] = arr[i].ToImm();
         }
         return new PostQueue(new Calraro.Imm(items));
      }
      
      /* set element of array */
      public PostQueue SetAt(int index, SendData el)
      {
         // Overwrites the slot at index in the array from AsMutableArray; the queue's length is
         // unchanged.
         var mutableArr = imm.AsMutableArray();
         mutableArr[index] = el.ToImm();
         return PostQueue.FromImm(new Calraro.Imm(mutableArr));
      }
      
      /// <summary>
      /// Grows the queue at its tail only: with items at 0 and 1, CopyTo places them at 0 and 1 and
      /// the new element lands at index 2.
      /// </summary>
      public PostQueue Append(SendData el)
      {
         var arr = imm.AsArray();
         var newArr = new Calraro.Imm[arr.Count+1];
         arr.CopyTo(newArr, 0);
         newArr[arr.Count] = el.ToImm();
         return PostQueue.FromImm(new Calraro.Imm(newArr));
      }
      
      /// <summary>
      /// Removing index 0 from [x, y] skips the first loop and copies y into slot 0, giving [y]. An
      /// empty queue throws OverflowException, since the new size is -1, and an index of Count or
      /// more throws IndexOutOfRangeException in the first loop.
      /// </summary>
      public PostQueue RemoveAt(int index)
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
         return PostQueue.FromImm(new Calraro.Imm(newArr));
      }
      
      public int Length
      {
         get {
            return imm.Length;
         }
      }
      
      public System.Collections.IEnumerator GetEnumerator()
      {
         return new PostQueue.ArrayEnumerator(this);
      }
      
      private class ArrayEnumerator: System.Collections.IEnumerator
      {
         PostQueue t;
         int position = -1;
         
         public ArrayEnumerator(PostQueue t)
         {
            this.t = t;
         }
         
         /// <summary>
         /// Starts from -1, so the first call moves to index 0; a queue with one item yields true
         /// once, then false.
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
               // Re-wraps the raw element at position on each read.
               return SendData.FromImm(t.imm[position]);
            }
         }
      }
   }
}
