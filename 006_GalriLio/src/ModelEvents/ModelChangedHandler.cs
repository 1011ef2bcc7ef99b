/*
 * Delegate type for callbacks that take a single DrawingFile argument.
 */
using DrawingStorage;

namespace ModelEvents
{
    internal delegate void ModelChangedHandler(DrawingFile model);
}
