/*
 * Subclasses the AutoCAD main window so that a caller can drive the drawing by sending it message
 * 1029, while every other message passes through unchanged. The constructor installs WndProc and
 * saves the previous window procedure. WndProc then reads a command number from wParam and hands
 * lParam to a handler. lParam holds either a handle value or an integer that MappedFileStream.Open
 * uses, together with a name from the string table, to reach a shared memory block. Handlers that
 * answer through the block read their arguments from it, rewind to position 0 and overwrite the
 * same bytes with the reply; the int return carries a status, a count or a scalar.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Microsoft.VisualBasic.CompilerServices;

namespace Plus {
	public class GlobalHook : IDisposable {
		private delegate int WindowProc(IntPtr hWnd, uint uMsg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Window procedure that was in place before the constructor ran; WndProc forwards every
		/// message it does not handle to it through CallWindowProc.
		/// </summary>
		private IntPtr previousWindowProc;

		/// <summary>
		/// The delegate is kept in a field so it stays reachable for as long as this object lives,
		/// because native code holds only a pointer to it.
		/// </summary>
		private WindowProc windowProc;

		[DllImport("User32.dll", EntryPoint = "GetWindowLong")]
		private static extern IntPtr GetWindowLong(IntPtr p0, int p1);

		[DllImport("User32.dll", EntryPoint = "SetWindowLong")]
		private static extern int SetWindowLong(IntPtr p0, int p1, WindowProc p2);

		[DllImport("User32.dll", EntryPoint = "GetWindowLongPtr")]
		private static extern IntPtr GetWindowLongPtr(IntPtr p0, int p1);

		[DllImport("User32.dll", EntryPoint = "SetWindowLongPtr")]
		private static extern IntPtr SetWindowLongPtr(IntPtr p0, int p1, WindowProc p2);

		[DllImport("User32.dll", EntryPoint = "CallWindowProc")]
		private static extern int CallWindowProc(IntPtr p0, IntPtr p1, uint p2, IntPtr p3, IntPtr p4);

		[DllImport("User32.dll", EntryPoint = "SetForegroundWindow", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern long SetForegroundWindow(IntPtr p0);

		[DllImport("User32.dll", EntryPoint = "IsWindowEnabled")]
		private static extern bool IsWindowEnabled(IntPtr p0);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GlobalHook() {
			IntPtr lParam = GetMainWindowHandle();
			windowProc = new WindowProc(WndProc);
			// On a 64-bit process (pointer size 8), the Ptr entry points must be used, since the
			// window procedure is pointer-sized; a 32-bit process uses the plain ones.
			if (IntPtr.Size == 8) {
				// The old procedure is read before it is replaced so WndProc can chain to it.
				previousWindowProc = GetWindowLongPtr(lParam, -4);
				SetWindowLongPtr(lParam, -4, windowProc);
			}
			else {
				previousWindowProc = GetWindowLong(lParam, -4);
				SetWindowLong(lParam, -4, windowProc);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		private IntPtr GetMainWindowHandle() {
			IntPtr value = Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle;
			return value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam) {
			// Only message 1029 is answered here; its reply is the int this method returns.
			if (msg == 1029) {
				int num = wParam.ToInt32();
				// Commands that break (3 with an unmapped state, 4 and 6) and unknown numbers all
				// reach the final return of 0.
				switch (num) {
					// Command 1 replies 0 while the main window is disabled and a fixed nonzero
					// value while it is enabled.
					case 1:
						if (!IsWindowEnabled(GetMainWindowHandle())) {
							return 0;
						}
						return 1378088;
					case 2:
						if (Desk.Document == null) {
							return 0;
						}
						return 1;
					case 3:
						// Window states 0, 2 and 1 map to replies 4, 3 and 2.
						switch ((int)Application.NonInPlaceMainWindow.WindowState) {
							case 0:
								return 4;
							case 2:
								return 3;
							case 1:
								return 2;
						}
						break;
					case 4:
						break;
					case 5: {
							// The current layer is reported as its handle value cast to int.
							ObjectId clayer = Desk.Database.Clayer;
							return (int)clayer.Handle.Value;
						}
					case 6: {
							// For command 6, lParam is itself a handle value and not a block name;
							// the layer it names becomes current, and the reply is 0.
							int i = lParam.ToInt32();
							ObjectId objectId = Desk.Database.GetObjectId(false, new Autodesk.AutoCAD.DatabaseServices.Handle(i), 0);
							Desk.Database.Clayer = objectId;
							break;
						}
					case 7:
						return GetProperty(lParam);
					case 8:
						return SetProperty(lParam);
					case 9:
						return 0;
					case 10:
						return SetBoolProperty(lParam);
					case 11:
						return GetLayerColorIndex(lParam);
					case 12:
						return GetLayerTrueColor(lParam);
					case 13:
						return EraseLayer(lParam);
					// Command 14 prompts without a base point, and command 15 uses the point read
					// from the block as the base point.
					case 14:
						return GetPoint(14, lParam);
					case 15:
						return GetPoint(15, lParam);
					case 16:
						return GetSelection(lParam);
					case 17:
						return ReadObject(lParam, GetTypeName);
					case 18:
						return ReadObject(lParam, GetVertices);
					case 19:
						return ReadObject(lParam, GetBulge);
					case 20:
						return ReadObject(lParam, GetExtents);
					case 21:
						return ReadObject(lParam, GetDimensionPoints);
				}
				return 0;
			}
			return CallWindowProc(previousWindowProc, hWnd, msg, wParam, lParam);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int ReadObject(IntPtr a, Func<MappedFileStream, Transaction, DBObject, int> fun) {
			MappedFileStream mappedFileStream = MappedFileStream.Open(Resources.StringTable.hsQUYfKccX(9442), a.ToInt32());
			long value = mappedFileStream.ReadInt64();
			Autodesk.AutoCAD.DatabaseServices.Handle handle = new Autodesk.AutoCAD.DatabaseServices.Handle(value);
			ObjectId objectId = Desk.Database.GetObjectId(false, handle, 0);
			int result = 0;
			using (Transaction tr = Desk.Transaction()) {
				DBObject @object = tr.GetObject(objectId, OpenMode.ForRead);
				if (@object != null) {
					result = fun(mappedFileStream, tr, @object);
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetPoint(int a, IntPtr b) {
			// Request layout: a Point2d followed by the prompt text.
			MappedFileStream mappedFileStream = MappedFileStream.Open(Resources.StringTable.hsQUYfKccX(9460), b.ToInt32());
			Point2d value = mappedFileStream.ReadPoint2d();
			string message = mappedFileStream.ReadText();
			// Rewinding before the prompt lets the picked point overwrite the request. On cancel
			// or any non-OK status, nothing is written and the reply is 0.
			mappedFileStream.Position = 0;
			Point3d? basePoint = null;
			if (a == 15) {
				basePoint = Extend.ToPoint3d(value);
			}
			PromptPointResult point = Desk.GetPoint(message, basePoint);
			if (point.Status == PromptStatus.OK) {
				mappedFileStream.WritePoint2d(point.Value);
				return 1;
			}
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetSelection(IntPtr a) {
			PromptSelectionResult selection = null;
			// The first byte is the number of filter entries. Each entry is an Int32 type code
			// followed by a text value, and a count of 0 prompts without a filter.
			MappedFileStream mappedFileStream = MappedFileStream.Open(Resources.StringTable.hsQUYfKccX(9478), a.ToInt32());
			int num = mappedFileStream.ReadByte();
			if (num == 0) {
				selection = Desk.Editor.GetSelection();
			}
			else {
				Autodesk.AutoCAD.DatabaseServices.TypedValue[] array = new Autodesk.AutoCAD.DatabaseServices.TypedValue[num];
				for (int i = 0; i < num; i++) {
					array[i] = new Autodesk.AutoCAD.DatabaseServices.TypedValue(mappedFileStream.ReadInt32(), mappedFileStream.ReadText());
				}
				SelectionFilter filter = new SelectionFilter(array);
				selection = Desk.Editor.GetSelection(filter);
			}
			if (selection.Status != PromptStatus.OK) {
				return 0;
			}
			// The reply is one Int64 handle per selected object, written from position 0. For
			// example, 3 picked objects give 24 bytes and a return of 3.
			mappedFileStream.Position = 0;
			for (int j = 0; j < selection.Value.Count; j++) {
				MappedFileStream mappedFileStream2 = mappedFileStream;
				ObjectId objectId = selection.Value[j].ObjectId;
				Autodesk.AutoCAD.DatabaseServices.Handle handle = objectId.Handle;
				mappedFileStream2.WriteInt64(handle.Value);
			}
			return selection.Value.Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int WriteProperty(MappedFileStream a, DBObject b, string c, int e) {
			if (b == null) {
				return 0;
			}
			object value = GetMember(b, c);
			if (value == null) {
				return 0;
			}
			if (e == 3) {
				bool @boolean = Conversions.ToBoolean(value);
				a.WriteByte((byte)(@boolean ? 1u : 0u));
				// A false bool also returns 0, so only the written byte tells false apart from
				// failure.
				if (!@boolean) {
					return 0;
				}
				return 1;
			}
			if (e == 18) {
				a.WriteText(Conversions.ToString(value));
				return 1;
			}
			if (e == 9) {
				int integer = Conversions.ToInteger(value);
				a.WriteInt32(integer);
				// For an integer property, the value itself is returned, so a value of 0 gives the
				// same reply as a failed read.
				return integer;
			}
			if (e == 14) {
				double num = Conversions.ToDouble(value);
				a.WriteDouble(num);
				return 1;
			}
			if (e == 141) {
				Point3d m = (Point3d)value;
				a.WritePoint2d(m);
				return 1;
			}
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetProperty(IntPtr a) {
			// Request layout: an Int64 handle, the property name as text, then the Int32 type code
			// used by WriteProperty.
			MappedFileStream mappedFileStream = MappedFileStream.Open(Resources.StringTable.hsQUYfKccX(9496), a.ToInt32());
			long value = mappedFileStream.ReadInt64();
			string text = mappedFileStream.ReadText();
			int e = mappedFileStream.ReadInt32();
			mappedFileStream.Position = 0;
			Autodesk.AutoCAD.DatabaseServices.Handle handle = new Autodesk.AutoCAD.DatabaseServices.Handle(value);
			ObjectId objectId = Desk.Database.GetObjectId(false, handle, 0);
			int result = default(int);
			using (Transaction tr = Desk.Transaction()) {
				DBObject @object = tr.GetObject(objectId, OpenMode.ForRead);
				result = WriteProperty(mappedFileStream, @object, text, e);
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int SetProperty(IntPtr a) {
			// Request layout: an Int64 handle, the property name, then the new value as text. The
			// text is passed as-is to the late-bound setter, which must convert it to the
			// property's type.
			MappedFileStream mappedFileStream = MappedFileStream.Open(Resources.StringTable.hsQUYfKccX(9514), a.ToInt32());
			long value = mappedFileStream.ReadInt64();
			string c = mappedFileStream.ReadText();
			string text = mappedFileStream.ReadText();
			Autodesk.AutoCAD.DatabaseServices.Handle handle = new Autodesk.AutoCAD.DatabaseServices.Handle(value);
			ObjectId objectId = Desk.Database.GetObjectId(false, handle, 0);
			using (Transaction transaction = Desk.Transaction()) {
				DBObject @object = transaction.GetObject(objectId, OpenMode.ForWrite);
				SetMember(@object, c, text);
				// The transaction commits and the reply is 1 even when SetMember fails, because
				// SetMember swallows every exception.
				transaction.Commit();
			}
			return 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int SetBoolProperty(IntPtr a) {
			MappedFileStream mappedFileStream = MappedFileStream.Open(Resources.StringTable.hsQUYfKccX(9532), a.ToInt32());
			long value = mappedFileStream.ReadInt64();
			string c = mappedFileStream.ReadText();
			// Only a byte equal to 1 sets true; any other byte sets false.
			int num = mappedFileStream.ReadByte();
			bool flag = num == 1;
			Autodesk.AutoCAD.DatabaseServices.Handle handle = new Autodesk.AutoCAD.DatabaseServices.Handle(value);
			ObjectId objectId = Desk.Database.GetObjectId(false, handle, 0);
			using (Transaction transaction = Desk.Transaction()) {
				DBObject @object = transaction.GetObject(objectId, OpenMode.ForWrite);
				SetMember(@object, c, flag);
				transaction.Commit();
			}
			return 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetLayerColorIndex(IntPtr a) {
			// lParam carries the handle value directly, and no shared block is used; any object
			// that is not a layer replies 0.
			Autodesk.AutoCAD.DatabaseServices.Handle handle = new Autodesk.AutoCAD.DatabaseServices.Handle(a.ToInt64());
			ObjectId objectId = Desk.Database.GetObjectId(false, handle, 0);
			int result = 0;
			using (Transaction transaction = Desk.Transaction()) {
				DBObject @object = transaction.GetObject(objectId, OpenMode.ForRead);
				if (@object is LayerTableRecord) {
					EntityColor entityColor = (@object as LayerTableRecord).EntityColor;
					result = entityColor.ColorIndex;
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetLayerTrueColor(IntPtr a) {
			Autodesk.AutoCAD.DatabaseServices.Handle handle = new Autodesk.AutoCAD.DatabaseServices.Handle(a.ToInt64());
			ObjectId objectId = Desk.Database.GetObjectId(false, handle, 0);
			int result = 0;
			using (Transaction transaction = Desk.Transaction()) {
				DBObject @object = transaction.GetObject(objectId, OpenMode.ForRead);
				if (@object is LayerTableRecord) {
					EntityColor entityColor = (@object as LayerTableRecord).EntityColor;
					// TrueColor is the packed colour value of the layer's EntityColor.
					result = entityColor.TrueColor;
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int EraseLayer(IntPtr a) {
			Autodesk.AutoCAD.DatabaseServices.Handle handle = new Autodesk.AutoCAD.DatabaseServices.Handle(a.ToInt64());
			ObjectId objectId = Desk.Database.GetObjectId(false, handle, 0);
			int result = 0;
			using (Transaction transaction = Desk.Transaction()) {
				DBObject @object = transaction.GetObject(objectId, OpenMode.ForWrite);
				if (@object is LayerTableRecord) {
					(@object as LayerTableRecord).Erase();
					result = 1;
				}
				// The commit runs even when the object is not a layer, and in that case the reply
				// is 0.
				transaction.Commit();
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private object GetMember(object a, string b) {
			object result;
			try {
				result = NewLateBinding.LateGet(a, null, b, new object[0], null, null, null);
			}
			catch {
				result = null;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetMember(object a, string b, object c) {
			try {
				NewLateBinding.LateSet(a, null, b, new object[1] {
					c
				}, null, null);
			}
			catch {
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int GetTypeName(MappedFileStream a, Transaction b, DBObject c) {
			a.Position = 0;
			string text = c.GetType().Name;
			if (text.StartsWith(Resources.StringTable.hsQUYfKccX(9550))) {
				text = Resources.StringTable.hsQUYfKccX(9558) + text.Substring(2);
			}
			if (!text.StartsWith(Resources.StringTable.hsQUYfKccX(9566))) {
				text = Resources.StringTable.hsQUYfKccX(9574) + text;
			}
			if (!text.StartsWith(Resources.StringTable.hsQUYfKccX(9582))) {
				text = Resources.StringTable.hsQUYfKccX(9590) + text;
			}
			a.WriteText(text);
			return 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int GetVertices(MappedFileStream a, Transaction b, DBObject c) {
			a.Position = 0;
			if (c is Autodesk.AutoCAD.DatabaseServices.Polyline) {
				Autodesk.AutoCAD.DatabaseServices.Polyline polyline = (Autodesk.AutoCAD.DatabaseServices.Polyline)(object)c;
				int i = 0;
				for (; i < polyline.NumberOfVertices; i++) {
					a.WritePoint2d(polyline.GetPoint2dAt(i));
				}
				return polyline.NumberOfVertices;
			}
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int GetBulge(MappedFileStream a, Transaction b, DBObject c) {
			// The vertex index follows the handle and must be read before the rewind, because the
			// reply overwrites it.
			int num = a.ReadInt32();
			a.Position = 0;
			if (c is Autodesk.AutoCAD.DatabaseServices.Polyline) {
				a.WriteDouble((c as Autodesk.AutoCAD.DatabaseServices.Polyline).GetBulgeAt(num));
				return 1;
			}
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int GetExtents(MappedFileStream a, Transaction b, DBObject c) {
			// Non-entities leave the block untouched. Entities without extents reply 0 and also
			// leave the block untouched.
			if (c is Autodesk.AutoCAD.DatabaseServices.Entity) {
				Autodesk.AutoCAD.DatabaseServices.Entity obj = c as Autodesk.AutoCAD.DatabaseServices.Entity;
				Extents3d geometricExtents;
				try {
					geometricExtents = obj.GeometricExtents;
				}
				catch (Autodesk.AutoCAD.Runtime.Exception) {
					return 0;
				}
				// The reply is the minimum point followed by the maximum point, with Z dropped.
				a.Position = 0;
				a.WritePoint2d(geometricExtents.MinPoint);
				a.WritePoint2d(geometricExtents.MaxPoint);
				return 1;
			}
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int GetDimensionPoints(MappedFileStream a, Transaction b, DBObject c) {
			// For aligned and rotated dimensions, the two extension-line points and the
			// dimension-line point are written in that order. Other objects write nothing, and the
			// reply is 0 in every case.
			a.Position = 0;
			if (c is AlignedDimension) {
				AlignedDimension val = c as AlignedDimension;
				a.WritePoint2d(val.XLine1Point);
				a.WritePoint2d(val.XLine2Point);
				a.WritePoint2d(val.DimLinePoint);
			}
			else if (c is RotatedDimension) {
				RotatedDimension val2 = c as RotatedDimension;
				a.WritePoint2d(val2.XLine1Point);
				a.WritePoint2d(val2.XLine2Point);
				a.WritePoint2d(val2.DimLinePoint);
			}
			return 0;
		}
	}
}
