/*
 * Holds an image range plus one excluded image; the two-argument constructor leaves ExcludedIm at
 * its default of 0.
 */
namespace Ralralin.DocClasses
{
    public class ImageSequence
    {
        public int FromIm;
        public int ToIm;
        public int ExcludedIm;

        public ImageSequence(int fromIm, int toIm, int excludedIm)
        {
            FromIm = fromIm;
            ToIm = toIm;
            ExcludedIm = excludedIm;
        }
        public ImageSequence(int fromIm, int toIm)
        {
            FromIm = fromIm;
            ToIm = toIm;
        }
    }
}
