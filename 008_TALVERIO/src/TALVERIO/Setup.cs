/*
 * Immutable record that pairs a Setup_numbers under numbers with a PTDString under userDir, stored
 * as an Imm dictionary. Getters wrap the stored entry. Setters copy the dictionary via AsDict,
 * replace one key and return a new Setup, and Mk writes both keys.
 */
using TALVERIO;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class Setup
    {
        private readonly Imm imm;
        private Setup(Imm imm)
        {
            this.imm = imm;
        }
        public static Setup FromImm(Imm imm)
        {
            return new Setup(imm);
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
            // Here Ensure2 calls each field's Ensure2, not its Ensure as Cache_mat and
            // ExtCommandpost do.
            Setup_numbers.Ensure2(imm["numbers"]);
            PTDString.Ensure2(imm["userDir"]);
        }
        public override string ToString()
        {
            return imm.ToString();
        }

		public Setup_numbers GetNumbers()
		{
			return Setup_numbers.FromImm(imm["numbers"]);
		}

		public Setup SetNumbers(Setup_numbers value)
        {
            var narr = imm.AsDict();
            narr["numbers"] = value.ToImm();
            return new Setup(new Imm(narr));
        }

		public PTDString GetUserDir()
		{
			return PTDString.FromImm(imm["userDir"]);
		}

		public Setup SetUserDir(PTDString value)
        {
            var narr = imm.AsDict();
            narr["userDir"] = value.ToImm();
            return new Setup(new Imm(narr));
        }

        /// <summary>
        /// Example: Mk(n, u) produces a dictionary with exactly the two keys numbers and userDir.
        /// </summary>
        public static Setup Mk(Setup_numbers numbers, PTDString userDir)
        {
            var narr = new Dictionary<string, Imm>();
    		narr["numbers"] = numbers.ToImm();
            narr["userDir"] = userDir.ToImm();
            return new Setup(new Imm(narr));
        }
    }
}
