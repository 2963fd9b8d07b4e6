namespace Ralralin.Document_Forms.Pressures
{
    /// <summary>
    /// Conversion entre un temps (ms) et un numéro d'échantillon de période donnée.
    /// </summary>
    public class TimeAndSample
    {
        double period = 1.0;

        /// <summary>période d'un échantillon en ms</summary>
        public double Period
        {
            get { return period; }
            set { period = value; }
        }

        /// <summary>échantillon le plus proche du temps donné</summary>
        public long TimeInMillisecToSample(double time)
        {
            return (long)System.Math.Floor(time / period + 0.5);
        }

        /// <summary>temps (ms) de l'échantillon donné</summary>
        public double SampleToTimeInMillisec(long sample)
        {
            return sample * period;
        }
    }
}
