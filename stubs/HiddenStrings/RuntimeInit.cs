// Stand-in for the obfuscator's runtime-initialisation / anti-tamper calls that the obfuscated code makes
// at the top of constructors. The real ones set up the protection runtime; without it there is nothing
// to set up, so these do nothing.

namespace uUaNwuWZY1owP5yHHgl
{
    public static class AVqBJqWdwvkKdKly2qf
    {
        public static void T4i3pNjzd37CC() { }
    }
}

namespace LZdSPFhYISbVawCoQw
{
    public static class x2hTUDyALLNkCW3PoI
    {
        public static void J3t2Eniz0nCPw() { }
    }
}

namespace Bootstrap
{
    public static class Startup
    {
        public static void Initialize() { }
    }
}

namespace Startup
{
    public static class Bootstrapper
    {
        public static void Initialize() { }

        public static void EnsureInitialized() { }
    }
}

namespace CADDraw.Forms
{
    public static class RuntimeInitializer
    {
        public static void Initialize() { }
    }
}
