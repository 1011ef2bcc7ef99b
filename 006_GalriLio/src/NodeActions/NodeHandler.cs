/*
 * Delegate type for actions that take a single FigureObject node.
 */
using Nodes;

namespace NodeActions
{
    internal delegate void NodeHandler(FigureObject node);
}
