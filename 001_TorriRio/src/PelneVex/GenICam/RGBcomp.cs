/*
 * Indexes the red, green and blue components as 0, 1 and 2.
 */
namespace PelneVex
{
    public enum RGBcomp
    {
        RedComp = 0,
        GreenComp = 1,
        BlueComp = 2,
    }
}
