using System;
using System.Windows.Forms;
using Ralralin.Registering;

namespace Ralralin
{
    /// <summary>
    /// Sequence playback of the running main form behind the licence gate (Rights.PlaySequences).
    /// </summary>
    public class LicencedCallsWrapper
    {
        public static readonly LicencedCallsWrapper LCWrapperCalls = new LicencedCallsWrapper();

        /// <summary>
        /// Plays the sequences when the right is granted; otherwise nothing plays and endPlaySequencesCB is called at once.
        /// </summary>
        public IAsyncResult BeginPlaySequences(double[] begin, double[] end, float interSequenceTime, AsyncCallback endPlaySequencesCB)
        {
            if (AboutForm.IsVisible(Rights.PlaySequences) != DialogResult.OK)
            {
                if (endPlaySequencesCB != null)
                    endPlaySequencesCB(null);
                return null;
            }
            return Program.startup.BeginPlaySequences(begin, end, interSequenceTime, endPlaySequencesCB);
        }

        public void EndPlaySequences()
        {
            Program.startup.EndPlaySequences();
        }

        public bool PausePlaySequences()
        {
            return Program.startup.PausePlaySequences();
        }

        public void SkipSequence(int sens)
        {
            Program.startup.SkipSequence(sens);
        }
    }
}
