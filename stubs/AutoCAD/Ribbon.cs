// Stand-in for AutoCAD's ribbon classes (AdWindows.dll, Autodesk.Windows): the ribbon is kept as a model of tabs,
// panels and buttons; a button runs its command through its CommandHandler as in AutoCAD. Nothing is drawn.
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; } = new RibbonControl();
    }

    public class RibbonControl
    {
        public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();
    }

    public class RibbonTabCollection : Collection<RibbonTab> { }

    public class RibbonTab
    {
        public string Title { get; set; }
        public string Id { get; set; }
        public Collection<RibbonPanel> Panels { get; } = new Collection<RibbonPanel>();
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }

    public class RibbonPanelSource
    {
        public string Title { get; set; }
        public Collection<RibbonItem> Items { get; } = new Collection<RibbonItem>();
    }

    public enum RibbonItemSize { Standard, Large }

    public class RibbonItem
    {
        public string Text { get; set; }
        public bool ShowText { get; set; }
        public RibbonItemSize Size { get; set; }
    }

    public class RibbonButton : RibbonItem
    {
        public object CommandParameter { get; set; }
        public ICommand CommandHandler { get; set; }
    }
}
