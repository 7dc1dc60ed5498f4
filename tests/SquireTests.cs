/*
 * Checks FIRFilter's response by measuring the amplitude of filtered sines, and checks that a
 * two-channel WAV written by Sound reads back with its rate, depth and samples.
 */
using System;
using System.IO;
using System.Linq;
using Squire;
using Xunit;

public class SquireTests
{
    // Amplitude of a sine of the given normalized frequency (1 is Nyquist) after the filter's start-up.
    private static double Gain(FIRFilter filter, double frequency)
    {
        // sin(π·f·n) has normalized frequency f, so f = 0.5 repeats every four samples.
        double[] x = Enumerable.Range(0, 4000).Select(n => Math.Sin(Math.PI * frequency * n)).ToArray();
        return Math.Sqrt(2 * filter.Filter(x).Skip(1000).Average(y => y * y));
    }

    [Fact]
    public void LowpassPassesItsPassbandAndStopsItsStopband()
    {
        // The repeated 0.5 point makes a step from amplitude 1 to 0 at half the Nyquist frequency.
        FIRFilter lowpass = new FIRFilter(100, new double[] { 0, 0.5, 0.5, 1 }, new double[] { 1, 1, 0, 0 });
        Assert.InRange(Gain(lowpass, 0.1), 0.98, 1.02);
        Assert.InRange(Gain(lowpass, 0.8), 0, 0.01);
    }

    [Fact]
    public void RepeatedPointsOfOneAmplitudeStayFlat()
    {
        // Two close points of the same amplitude must not put a ripple at 0.2.
        FIRFilter flat = new FIRFilter(500, new double[] { 0, 0.2, 0.2015, 1 }, new double[] { 1, 1, 1, 1 });
        Assert.InRange(Gain(flat, 0.2), 0.98, 1.02);
    }

    [Fact]
    public void DecreasingFrequenciesThrow()
    {
        // The points go from 0.6 down to 0.4, which the constructor must reject.
        Assert.Throws<ArgumentOutOfRangeException>(() => new FIRFilter(10, new double[] { 0, 0.6, 0.4, 1 }, new double[] { 1, 1, 0, 0 }));
    }

    [Fact]
    public void WavRoundTripKeepsRateAndChannels()
    {
        double[,] array = new double[1000, 2];
        for (int i = 0; i < 1000; i++)
        {
            array[i, 0] = Math.Sin(i / 10.0);
            array[i, 1] = 0.5 * Math.Cos(i / 7.0);
        }
        string file = Path.GetTempFileName();
        Sound.Array2Wav(array, 8000, file);
        double[] mean = Sound.Wav2Array(file, out int sampleRate, out int bits, out bool isMono);
        double[] right = Sound.Wav2Array(file, "Right");
        File.Delete(file);
        Assert.Equal((8000, 16, false), (sampleRate, bits, isMono));
        for (int i = 0; i < 1000; i++)
        {
            // A 16-bit sample is off by at most about 3e-5, well inside the 1e-3 tolerance, and
            // the mean overload averages both channels.
            Assert.InRange(mean[i] - (array[i, 0] + array[i, 1]) / 2, -1e-3, 1e-3);
            Assert.InRange(right[i] - array[i, 1], -1e-3, 1e-3);
        }
    }
}
