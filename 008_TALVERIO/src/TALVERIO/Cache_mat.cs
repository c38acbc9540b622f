/*
 * Immutable four-field record over an Imm dictionary: source and typ hold strings, info holds a
 * View_info and length holds a double. Each getter reads its key and wraps the value in the
 * field's type. Each setter copies the dictionary through AsDict, swaps one entry and returns a
 * new Cache_mat. Mk builds a record from typed parts, and Ensure2 validates an incoming Imm field
 * by field.
 */
using TALVERIO;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class Cache_mat
    {
        private readonly Imm imm;
        private Cache_mat(Imm imm)
        {
            this.imm = imm;
        }
        public static Cache_mat FromImm(Imm imm)
        {
            return new Cache_mat(imm);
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
            PTDString.Ensure(imm["source"]);
            View_info.Ensure(imm["info"]);
            PTDDouble.Ensure(imm["length"]);
            PTDString.Ensure(imm["typ"]);
        }


        public override string ToString()
        {
            return imm.ToString();
        }

		public PTDString GetSource()
		{
			return PTDString.FromImm(imm["source"]);
		}

		public Cache_mat SetSource(PTDString value)
        {
            // Only the source entry changes; info, length and typ travel along with the copied
            // dictionary.
            var narr = imm.AsDict();
            narr["source"] = value.ToImm();
            return new Cache_mat(new Imm(narr));
        }

		public View_info GetInfo()
		{
			return View_info.FromImm(imm["info"]);
		}

		public Cache_mat SetInfo(View_info value)
        {
            var narr = imm.AsDict();
            narr["info"] = value.ToImm();
            return new Cache_mat(new Imm(narr));
        }

		/// <summary>
		/// length comes back as PTDDouble, the same type Ensure2 checks it against.
		/// </summary>
		public PTDDouble GetLength()
		{
			return PTDDouble.FromImm(imm["length"]);
		}

		public Cache_mat SetLength(PTDDouble value)
        {
            var narr = imm.AsDict();
            narr["length"] = value.ToImm();
            return new Cache_mat(new Imm(narr));
        }

		public PTDString GetTyp()
		{
			return PTDString.FromImm(imm["typ"]);
		}

		public Cache_mat SetTyp(PTDString value)
        {
            var narr = imm.AsDict();
            narr["typ"] = value.ToImm();
            return new Cache_mat(new Imm(narr));
        }

        /// <summary>
        /// The argument order is source, info, length, typ. Source and typ are both PTDString, so
        /// swapping them compiles but stores each value under the other key.
        /// </summary>
        public static Cache_mat Mk(PTDString source, View_info info, PTDDouble length, PTDString typ)
        {
            var narr = new Dictionary<string, Imm>();
    		narr["source"] = source.ToImm();
            narr["info"] = info.ToImm();
            narr["length"] = length.ToImm();
            narr["typ"] = typ.ToImm();
            return new Cache_mat(new Imm(narr));
        }
    }
}
