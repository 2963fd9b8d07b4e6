/*
 * Names three stages, Begin, Alloc and End, numbered 0 to 2.
 */
namespace PelneVex
{
    public enum PrepareContinousGrabSteps
    {
        Begin = 0,
        Alloc,
        End,
    }
}
