/*
 * Enumerates seventeen JtType values, numbered implicitly from 0 through 16.
 */
namespace DrawShape
{
    public enum JtType
    {
        套,
        反,
        长,
        搭,
        单,
        双,
        对,
        竖,
        机,
        丝,
        反丝,
        长丝,
        界线,
        飞套,
        飞长套,
        飞丝,
        飞长丝
    }
}
