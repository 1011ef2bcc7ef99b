/*
 * Defines a callback type that passes a single string and returns nothing.
 */
namespace NameEvents
{
	internal delegate void NameHandler(string Name);
}
