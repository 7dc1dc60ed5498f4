/*
 * Keeps a per-ear value for each of six fixed frequencies, plus two flags, and feeds WAV files
 * into the array-based ProcessInput step. Both file overloads read the samples, read a mono file
 * again by its left channel, and pass the array on. One returns the two-column result; the other
 * writes it to a new WAV file at the input's sample rate.
 */
using Squire;

namespace HIS
{
    partial class Audiology
    {
        //Variables
        private static readonly double[] FREQUENCIES = new double[] {250, 500, 1000, 2000, 4000, 8000};
        private static readonly double[] COLD = new double[] { -2, -5, -20, -40, -40, -45 };
        private const int NFILTER = 500;
        private const double FS = 22050; //Samples per second
        private const double SPREAD = 50; //dB

        /// <summary>
        /// Six rows by two columns; ToString labels column 0 as L and column 1 as R.
        /// </summary>
        private double[,] audiologyChart;
        private bool isCold;
        private bool isCochlear;

        public Audiology()
        {
            this.audiologyChart = new double[FREQUENCIES.Length, 2];
            IsCold = false;
            IsCochlear = false;
        }
        public Audiology(double[,] audiologyChart, bool isCold, bool isCochlear)
        {
            this.audiologyChart = new double[FREQUENCIES.Length, 2];
            this.AudiologyChart = audiologyChart;
            this.IsCold = isCold;
            this.IsCochlear = isCochlear;
        }
        public bool IsCold
        {
            get { return isCold; }
            set { isCold = value;}
        }
          public bool IsCochlear
        {
            get { return isCochlear; }
            set { isCochlear = value;}
        }
        public double[,] AudiologyChart
        {
            get { return audiologyChart; }
            // Stores the caller's array reference, so later edits to that array show up here;
            // ToString reads six rows and two columns and throws IndexOutOfRangeException on a
            // smaller chart.
            set { audiologyChart = value; }
        }

        public override string ToString()
        {
            string message = "\nAudiology object holds the following data\nAudiologyChart\tL\tR\n";
            for (int i = 0; i < FREQUENCIES.Length; i++)
            {
                message += FREQUENCIES[i] + "\t\t" + audiologyChart[i, 0] + "\t" + audiologyChart[i, 1] + "\n";
            }
            message += "isCold = " + isCold + "\n";
            message += "isCochlear = " + isCochlear + "\n";
            return message;
        }

        public double[,] ProcessInput(string inWavFileName)
        {
            int sampleRate;
            int bits;
            bool isMono;
            double[] inArray = Squire.Sound.Wav2Array(inWavFileName, out sampleRate, out bits, out isMono);
            // A mono file is read a second time through the channel-name overload, asking for
            // Left.
            if (isMono)
            {
                inArray = Squire.Sound.Wav2Array(inWavFileName, "Left");
            }
            return ProcessInput(inArray);
        }
        public void ProcessInput(string inWavFileName, string outWavFileName)
        {
            int sampleRate;
            int bits;
            bool isMono;
            double[] inArray = Squire.Sound.Wav2Array(inWavFileName, out sampleRate, out bits, out isMono);
            if (isMono)
            {
                inArray = Squire.Sound.Wav2Array(inWavFileName, "Left");
            }
            double[,] outArray = ProcessInput(inArray);
            // The output keeps the sample rate reported for the input file.
            Squire.Sound.Array2Wav(outArray, sampleRate, outWavFileName);
        }
    }
    }
