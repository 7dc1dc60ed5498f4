// Stand-in for the old Math.NET Numerics Complex type: only the members FIRFilter uses,
// built on System.Numerics.Complex.
namespace MathNet.Numerics
{
    public struct Complex
    {
        private readonly System.Numerics.Complex value;

        public Complex(System.Numerics.Complex value)
        {
            this.value = value;
        }
        public static Complex I
        {
            get { return new Complex(System.Numerics.Complex.ImaginaryOne); }
        }
        public double Real
        {
            get { return value.Real; }
        }
        public Complex Conjugate
        {
            get { return new Complex(System.Numerics.Complex.Conjugate(value)); }
        }
        public System.Numerics.Complex Value
        {
            get { return value; }
        }
        public Complex Exp()
        {
            return new Complex(System.Numerics.Complex.Exp(value));
        }
        public static Complex operator *(double a, Complex b)
        {
            return new Complex(a * b.value);
        }
        public static Complex operator *(Complex a, double b)
        {
            return new Complex(a.value * b);
        }
        public static Complex operator /(Complex a, double b)
        {
            return new Complex(a.value / b);
        }
    }
}
