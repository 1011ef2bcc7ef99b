/*
 * Extension methods on Editor that run AutoCAD commands, either queued as text through the COM
 * document or synchronously through the native acedCmd export.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace CADDraw.Tool
{
	public static class CommandTools
	{
		[DllImport("acad.exe", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "acedCmd")]
		private static extern int acedCmd(IntPtr resultBuffer);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SendCommand(this Editor ed, params string[] args)
		{
			Document document = Application.DocumentManager.MdiActiveDocument;
			Type documentType = DocumentExtension.GetAcadDocument(document).GetType();
			try
			{
				// SendStringToExecute is invoked by reflection on the COM document, with args
				// passed as its parameters. Any exception is caught and discarded, so a failed
				// send is silent.
				documentType.InvokeMember("SendStringToExecute", BindingFlags.InvokeMethod, null, DocumentExtension.GetAcadDocument(document), args);
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int AcedCmd(this Editor ed, ResultBuffer args)
		{
			// acedCmd is called only outside application context, that is, from a document or
			// command context. Otherwise nothing runs and 0 is returned.
			if (!Application.DocumentManager.IsApplicationContext)
			{
				return CommandTools.acedCmd(args.UnmanagedObject);
			}
			return 0;
		}
	}
}
