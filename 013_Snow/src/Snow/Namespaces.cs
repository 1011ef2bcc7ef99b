// The parts import these namespaces in several files each but use no type from them. A namespace
// exists for other assemblies only through a type in it, so each holds this internal marker.
namespace Snowe { internal static class NamespaceMark { } }
namespace Snowe.JpbClass { internal static class NamespaceMark { } }
namespace SnowOp { internal static class NamespaceMark { } }
namespace Snow.Forms { internal static class NamespaceMark { } }
namespace Grand.Ectric { internal static class NamespaceMark { } }
