using System;
using System.Linq;
using System.Windows.Input;
using Autodesk.Windows;

namespace CADDraw.Tool
{
    /// <summary>Builds the plug-in's ribbon tabs: one large button per panel, each starting a command.</summary>
    public static class RibbonTool
    {
        /// <summary>The tabs of AutoCAD's ribbon.</summary>
        public static RibbonTabCollection GetRibbon() => ComponentManager.Ribbon.Tabs;

        /// <summary>
        /// Adds a tab with the title at the end. A tab of the same title is taken away first, so that
        /// running AddRibbon again rebuilds the tab instead of adding a second one.
        /// </summary>
        public static RibbonTab AddTab(this RibbonTabCollection tabs, string title)
        {
            foreach (RibbonTab old in tabs.Where(t => t.Title == title).ToList()) tabs.Remove(old);
            RibbonTab tab = new RibbonTab { Title = title, Id = title };
            tabs.Add(tab);
            return tab;
        }

        /// <summary>Puts a panel at the index (at most the end) holding one large button that starts the command.</summary>
        public static void JhSysButtonLargeShowStyle(this RibbonTab tab, int index, string text, string command)
        {
            RibbonPanelSource source = new RibbonPanelSource { Title = text };
            source.Items.Add(new RibbonButton
            {
                Text = text,
                ShowText = true,
                Size = RibbonItemSize.Large,
                CommandParameter = command,
                CommandHandler = new RibbonCommandHandler()
            });
            tab.Panels.Insert(Math.Min(index, tab.Panels.Count), new RibbonPanel { Source = source });
        }

        /// <summary>Moves the tab to the position (an index past the end puts it last).</summary>
        public static void SetIndex(this RibbonTab tab, int index)
        {
            RibbonTabCollection tabs = GetRibbon();
            tabs.Remove(tab);
            tabs.Insert(Math.Min(Math.Max(index, 0), tabs.Count), tab);
        }

        /// <summary>Sends the button's command to the active drawing, as if typed.</summary>
        private sealed class RibbonCommandHandler : ICommand
        {
            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter)
            {
                if (parameter is RibbonButton button && Tools.WorkingDocument != null)
                    Tools.WorkingDocument.SendStringToExecute(button.CommandParameter + " ", true, false, true);
            }
        }
    }
}
