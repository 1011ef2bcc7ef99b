/*
 * Helpers that return the ObjectId of a text style, creating the style when it is missing.
 * AddTextStyle works inside the caller's transaction on a given database. GetTextStyle opens and
 * disposes its own transaction on the working database for one fixed style.
 */
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace CADDraw.Tool
{
	public static class TextStyleTools
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ObjectId AddTextStyle(this Database db, string styleName, string fontFilename, string bigFontFilename)
		{
			ObjectId textStyleTableId = db.TextStyleTableId;
			// GetObject and AddNewlyCreatedDBObject both use the database's top transaction, so
			// the caller must have one open.
			TextStyleTable textStyleTable = (TextStyleTable)textStyleTableId.GetObject(OpenMode.ForRead);
			if (!textStyleTable.Has(styleName))
			{
				// The record's name and font files are set before it is added. An existing style
				// is returned unchanged, even if its fonts differ.
				TextStyleTableRecord textStyleTableRecord = new TextStyleTableRecord();
				textStyleTableRecord.Name = styleName;
				textStyleTableRecord.FileName = fontFilename;
				textStyleTableRecord.BigFontFileName = bigFontFilename;
				textStyleTable.UpgradeOpen();
				textStyleTable.Add(textStyleTableRecord);
				db.TransactionManager.AddNewlyCreatedDBObject(textStyleTableRecord, true);
				textStyleTable.DowngradeOpen();
			}
			return textStyleTable[styleName];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ObjectId GetTextStyle()
		{
			Transaction tr = Tools.WorkingTransaction();
			ObjectId result;
			try
			{
				ObjectId textStyleTableId = Tools.WorkingDatabase.TextStyleTableId;
				// The table is opened for write up front, even when the style already exists.
				TextStyleTable textStyleTable = textStyleTableId.GetObject(OpenMode.ForWrite) as TextStyleTable;
				if (!textStyleTable.Has("@TArchSlimText"))
				{
					TextStyleTableRecord textStyleTableRecord = new TextStyleTableRecord();
					textStyleTableRecord.Name = "@TArchSlimText";
					// Defaults for the created style are text height 200, the simplex.shx font
					// with hztxt.shx as big font, and a width factor of 0.7.
					textStyleTableRecord.TextSize = 200.0;
					textStyleTableRecord.FileName = "simplex.shx";
					textStyleTableRecord.BigFontFileName = "hztxt.shx";
					textStyleTableRecord.XScale = 0.7;
					result = textStyleTable.Add(textStyleTableRecord);
					Tools.WorkingDatabase.TransactionManager.AddNewlyCreatedDBObject(textStyleTableRecord, true);
					textStyleTable.DowngradeOpen();
					// The commit happens only in the creation branch. When the style already
					// exists, the transaction is disposed without a commit, which aborts it, and
					// nothing was changed.
					tr.Commit();
				}
				else
				{
					result = textStyleTable["@TArchSlimText"];
				}
			}
			finally
			{
				if (tr != null)
				{
					tr.Dispose();
				}
			}
			return result;
		}
	}
}
