/*
 * Immutable pair, stored as an Imm dictionary, of a SendData under data and a Login under login.
 * Get* rebuilds the typed value from its key. Set* copies the dictionary, replaces one entry and
 * returns a new instance, and Mk builds both entries at once.
 */
using TALVERIO;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class ExtCommandpost
    {
        private readonly Imm imm;
        private ExtCommandpost(Imm imm)
        {
            this.imm = imm;
        }
        public static ExtCommandpost FromImm(Imm imm)
        {
            return new ExtCommandpost(imm);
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
            // Validation hands the data entry to SendData.Ensure and the login entry to
            // Login.Ensure, in that order.
            SendData.Ensure(imm["data"]);
            Login.Ensure(imm["login"]);
        }
        public override string ToString()
        {
            return imm.ToString();
        }

		public SendData GetData()
		{
			return SendData.FromImm(imm["data"]);
		}

		public ExtCommandpost SetData(SendData value)
        {
            var narr = imm.AsDict();
            narr["data"] = value.ToImm();
            return new ExtCommandpost(new Imm(narr));
        }

		public Login GetLogin()
		{
			return Login.FromImm(imm["login"]);
		}

		public ExtCommandpost SetLogin(Login value)
        {
            var narr = imm.AsDict();
            narr["login"] = value.ToImm();
            return new ExtCommandpost(new Imm(narr));
        }

        /// <summary>
        /// Both arguments are converted with ToImm immediately, so a null argument throws here
        /// rather than later.
        /// </summary>
        public static ExtCommandpost Mk(SendData data, Login login)
        {
            var narr = new Dictionary<string, Imm>();
    		narr["data"] = data.ToImm();
            narr["login"] = login.ToImm();
            return new ExtCommandpost(new Imm(narr));
        }
    }
}
