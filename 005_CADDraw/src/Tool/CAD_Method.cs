/*
 * Exposes one native AutoCAD export that fills in the user's favorites directory path.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace CADDraw.Tool
{
	[SuppressUnmanagedCodeSecurity]
	public class CAD_Method
	{
		/// <summary>
		/// The entry point is the C++ mangled name, and the function writes wide characters into
		/// the caller's buffer, so the StringBuilder must have enough capacity before the call.
		/// </summary>
		[DllImport("acad.exe", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, EntryPoint = "?acedGetUserFavoritesDir@@YA_NPEA_W@Z")]
		private static extern bool acedGetUserFavoritesDir([MarshalAs(UnmanagedType.LPWStr)] StringBuilder myString);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetUserFavoritesDir(StringBuilder favoritesDir)
		{
			return CAD_Method.acedGetUserFavoritesDir(favoritesDir);
		}
	}
}
