/*
 * Two-case union over Imm: a time case holding a PTDString, or a setting case holding a
 * Setting_var. Mk* tags a payload with Imm.Variant, Is* checks the tag and As* unwraps the payload
 * into its typed view. Ensure2 validates whichever tags are present.
 */
using TALVERIO;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class RespDatasetting
    {
        private readonly Imm imm;
        private RespDatasetting(Imm imm)
        {
            this.imm = imm;
        }
        public static RespDatasetting FromImm(Imm imm)
        {
            return new RespDatasetting(imm);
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
            // Rejects input that carries neither tag with PTDTypeErrorException. If both tags are
            // present, both payloads are checked.
            bool isVariant = false;
            if (imm.Is("time"))
            {
                isVariant = true;
                PTDString.Ensure(imm.As("time"));
            }
            if (imm.Is("setting"))
            {
                isVariant = true;
                Setting_var.Ensure(imm.As("setting"));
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

        public bool IsTime()
        {
            return imm.Is("time");
        }

        public static RespDatasetting MkTime(PTDString @var)
        {
            return new RespDatasetting(Imm.Variant("time", @var.ToImm()));
        }

        public PTDString AsTime()
        {
            return PTDString.FromImm(imm.As("time"));
        }

        public bool IsSetting()
        {
            return imm.Is("setting");
        }

        /// <summary>
        /// The tag is "setting" but the payload type is Setting_var, so AsSetting returns a
        /// Setting_var, not a Setting.
        /// </summary>
        public static RespDatasetting MkSetting(Setting_var @var)
        {
            return new RespDatasetting(Imm.Variant("setting", @var.ToImm()));
        }

        public Setting_var AsSetting()
        {
            return Setting_var.FromImm(imm.As("setting"));
        }
    }
}
