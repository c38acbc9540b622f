/*
 * Immutable four-field record over an Imm dictionary: the integers l, number and m, and the string
 * time. Each Get* wraps its entry in PTDInt or PTDString. Each Set* copies the dictionary with
 * AsDict, replaces one key and returns a new row, and Mk builds all four keys. Ensure2 validates
 * all four fields through the field types' Ensure2.
 */
using TALVERIO;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class Statistic_row
    {
        private readonly Imm imm;
        private Statistic_row(Imm imm)
        {
            this.imm = imm;
        }
        public static Statistic_row FromImm(Imm imm)
        {
            return new Statistic_row(imm);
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
            PTDInt.Ensure2(imm["l"]);
            PTDInt.Ensure2(imm["number"]);
            PTDString.Ensure2(imm["time"]);
            PTDInt.Ensure2(imm["m"]);
        }
        public override string ToString()
        {
            return imm.ToString();
        }

		public PTDInt GetL()
		{
			return PTDInt.FromImm(imm["l"]);
		}

		public Statistic_row SetL(PTDInt value)
        {
            var narr = imm.AsDict();
            narr["l"] = value.ToImm();
            return new Statistic_row(new Imm(narr));
        }

		public PTDInt GetNumber()
		{
			return PTDInt.FromImm(imm["number"]);
		}

		/// <summary>
		/// Returns a new row. To change several fields, chain the setters, e.g.
		/// row.SetL(a).SetM(b); each step produces its own instance.
		/// </summary>
		public Statistic_row SetNumber(PTDInt value)
        {
            var narr = imm.AsDict();
            narr["number"] = value.ToImm();
            return new Statistic_row(new Imm(narr));
        }

		public PTDString GetTime()
		{
			return PTDString.FromImm(imm["time"]);
		}

		public Statistic_row SetTime(PTDString value)
        {
            var narr = imm.AsDict();
            narr["time"] = value.ToImm();
            return new Statistic_row(new Imm(narr));
        }

		public PTDInt GetM()
		{
			return PTDInt.FromImm(imm["m"]);
		}

		public Statistic_row SetM(PTDInt value)
        {
            var narr = imm.AsDict();
            narr["m"] = value.ToImm();
            return new Statistic_row(new Imm(narr));
        }

        /// <summary>
        /// The order is l, number, time, m. Three of the parameters are PTDInt, so mixing up l,
        /// number and m compiles but stores the values under the wrong keys.
        /// </summary>
        public static Statistic_row Mk(PTDInt l, PTDInt number, PTDString time, PTDInt m)
        {
            var narr = new Dictionary<string, Imm>();
    		narr["l"] = l.ToImm();
            narr["number"] = number.ToImm();
            narr["time"] = time.ToImm();
            narr["m"] = m.ToImm();
            return new Statistic_row(new Imm(narr));
        }
    }
}
