/*
 * Lists four position values, Bot, Mid, Top and Core, which default to 0 through 3.
 */
namespace PillarProject
{
    enum GuJinPos
    {
        Bot,
        Mid,
        Top,
        Core,
    }
}
