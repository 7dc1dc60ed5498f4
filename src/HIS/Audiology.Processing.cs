using System;
using Squire;

namespace HIS
{
    partial class Audiology
    {
        /// <summary>
        /// Filters the input once for each ear through the chart's gains; column 0 of the result is
        /// the left ear and column 1 the right.
        /// </summary>
        public double[,] ProcessInput(double[] input)
        {
            double[,] outArray = new double[input.Length, 2];
            for (int ear = 0; ear < 2; ear++)
            {
                double[] gain = new double[FREQUENCIES.Length];
                for (int band = 0; band < FREQUENCIES.Length; band++)
                {
                    gain[band] = audiologyChart[band, ear] + (isCold ? COLD[band] : 0);
                }
                if (isCochlear)
                {
                    // A band's gain is at most any other band's gain plus SPREAD dB a band between them.
                    for (int band = 0; band < FREQUENCIES.Length; band++)
                    {
                        for (int other = 0; other < FREQUENCIES.Length; other++)
                        {
                            gain[band] = Math.Min(gain[band], gain[other] + SPREAD * Math.Abs(band - other));
                        }
                    }
                }
                double[] freqList = new double[FREQUENCIES.Length + 2];
                double[] ampList = new double[FREQUENCIES.Length + 2];
                for (int band = 0; band < FREQUENCIES.Length; band++)
                {
                    freqList[band + 1] = FREQUENCIES[band] / (FS / 2);
                    ampList[band + 1] = Math.Pow(10, gain[band] / 20);
                }
                freqList[freqList.Length - 1] = 1;
                ampList[0] = ampList[1];
                ampList[ampList.Length - 1] = ampList[ampList.Length - 2];
                double[] y = new FIRFilter(NFILTER, freqList, ampList).Filter(input);
                for (int i = 0; i < input.Length; i++)
                {
                    outArray[i, ear] = y[i];
                }
            }
            return outArray;
        }
    }
}
