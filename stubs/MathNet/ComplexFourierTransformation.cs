// Stand-in for the old Math.NET Numerics ComplexFourierTransformation: only the members FIRFilter
// uses. The transform itself is MathNet.Numerics 5.0.0's (negative exponent, 1/sqrt(N) scaling).
using System.Linq;
using MathNet.Numerics.IntegralTransforms;

namespace MathNet.Numerics.Transformations
{
    public class ComplexFourierTransformation
    {
        private Complex[] data;

        public ComplexFourierTransformation(Complex[] data)
        {
            this.data = data;
        }
        public Complex[] Data
        {
            get { return data; }
        }
        public void TransformForward1D()
        {
            System.Numerics.Complex[] samples = data.Select(x => x.Value).ToArray();
            Fourier.Forward(samples, FourierOptions.Default);
            data = samples.Select(x => new Complex(x)).ToArray();
        }
    }
}
