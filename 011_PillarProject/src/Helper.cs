/*
 * Wraps modal dialogs so the owner window receives a registered message before (wParam 0) and
 * after (wParam 1) the dialog runs. It also writes files only when their content differs from what
 * is already on disk. The content is turned into an FStream and compared with the existing file. A
 * changed file is written to a ".Temp" sibling, its leading bytes are checked for being all zero,
 * and only then does it replace the original.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Grand;
using PillarOper;

namespace PillarProject
{
	internal static class Helper
	{
		internal static Int32 Show_Dialog_Message;

		internal static IntPtr SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, Int32 lParam)
		{
			return Grand.API.SendMessage(hWnd, msg, wParam, lParam);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Helper()
		{
			// The message id is registered once, in the static constructor, and reused by every
			// ShowDialog2 call.
			Show_Dialog_Message = Grand.API.RegisterWindowMessage("Show_Dialog_Message");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowDialog2(this System.Windows.Forms.Form form, System.Windows.Forms.IWin32Window owner)
		{
			SendMessage(owner.Handle, Show_Dialog_Message, 0, 0);
			DialogResult result = form.ShowDialog(owner);
			SendMessage(owner.Handle, Show_Dialog_Message, 1, 0);
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowDialog2(this CommonDialog form, IWin32Window owner)
		{
			SendMessage(owner.Handle, Show_Dialog_Message, 0, 0);
			DialogResult result = form.ShowDialog(owner);
			SendMessage(owner.Handle, Show_Dialog_Message, 1, 0);
			return result;
		}

		//여부에 따라 파일을 다시 저장할 필요가 있는가?
		//XmlWriteNode에 파일 동일 여부 체크 로직이 없으므로 여기서 체크해야 한다.
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SaveFile(XmlWriteNode f, string name)
		{
			// Only an existing file needs the byte comparison; a new file is written directly and
			// reported as saved.
			if (System.IO.File.Exists(name))
			{
				byte[] Bytes = f.GetBytes();
				FStream stream = new FStream(Bytes);
				return SaveFile(stream, name);
			}
			else
			{
				f.SaveFile(name);
				return true;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SaveFile(ShapeWare s, string name)
		{
			FStream stream = new FStream();
			s.Write(stream);
			return SaveFile(stream, name);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SaveFile(FStream f, string name)
		{
			if (System.IO.File.Exists(name))
			{
				bool equals = false;
				using (FileStream stream = new FileStream(name, FileMode.Open))
				{
					equals = f.EqualsFile(stream);
				}
				// Identical content counts as success, and the file on disk is left untouched.
				if (equals) return true;

				// Rewinds the stream after the comparison, before it is written out.
				f.Position = 0;
				string s = name + ".Temp";
				f.SaveFile(s);

				//저장하는 장치를 제거할 경우, 전역 디스크 풀상황이면 파일이 파인다.
				//즉, 파일을 쓰는 명령이 정상 동작했음에도 디스크 풀인 상태면 파일이 지워진다.
				//이런 상황을 방지하고자
				//파일을 파일내용이 최초 1000Byte가 0인지를 체크한다.
				if (EmptyFileCheck(s))
				{
					// The original file stays intact, and the ".Temp" file is left behind.
					return false;
				}

				// The target is deleted first because File.Move throws when the destination
				// already exists.
				File.Delete(name);
				File.Move(s, name);
				return true;
			}
			else
			{
				f.SaveFile(name);
				return true;
			}

		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		static bool EmptyFileCheck(string name)
		{
			using (FileStream s = new FileStream(name, FileMode.Open))
			{
				// A 300-byte file checks 300 bytes, and a 5000-byte file checks 1000. A
				// zero-length file skips the loop and returns true, so it counts as empty.
				int cnt = Math.Min((int)s.Length, 1000);
				var bb = new Byte[cnt];
				s.Read(bb, 0, cnt);
				for (long i = 0; i < cnt; i++)
				{
					if (bb[i] != 0)
						return false;
				}
			}
			return true;
		}
	}
}
