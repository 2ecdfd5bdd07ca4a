/*
 * Defines a public class whose only member is an empty parameterless constructor.
 */
namespace EvvaVik
{
    public class Polygon
    {
        public Polygon()
        {

        }
    }
}
