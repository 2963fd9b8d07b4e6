// Stands in for DirectShow's filter graph helper tools (DirectShowLib FilterGraphTools): callers
// import it, the stand-in graphs build themselves and need none of its helpers.
namespace DraleTix
{
    public static class FilterGraphToolsBase
    {
    }
}
