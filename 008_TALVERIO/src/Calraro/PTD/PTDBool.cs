/*
 * Wraps a Calraro Imm holding a boolean so it can travel inside the Imm-based records, with
 * implicit conversions to and from bool. FromImm accepts any Imm without checking, and Ensure2 is
 * the method that checks the Imm really holds a boolean.
 */
namespace Calraro.PTD
{
    public class PTDBool
    {
        private readonly Imm imm;
        
        private PTDBool(Imm imm)
        {
            this.imm = imm;
        }

        public static PTDBool FromImm(Imm imm)
        {
            return new PTDBool(imm);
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
            // Any Imm that is not a boolean throws PTDTypeErrorException.
            if(!imm.IsBool())
                throw new PTDTypeErrorException();
        }
        
        public override string ToString()
        {
            return imm.ToString();
        }
        
        public static implicit operator PTDBool(bool value)
        {
            return FromImm(new Imm(value));
        }
        
        public static implicit operator bool(PTDBool ptd)
        {
            return ptd.imm.AsBool();
        }
        
        public static PTDBool Mk(bool e)
        {
            return new PTDBool(new Imm(e));
        }
    }
}
