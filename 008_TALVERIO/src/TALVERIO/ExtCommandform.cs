/*
 * Tagged union over Imm with three cases: audio carries a PTDDouble, backgroud carries a
 * Coordinate and login carries a Login. Each Mk* labels its payload with Imm.Variant(tag,
 * payload). Is* tests for a tag, and As* unwraps the payload stored under its own tag into the
 * typed view.
 */
using TALVERIO;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class ExtCommandform
    {
        private readonly Imm imm;
        private ExtCommandform(Imm imm)
        {
            this.imm = imm;
        }
        public static ExtCommandform FromImm(Imm imm)
        {
            return new ExtCommandform(imm);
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
            // Checks every tag that is present and rejects input that carries none of the three
            // with PTDTypeErrorException. The flag only records that at least one case matched.
            bool isVariant = false;
            if (imm.Is("audio"))
            {
                isVariant = true;
                PTDDouble.Ensure(imm.As("audio"));
            }
            if (imm.Is("backgroud"))
            {
                isVariant = true;
                Coordinate.Ensure(imm.As("backgroud"));
            }
            if (imm.Is("login"))
            {
                isVariant = true;
                Login.Ensure(imm.As("login"));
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

        public bool IsAudio()
        {
            return imm.Is("audio");
        }

        public static ExtCommandform MkAudio(PTDDouble @var)
        {
            // Example: MkAudio(x) stores x's Imm under the audio tag. IsAudio() then returns true,
            // and AsAudio() wraps that same payload as a PTDDouble again.
            return new ExtCommandform(Imm.Variant("audio", @var.ToImm()));
        }

        public PTDDouble AsAudio()
        {
            return PTDDouble.FromImm(imm.As("audio"));
        }

        public bool IsBackgroud()
        {
            return imm.Is("backgroud");
        }

        public static ExtCommandform MkBackgroud(Coordinate @var)
        {
            return new ExtCommandform(Imm.Variant("backgroud", @var.ToImm()));
        }

        public Coordinate AsBackgroud()
        {
            return Coordinate.FromImm(imm.As("backgroud"));
        }

        public bool IsLogin()
        {
            return imm.Is("login");
        }

        public static ExtCommandform MkLogin(Login @var)
        {
            return new ExtCommandform(Imm.Variant("login", @var.ToImm()));
        }

        public Login AsLogin()
        {
            return Login.FromImm(imm.As("login"));
        }
    }
}
