/*
 * Lets the user pick polylines that pass a selection filter, recolors and encodes those whose
 * application xdata has a second value of 14, and hands the result to another window. The argument
 * list gives a window handle, a message number and a color index, in that order. Matching
 * polylines become PolylineWidthEncoder records sorted by Header. These are written into one
 * binary payload, copied into a named memory-mapped file, and announced with a message that
 * carries the payload length.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;
using System.Text;
using PolylineWidthData;
namespace Plus
{
	public static class GarvoriaLisp
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void E_GetGarvoriaData(ResultBuffer rb)
		{
			// The color index at [2] is read only once a polyline matches, and the handle and
			// message at [0] and [1] only once the list is non-empty.
			TypedValue[] array = rb.AsArray();
			TypedValue[] filterlist = new TypedValue[2]
			{
				new TypedValue(0, Resources.StringTable.hsQUYfKccX(7214)),
				new TypedValue(1001, Resources.StringTable.hsQUYfKccX(7238))
			};
			PromptSelectionResult selection = Desk.Editor.GetSelection(new SelectionFilter(filterlist));
			if (selection.Status != PromptStatus.OK)
			{
				return;
			}
			List<PolylineWidthEncoder> list = new List<PolylineWidthEncoder>();
			using (Transaction transaction = Desk.Transaction())
			{
				foreach (SelectedObject selectedObject in selection.Value)
				{
					// The cast relies on the filter admitting only polylines, and ForWrite is
					// needed because the color is changed below.
					Polyline polyline = (Polyline)transaction.GetObject(selectedObject.ObjectId, OpenMode.ForWrite);
					ResultBuffer xDataForApplication = polyline.GetXDataForApplication(Resources.StringTable.hsQUYfKccX(7254));
					if (xDataForApplication == null)
					{
						continue;
					}
					TypedValue[] array2 = xDataForApplication.AsArray();
					if (array2.Length >= 4 && array2[1].Value is short)
					{
						short num = (short)array2[1].Value;
						if (num == 14)
						{
							list.Add(new PolylineWidthEncoder(polyline, array2));
							polyline.ColorIndex = Convert.ToInt32(array[2].Value);
						}
					}
				}
				// Committing keeps the color changes, while the encoders have already copied what
				// they need from the xdata.
				transaction.Commit();
			}
			if (list.Count == 0)
			{
				return;
			}
			// Sorting by Header orders records by the category in the high byte, then by the
			// number after 'L'.
			list.Sort(delegate(PolylineWidthEncoder a, PolylineWidthEncoder b)
			{
				return a.Header.CompareTo(b.Header);
			});
			IntPtr intPtr = new IntPtr(Convert.ToInt32(array[0].Value));
			int message = Convert.ToInt32(array[1].Value);
			MemoryStream memoryStream = new MemoryStream();
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream, Encoding.UTF8);
			// Payload layout: a 0xFF marker byte, an int32 record count, then each record in
			// sorted order.
			binaryWriter.Write(byte.MaxValue);
			binaryWriter.Write(list.Count);
			int i = 0;
			for (int count = list.Count; i < count; i++)
			{
				list[i].Write(binaryWriter);
			}
			using (MemoryMappedFile memoryMappedFile = MemoryMappedFile.CreateOrOpen(Resources.StringTable.hsQUYfKccX(7270), memoryStream.Length, MemoryMappedFileAccess.ReadWrite))
			{
				using (MemoryMappedViewAccessor memoryMappedViewAccessor = memoryMappedFile.CreateViewAccessor(0L, memoryStream.Length))
				{
					// GetBuffer can be longer than the stream, so only Length bytes are copied.
					memoryMappedViewAccessor.WriteArray(0L, memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
				}
				// Sent inside the using block so the named mapping is still open when the message
				// goes out, with the byte count as the first message parameter.
				UserPrompts.SendMessage(intPtr, message, new IntPtr(memoryStream.Length), IntPtr.Zero);
			}
			binaryWriter.Dispose();
			memoryStream.Dispose();
		}
	}
}
