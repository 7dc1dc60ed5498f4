/*
 * Parses the command line into a six-by-two hearing chart and two flags, prints the resulting
 * Audiology, then has it read the input WAV and write the processed output WAV. The words "cold"
 * and "cochlear" may follow the chart in any order, and any other trailing word is ignored.
 */
using System;
using System.Linq;

namespace HIS
{
    static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 14)
            {
                Console.WriteLine("Usage: HIS in.wav out.wav L250 R250 L500 R500 L1000 R1000 L2000 R2000 L4000 R4000 L8000 R8000 [cold] [cochlear]");
                return;
            }
            // The chart's twelve values, row by row as ToString prints them: left then right.
            double[,] chart = new double[6, 2];
            for (int i = 0; i < 12; i++)
            {
                // Even i fills the left column and odd i the right, so args[6], the L1000 value,
                // lands in chart[2,0].
                chart[i / 2, i % 2] = double.Parse(args[i + 2]);
            }
            string[] words = args.Skip(14).ToArray();
            Audiology audiology = new Audiology(chart, words.Contains("cold"), words.Contains("cochlear"));
            Console.WriteLine(audiology);
            audiology.ProcessInput(args[0], args[1]);
        }
    }
}
