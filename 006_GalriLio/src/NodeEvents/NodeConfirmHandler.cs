/*
 * Delegate type that takes a FigureObject and a NodeHandler action as its arguments.
 */
using Nodes;
using NodeActions;

namespace NodeEvents
{
    internal delegate void NodeConfirmHandler(FigureObject node, NodeHandler confirmAction);
}
