/*
 * Runs Audiology end to end on a one-second 1000 Hz tone file and checks the level each ear's
 * output channel reaches, and checks that Main prints the chart and writes its output.
 */
using System;
using System.IO;
using System.Linq;
using HIS;
using Squire;
using Xunit;

public class HISTests
{
    // A one-channel 22050 Hz WAV of a 1000 Hz tone at amplitude 0.5.
    private static string ToneWav()
    {
        double[,] tone = new double[22050, 1];
        for (int i = 0; i < 22050; i++)
        {
            tone[i, 0] = 0.5 * Math.Sin(2 * Math.PI * 1000 * i / 22050);
        }
        string file = Path.GetTempFileName();
        Sound.Array2Wav(tone, 22050, file);
        return file;
    }

    // Level in dB of one ear's output against the tone, after the filter's start-up.
    private static double Level(string file, string channel)
    {
        double[] y = Sound.Wav2Array(file, channel).Skip(1000).ToArray();
        // For a sine, sqrt(2·mean square) is its amplitude, and dividing by the input's 0.5 makes
        // 0 dB mean unchanged: an amplitude of 0.05 gives -20 dB.
        return 20 * Math.Log10(Math.Sqrt(2 * y.Average(v => v * v)) / 0.5);
    }

    /// <summary>
    /// Only the left 1000 and 2000 Hz cells vary, so the right ear stays at 0 dB unless cold adds
    /// its offset. Rows three and four show a neighbour at -80 dB leaving 1000 Hz at 0 dB, but
    /// pulling it to about -30 dB once the cochlear limit applies.
    /// </summary>
    [Theory]
    [InlineData(-20, -20, false, false, -20, 0)]
    [InlineData(0, 0, true, false, -20, -20)]
    [InlineData(0, -80, false, false, 0, 0)]
    [InlineData(0, -80, false, true, -30, 0)]
    public void EachEarHearsTheToneThroughItsChart(double left1000, double left2000, bool isCold, bool isCochlear, double leftDb, double rightDb)
    {
        double[,] chart = new double[6, 2];
        chart[2, 0] = left1000;
        chart[3, 0] = left2000;
        string inWav = ToneWav(), outWav = Path.GetTempFileName();
        new Audiology(chart, isCold, isCochlear).ProcessInput(inWav, outWav);
        Assert.InRange(Level(outWav, "Left"), leftDb - 1.5, leftDb + 1.5);
        Assert.InRange(Level(outWav, "Right"), rightDb - 1.5, rightDb + 1.5);
        File.Delete(inWav);
        File.Delete(outWav);
    }

    [Fact]
    public void MainPrintsTheChartAndWritesTheOutput()
    {
        // The ".wav" suffix names a file that does not exist yet, so File.Exists can only pass if
        // Main wrote it.
        string inWav = ToneWav(), outWav = Path.GetTempFileName() + ".wav";
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        Program.Main(new[] { inWav, outWav, "0", "0", "0", "0", "-20", "0", "0", "0", "0", "0", "0", "0", "cold" });
        // Two arguments are too few, so this call only prints the usage line, which must then be
        // the last output.
        Program.Main(new[] { inWav, outWav });
        Assert.Contains("1000\t\t-20\t0", console.ToString());
        Assert.Contains("isCold = True", console.ToString());
        Assert.StartsWith("Usage:", console.ToString().Split('\n').Last(l => l != ""));
        Assert.True(File.Exists(outWav));
        File.Delete(inWav);
        File.Delete(outWav);
    }
}
