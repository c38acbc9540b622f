/*
 * Immutable array of entity values over an Imm array. The indexer and the enumerator wrap each
 * stored Imm in an entity when it is read. SetAt, Append and RemoveAt hand a new backing array to
 * a new ld rather than changing this one's field. Ensure2 accepts only an array and checks every
 * element with entity.Ensure.
 */
using TALVERIO;
using System;
using System.Collections;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class ld : IEnumerable
    {
        private readonly Imm imm;
        private ld(Imm imm)
        {
            this.imm = imm;
        }
        public static ld FromImm(Imm imm)
        {
            return new ld(imm);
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
            // Non-array input is rejected before any element is examined; an empty array passes.
            if (!imm.IsArray())
            {
                throw new PTDTypeErrorException();
            }
            foreach (Imm item in imm.AsArray())
            {
                entity.Ensure(item);
            }
        }

        public override string ToString()
        {
            return imm.ToString();
        }

        public entity this[int index]
        {
            get
            {
                return entity.FromImm(imm[index]);
            }
        }
        public static ld Mk(entity[] arr)
        {
            var arr2 = new Imm[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                arr2[i] = arr[i].ToImm();
            }
            return new ld(new Imm(arr2));
        }

        public ld SetAt(int index, entity el)
        {
            var arr = imm.AsMutableArray();
            arr[index] = el.ToImm();
            return FromImm(new Imm(arr));
        }

        public ld Append(entity el)
        {
            var arr = imm.AsArray();
            // Allocates one slot more than the current count and puts the new element last.
            // Example: appending to a two-element list keeps indexes 0 and 1 and places the new
            // element at 2.
            var narr = new Imm[arr.Count + 1];
            arr.CopyTo(narr, 0);
            narr[arr.Count] = el.ToImm();
            return FromImm(new Imm(narr));
        }

        public ld RemoveAt(int index)
        {
            var arr = imm.AsArray();
            // index must lie in 0..Count-1. Example: with [a, b, c] and index 1, the first loop
            // copies a and the second shifts c down to slot 1, giving [a, c]. On an empty array
            // the size Count-1 is negative, and the allocation throws.
            var narr = new Imm[arr.Count - 1];
            int i = 0;
            for (; i < index; i++)
            {
                narr[i] = arr[i];
            }
            i = index + 1;
            for (; i < arr.Count; i++)
            {
                narr[i - 1] = arr[i];
            }
            return FromImm(new Imm(narr));
        }
        public int Length
        {
            get
            {
                return imm.Length;
            }
        }
        public IEnumerator GetEnumerator()
        {
            return new ArrayEnumerator(this);
        }
        private class ArrayEnumerator : IEnumerator
        {
            private ld t;
            /// <summary>
            /// Starts before the first element so that the first MoveNext lands on index 0. Current
            /// is only usable after MoveNext has returned true.
            /// </summary>
            private int position = -1;
            public ArrayEnumerator(ld t)
            {
                this.t = t;
            }
            public bool MoveNext()
            {
                // Advances only while a next index exists. Example: for Length 3 it yields
                // positions 0, 1 and 2, then returns false.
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
                    return entity.FromImm(t.imm[position]);
                }
            }
        }
    }
}
