/*
 * Designs a linear-phase FIR filter from a piecewise-linear amplitude response over normalized
 * frequency 0 to 1 and applies it to sample arrays. The constructor samples that response on a
 * grid, adds a delay of nOrder/2 samples, mirrors it into a conjugate-symmetric spectrum,
 * inverse-transforms it and keeps nOrder+1 Hamming-windowed taps, which Filter then convolves with
 * its input.
 */
using System;
using MathNet.Numerics.Transformations;
using MathNet.Numerics;

namespace Squire
{
    public class FIRFilter
    {
        /// <summary>
        /// Tap weights, nOrder+1 long; b[l] weights the sample l steps back.
        /// </summary>
        private double[] b;

        public FIRFilter(int nOrder, double[] freqList, double[] ampList)
        {
            int numCoeffs = nOrder + 1;
            int numBands = freqList.Length;
            int numFreqInc = numBands - 1;

            double[] freqInc = new double[numFreqInc];

            int filterLength = 512;
            if (numCoeffs >= 1024)
            {
                // For 1500 coefficients: log2 1500 ≈ 10.55, rounded up to 11, giving a 2048-point
                // grid.
                filterLength = (int)Math.Pow(2.0, Math.Ceiling(Math.Log(numCoeffs) / Math.Log(2.0)));
            }

            // On the 512-point grid this is 20 points, the width over which a vertical step in the
            // response is spread.
            int numAvgPoints = (int)(Math.Floor(filterLength / 25.0));

            if (numBands != ampList.Length)
            {
                if (freqList[0] > 1e-8 || Math.Abs(freqList[numBands - 1] - 1) > 1e-8)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }

            for (int i = 0; i < numFreqInc; i++)
            {
                freqInc[i] = freqList[i + 1] - freqList[i];
                // Frequencies must not decrease; a repeated value marks an amplitude jump.
                if (freqInc[i] < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }

            double[] desired = new double[filterLength + 1];
            filterLength = filterLength + 1;

            int j = 1;
            int k = 0;
            desired[0] = ampList[k];

            for (int i = 0; i < numFreqInc; i++)
            {
                if (freqInc[i] == 0)
                {
                    // Centers the transition on the jump: the start moves back half the averaging
                    // width and the end lies one full width after it.
                    j = j - (int)(numAvgPoints / 2.0);
                    k = j + numAvgPoints;
                }
                else
                {
                    // j and k are 1-based grid positions covering desired[j-1] to desired[k-1];
                    // for freqList {0, 0.5, 1} the first segment ends at floor(0.5 * 513) = 256.
                    k = (int)Math.Floor(freqList[i + 1] * filterLength);
                }
                if (j < 0 || k > filterLength)
                {
                    throw new ArgumentOutOfRangeException("Too abrupt an ampltiude change near end of frequency interval");
                }
                // Handled apart because k - j would be a zero divisor below.
                if (j == k)
                {
                    for (int n = j - 1; n < k; n++)
                    {
                        desired[n] = ampList[i];
                    }
                }
                else
                {
                    for (int n = j - 1; n < k; n++)
                    {
                        // Linear ramp from ampList[i] at n = j-1 to ampList[i+1] at n = k-1; with
                        // j = 257 and k = 513, n = 512 gets ampList[i+1].
                        double temp = (double)((n + 1) - j) / (k - j);
                        desired[n] = temp * ampList[i + 1] + (1 - temp) * ampList[i];
                    }
                }
                j = k + 1;
            }

            // Grid point x stands for angular frequency pi*x/(filterLength-1), so this factor
            // gives phase -omega*nOrder/2, centering the impulse response on the kept taps.
            Complex phaseStep = -0.5 * nOrder * Math.PI * Complex.I / (filterLength - 1);
            Complex[] complexDesired = new Complex[(desired.Length - 1) * 2];
            for (int x = 0; x < desired.Length; x++)
            {
                complexDesired[x] = desired[x] * (phaseStep * x).Exp();
            }

            for (int i = desired.Length; i < complexDesired.Length; i++)
            {
                // Entry i becomes conj(entry N-i); with N = 1024, index 513 copies 511, making the
                // inverse transform real apart from rounding.
                complexDesired[i] = complexDesired[complexDesired.Length - i].Conjugate;
            }
            Complex[] output = MatlabIFFT(complexDesired);
            double[] window = Hamming(numCoeffs);
            b = new double[numCoeffs];
            for (int i = 0; i < numCoeffs; i++)
            {
                b[i] = (output[i].Real) * window[i];
            }
        }
        public double[] Filter(double[] x)
        {
            double[] y = new double[x.Length];

            for (int i = 0; i < x.Length; i++)
            {
                double sum = 0;
                // Computes y[i] as the sum of b[l] * x[i-l] for l up to min(i, b.Length-1);
                // samples before x[0] count as zero and output length equals input length.
                for (int j = Math.Max(i - b.Length + 1, 0), k = i, l = 0; j <= i; j++, k--, l++)
                {
                    sum += x[k] * b[l];
                }
                y[i] = sum;
            }
            return y;
        }
        private static double[] Hamming(int n)
        {
            double[] w;
            if (n < 1)
            {
                throw new ArgumentException();
            }
            // Separate case because the cosine divides by n - 1.
            if(n == 1) w = new double[] { 1 };
            else
            {
                w = new double[n];
                // Only the first half is computed and then mirrored; for n = 5 half is 3, so w[3]
                // = w[1] and w[4] = w[0].
                int half = (int)((n + 1.5) / 2);
                for (int i = 0; i < half; i++)
                {
                    w[i] = 0.54 - 0.46 * Math.Cos(2.0 * Math.PI * i / (n - 1));
                }
                for (int i = half; i < n; i++)
                {
                    w[i] = w[n - i - 1];
                }
            }
            return w;
        }       //Line by line translation of Matlab's Hamming(nOrder)
        private static Complex[] MatlabIFFT(Complex[] x)
        {
            ComplexFourierTransformation iComplexFourierTransformation = new ComplexFourierTransformation(x);
            iComplexFourierTransformation.TransformForward1D();
            Complex[] iOut = new Complex[iComplexFourierTransformation.Data.Length];
            for (int i = 0; i < iOut.Length; i++)
            {
                // Forward transform with reversed index and 1/sqrt(N) scaling stands in for the
                // inverse here: ifft(X)[n] = fft(X)[-n] / N.
                int index = (iOut.Length - i) % iOut.Length;
                iOut[index] = iComplexFourierTransformation.Data[i] * Math.Sqrt(iOut.Length) / iOut.Length;
            }
            return iOut;
        }   //Line by line translation of MATLAB implementation of the Inverse Fast Fourier transform

    }
}
