/*
 * Presents one Calraro.Imm array as an indexed list of schedule records that can be walked with
 * foreach. Elements are wrapped with schedule.FromImm whenever they are read, and the editing
 * methods SetAt, Append and RemoveAt each build a new Imm array and return a new list, leaving the
 * caller to keep that result. Ensure2 checks that the value is an array and checks each element
 * with schedule.Ensure.
 */
namespace TALVERIO
{
   
   public class CommandLoadSaveoffline_schedules: System.Collections.IEnumerable
   {
      private readonly Calraro.Imm imm;
      
      private CommandLoadSaveoffline_schedules(Calraro.Imm imm)
      {
         this.imm  = imm;
      }
      
      //Produce from the Immobile
      public static CommandLoadSaveoffline_schedules FromImm(Calraro.Imm imm)
      {
         return new CommandLoadSaveoffline_schedules(imm);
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
      /// A value that is not an array, such as a dictionary, throws PTDTypeErrorException before
      /// any element is looked at.
      /// </summary>
      public static void Ensure2(Calraro.Imm imm)
      {
         if(imm.IsArray())
         {
            foreach(var el in imm.AsArray())
            {
               schedule.Ensure(el);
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
      public schedule this[int index] 
      {
         get { return schedule.FromImm(imm[index]); }
      }
      
      
      /// <summary>
      /// Builds the array in input order, item i from arr[i]; an empty input produces an empty list
      /// and a null element throws NullReferenceException.
      /// </summary>
      public static CommandLoadSaveoffline_schedules Mk(schedule[] arr)
      {
         Calraro.Imm[] items = new Calraro.Imm[arr.Length];
         for(int i= 0; i < arr.Length; i ++)
         {
            items[i] = arr[i].ToImm();
         }
         return new CommandLoadSaveoffline_schedules(new Calraro.Imm(items));
      }
      
      /* set element of array */
      public CommandLoadSaveoffline_schedules SetAt(int index, schedule el)
      {
         // Replaces one slot in the array from AsMutableArray and wraps it in a new Imm; the index
         // must already exist, as nothing here grows the array.
         var mutableArr = imm.AsMutableArray();
         mutableArr[index] = el.ToImm();
         return CommandLoadSaveoffline_schedules.FromImm(new Calraro.Imm(mutableArr));
      }
      
      /// <summary>
      /// Copies all existing items, then places el at index Count; on an empty list the result
      /// holds just el at index 0.
      /// </summary>
      public CommandLoadSaveoffline_schedules Append(schedule el)
      {
         var arr = imm.AsArray();
         var newArr = new Calraro.Imm[arr.Count+1];
         arr.CopyTo(newArr, 0);
         newArr[arr.Count] = el.ToImm();
         return CommandLoadSaveoffline_schedules.FromImm(new Calraro.Imm(newArr));
      }
      
      /// <summary>
      /// Builds a list one shorter: with five items and index 0 the first loop does nothing and the
      /// second moves items 1 through 4 into slots 0 through 3. An empty list throws
      /// OverflowException when sizing the new array, and an index of Count or more throws
      /// IndexOutOfRangeException.
      /// </summary>
      public CommandLoadSaveoffline_schedules RemoveAt(int index)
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
         return CommandLoadSaveoffline_schedules.FromImm(new Calraro.Imm(newArr));
      }
      
      public int Length
      {
         get {
            return imm.Length;
         }
      }
      
      public System.Collections.IEnumerator GetEnumerator()
      {
         return new CommandLoadSaveoffline_schedules.ArrayEnumerator(this);
      }
      
      private class ArrayEnumerator: System.Collections.IEnumerator
      {
         CommandLoadSaveoffline_schedules t;
         int position = -1;
         
         public ArrayEnumerator(CommandLoadSaveoffline_schedules t)
         {
            this.t = t;
         }
         
         /// <summary>
         /// Compares against Length on each call; for an empty list Length - 1 is -1, so the first
         /// call returns false and position stays -1.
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
               // A new schedule wrapper is created for the element on every read of Current.
               return schedule.FromImm(t.imm[position]);
            }
         }
      }
   }
}
