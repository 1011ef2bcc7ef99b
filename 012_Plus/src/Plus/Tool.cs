/*
 * Registers command classes with AutoCAD and defines the Addm command, which shows the runtime
 * type name of the application's MenuGroups object in a message box.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using System.Windows.Forms;
using CommandBars;
using System.Windows;
using Controls;

[assembly: CommandClass(typeof(Plus.Tool))]
[assembly: CommandClass(typeof(Plus.Utils1))]
namespace Plus
{
	public static class Tool
	{
		[CommandMethod("Addm")]
		public static void AddRibbon()
		{
			object test = Autodesk.AutoCAD.ApplicationServices.Application.MenuGroups;
			System.Windows.Forms.MessageBox.Show(test.GetType().ToString());
		}
	}
}
