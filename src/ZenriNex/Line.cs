/*
 * Declares an empty class Line with only a default constructor.
 */
namespace QuaviNor.ZenriNex
{
    class Line
    {
        public Line()
        {
        }
    }
}
