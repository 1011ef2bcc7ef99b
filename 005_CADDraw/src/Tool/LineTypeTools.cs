/*
 * Transaction extensions that return the ObjectId of a named linetype in the working database.
 * AddLintType creates an empty record if the name is missing, while LoadLineType loads it from a
 * linetype file.
 */
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AutoCAD.DatabaseServices;
using Strings;

namespace CADDraw.Tool
{
	public static class LineTypeTools
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ObjectId AddLintType(this Transaction tr, string typeName)
		{
			ObjectId linetypeTableId = Tools.WorkingDatabase.LinetypeTableId;
			// The table is opened for read and upgraded only when a record has to be added, then
			// downgraded again, so the final lookup works whether or not the name existed.
			LinetypeTable linetypeTable = (LinetypeTable)linetypeTableId.GetObject(OpenMode.ForRead);
			if (!linetypeTable.Has(typeName))
			{
				linetypeTable.UpgradeOpen();
				LinetypeTableRecord linetypeTableRecord = new LinetypeTableRecord();
				linetypeTableRecord.Name = typeName;
				linetypeTable.Add(linetypeTableRecord);
				// The new record is registered with the caller's transaction, which must commit
				// for it to persist.
				tr.AddNewlyCreatedDBObject(linetypeTableRecord, true);
				linetypeTable.DowngradeOpen();
			}
			return linetypeTable[typeName];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ObjectId LoadLineType(this Transaction tr, string typeName)
		{
			ObjectId linetypeTableId = Tools.WorkingDatabase.LinetypeTableId;
			LinetypeTable linetypeTable = (LinetypeTable)linetypeTableId.GetObject(OpenMode.ForRead);
			if (!linetypeTable.Has(typeName))
			{
				// Loading a file changes the database, so the active document is locked for the
				// load and released right after.
				DocumentLock documentLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
				Tools.WorkingDatabase.LoadLineTypeFile(typeName, StringTable.KJ9Rf0Nm2D(7306));
				documentLock.Dispose();
			}
			// The lookup goes through the table opened before the load, by the same name.
			return linetypeTable[typeName];
		}
	}
}
