/*
 * Declares an empty internal class with only a parameterless constructor.
 */
namespace GallaVik.Presenters
{
    internal class Incrementor
    {
        public Incrementor()
        {
        }
    }
}
