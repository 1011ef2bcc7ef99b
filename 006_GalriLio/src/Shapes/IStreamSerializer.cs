/*
 * Contract for objects that write themselves to an FStream, read themselves back from one, and can
 * be cleared.
 */
using Grand;

namespace Shapes
{
    internal interface IStreamSerializer
    {
        void WriteTo(FStream stream);

        void ReadFrom(FStream stream);

        void Clear();
    }
}
