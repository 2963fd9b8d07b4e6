using System;

namespace Ralralin
{
    /// <summary>
    /// Converts between times (ms) and the sample indexes of a time bar whose samples are Period ms apart.
    /// </summary>
    public class TimeAndSample
    {
        private double period = 40.0;

        /// <summary>duration of one sample, in ms</summary>
        public double Period
        {
            get { return period; }
            set
            {
                if (value > 0)
                    period = value;
            }
        }

        public long TimeInMillisecToSample(double time)
        {
            return (long)Math.Round(time / period);
        }

        public double SampleToTimeInMillisec(long sample)
        {
            return sample * period;
        }
    }
}
