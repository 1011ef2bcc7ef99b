/*
 * Declares a callback type that takes a JTU and an integer index.
 */
namespace DrawShape
{
    public delegate void DelToTable(JTU jt, int index);
}
