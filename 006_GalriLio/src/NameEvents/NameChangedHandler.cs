/*
 * Delegate type for callbacks that take a single string, passed as Name.
 */
namespace NameEvents
{
    internal delegate void NameChangedHandler(string Name);
}
