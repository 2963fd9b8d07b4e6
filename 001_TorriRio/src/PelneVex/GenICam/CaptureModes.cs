/*
 * Lists capture modes; None sits at -1, below the zero-based modes.
 */
namespace PelneVex
{
    public enum CaptureModes
    {
        None = -1,
        SingleFrame = 0,
        Continuous = 1,
        Live = 2,
    }
}
