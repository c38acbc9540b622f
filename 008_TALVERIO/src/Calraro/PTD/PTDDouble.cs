/*
 * Wraps a Calraro Imm holding a double, with implicit conversions to and from double so callers
 * can assign plain numbers, as in levels[i][j] = 1 in Common. FromImm does no checking, while
 * Ensure2 throws PTDTypeErrorException when the Imm is not a double.
 */
namespace Calraro.PTD
{
    public class PTDDouble
    {
        private readonly Imm imm;
        
        private PTDDouble(Imm imm)
        {
            this.imm = imm;
        }

        public static PTDDouble FromImm(Imm imm)
        {
            return new PTDDouble(imm);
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
            if(!imm.IsDouble())
                throw new PTDTypeErrorException();
        }
        
        public override string ToString()
        {
            return imm.ToString();
        }
        
        public static implicit operator PTDDouble(double value)
        {
            return FromImm(new Imm(value));
        }
        
        public static implicit operator double(PTDDouble ptd)
        {
            // Reads the value through AsDouble; a null wrapper fails here because the field is
            // read directly.
            return ptd.imm.AsDouble();
        }
        
        public static PTDDouble Mk(double e)
        {
            return new PTDDouble(new Imm(e));
        }
    }
}
