/*
 * Union over Imm with two cases: setup carries a Setup, and start carries no payload. MkStart
 * builds the empty case with the one-argument Imm.Variant, so there is no AsStart to unwrap;
 * callers only test IsStart.
 */
using TALVERIO;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class State_setup
    {
        private readonly Imm imm;
        private State_setup(Imm imm)
        {
            this.imm = imm;
        }
        public static State_setup FromImm(Imm imm)
        {
            return new State_setup(imm);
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
            bool isVariant = false;
            if (imm.Is("setup"))
            {
                isVariant = true;
                Setup.Ensure(imm.As("setup"));
            }
            // The start case has no payload to check, so finding its tag is enough to pass
            // validation.
            if (imm.Is("start"))
            {
                isVariant = true;
            }
            if (!isVariant)
            {
                throw new PTDTypeErrorException();
            }
        }

        public override string ToString()
        {
            return imm.ToString();
        }

        public bool IsSetup()
        {
            return imm.Is("setup");
        }

        public static State_setup MkSetup(Setup @var)
        {
            return new State_setup(Imm.Variant("setup", @var.ToImm()));
        }

        public Setup AsSetup()
        {
            return Setup.FromImm(imm.As("setup"));
        }

        public bool IsStart()
        {
            return imm.Is("start");
        }

        /// <summary>
        /// Takes no argument because the start state is identified by its tag alone.
        /// </summary>
        public static State_setup MkStart()
        {
            return new State_setup(Imm.Variant("start"));
        }
    }
}
