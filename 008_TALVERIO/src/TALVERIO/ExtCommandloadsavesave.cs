/*
 * Tagged union over Imm whose cases are setup (a Setup), setting (a Setting) and schedule (a
 * schedule). Mk* wraps a payload with Imm.Variant under its tag. Is* reports whether the tag is
 * present, and As* rebuilds the typed payload from imm.As. Ensure2 validates each payload through
 * its own type's Ensure.
 */
using TALVERIO;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class ExtCommandloadsavesave
    {
        private readonly Imm imm;
        private ExtCommandloadsavesave(Imm imm)
        {
            this.imm = imm;
        }
        public static ExtCommandloadsavesave FromImm(Imm imm)
        {
            return new ExtCommandloadsavesave(imm);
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
            // Input that carries none of the three tags throws PTDTypeErrorException. Every tag
            // that is present has its payload checked, not just the first.
            bool isVariant = false;
            if (imm.Is("setup"))
            {
                isVariant = true;
                Setup.Ensure(imm.As("setup"));
            }
            if (imm.Is("setting"))
            {
                isVariant = true;
                Setting.Ensure(imm.As("setting"));
            }
            if (imm.Is("schedule"))
            {
                isVariant = true;
                schedule.Ensure(imm.As("schedule"));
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

        /// <summary>
        /// Payloads built here pass the setup branch of Ensure2, which hands them to Setup.Ensure.
        /// </summary>
        public static ExtCommandloadsavesave MkSetup(Setup @var)
        {
            return new ExtCommandloadsavesave(Imm.Variant("setup", @var.ToImm()));
        }

        public Setup AsSetup()
        {
            return Setup.FromImm(imm.As("setup"));
        }

        public bool IsSetting()
        {
            return imm.Is("setting");
        }

        public static ExtCommandloadsavesave MkSetting(Setting @var)
        {
            return new ExtCommandloadsavesave(Imm.Variant("setting", @var.ToImm()));
        }

        public Setting AsSetting()
        {
            return Setting.FromImm(imm.As("setting"));
        }

        public bool IsSchedule()
        {
            return imm.Is("schedule");
        }

        public static ExtCommandloadsavesave MkSchedule(schedule @var)
        {
            return new ExtCommandloadsavesave(Imm.Variant("schedule", @var.ToImm()));
        }

        public schedule AsSchedule()
        {
            return schedule.FromImm(imm.As("schedule"));
        }
    }
}
