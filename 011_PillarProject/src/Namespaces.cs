// The files import these namespaces but use no type from them, and no part defines them.
// A namespace exists only through a type in it, so each holds this internal marker.
namespace Enchor { internal static class NamespaceMark { } }
namespace etable { internal static class NamespaceMark { } }
namespace TDMan { internal static class NamespaceMark { } }
namespace XCLR { internal static class NamespaceMark { } }
namespace 图纸 { internal static class NamespaceMark { } }
namespace 构造柱 { internal static class NamespaceMark { } }
namespace 去除构件 { internal static class NamespaceMark { } }
namespace 断梁处理 { internal static class NamespaceMark { } }
namespace 断梁处理.中间件与内核 { internal static class NamespaceMark { } }
namespace PillarProject.Common { internal static class NamespaceMark { } }
namespace PillarProject.Decoration { internal static class NamespaceMark { } }
namespace PillarProject.FormExtension { internal static class NamespaceMark { } }
namespace PillarProject.RebarCustom { internal static class NamespaceMark { } }
namespace PillarProject.RebarCustom.RabarModelClasses { internal static class NamespaceMark { } }
namespace PillarProject.Steel { internal static class NamespaceMark { } }
namespace PillarProject.SteelCopy { internal static class NamespaceMark { } }
namespace PillarProject.StickPublicClass.H_59 { internal static class NamespaceMark { } }
namespace PillarProject.StickPublicClass.H_45d { internal static class NamespaceMark { } }
