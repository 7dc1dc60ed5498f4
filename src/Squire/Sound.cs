using System;
using System.Collections.Generic;
using System.Linq;
using NAudio.Wave;

namespace Squire
{
    /// <summary>
    /// Reads WAV files into samples between -1 and 1, and writes sample arrays to 16-bit WAV files.
    /// </summary>
    public static class Sound
    {
        public static double[] Wav2Array(string fileName, out int sampleRate, out int bits, out bool isMono)
        {
            WaveFormat format;
            List<float[]> frames = ReadFrames(fileName, out format);
            sampleRate = format.SampleRate;
            bits = format.BitsPerSample;
            isMono = format.Channels == 1;
            // Two channels give the mean of the two in each frame.
            return frames.Select(frame => frame.Average(x => (double)x)).ToArray();
        }
        public static double[] Wav2Array(string fileName, string channel)
        {
            WaveFormat format;
            List<float[]> frames = ReadFrames(fileName, out format);
            // "Left" is the first channel and "Right" the second; a one-channel file gives its one channel.
            int index = channel == "Right" ? Math.Min(1, format.Channels - 1) : 0;
            return frames.Select(frame => (double)frame[index]).ToArray();
        }
        public static void Array2Wav(double[,] array, int sampleRate, string fileName)
        {
            // array[sample, channel]: column 0 is left and column 1 right.
            using (WaveFileWriter writer = new WaveFileWriter(fileName, new WaveFormat(sampleRate, 16, array.GetLength(1))))
            {
                for (int i = 0; i < array.GetLength(0); i++)
                {
                    for (int c = 0; c < array.GetLength(1); c++)
                    {
                        writer.WriteSample((float)array[i, c]);
                    }
                }
            }
        }
        private static List<float[]> ReadFrames(string fileName, out WaveFormat format)
        {
            using (WaveFileReader reader = new WaveFileReader(fileName))
            {
                format = reader.WaveFormat;
                List<float[]> frames = new List<float[]>();
                float[] frame;
                while ((frame = reader.ReadNextSampleFrame()) != null)
                {
                    frames.Add(frame);
                }
                return frames;
            }
        }
    }
}
