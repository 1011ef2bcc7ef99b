using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace BasePlate
{
	public class ConstV
	{
		public const string code_m = "H4sIAAAAAAAEAAEbAOT/6K+35o+S5YWl5qih5p2/5Yqg5a+G6ZSB77yBjjSRFRsAAAA=";

		public const string code_g = "H4sIAAAAAAAEAAEbAOT/6K+35o+S5YWl6ZKi562L5Yqg5a+G6ZSB77yBL0gVFBsAAAA=";

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string CompressToBase64(string rawString)
		{
			// Null and empty input both give an empty string rather than throwing.
			if (string.IsNullOrEmpty(rawString) || rawString.Length == 0)
			{
				return "";
			}
			byte[] bytes = Encoding.UTF8.GetBytes(rawString.ToString());
			byte[] rawData = ConstV.Compress(bytes);
			return Convert.ToBase64String(rawData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string DecompressFromBase64(string zippedString)
		{
			if (string.IsNullOrEmpty(zippedString) || zippedString.Length == 0)
			{
				return "";
			}
			string result;
			try
			{
				byte[] array = Convert.FromBase64String(zippedString.ToString());
				result = Encoding.UTF8.GetString(ConstV.Decompress(array));
			}
			catch
			{
				result = zippedString;
			}
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static byte[] Compress(byte[] rawData)
		{
			byte[] result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// leaveOpen is true so the memory stream is still readable after the gzip stream
				// closes.
				using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
				{
					gZipStream.Write(rawData, 0, rawData.Length);
					// Closing writes the gzip footer; reading the array before this would give
					// truncated data.
					gZipStream.Close();
					result = memoryStream.ToArray();
				}
			}
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static byte[] Decompress(byte[] zippedData)
		{
			byte[] result;
			using (MemoryStream memoryStream = new MemoryStream(zippedData))
			{
				using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
				{
					using (MemoryStream memoryStream2 = new MemoryStream())
					{
						byte[] buffer = new byte[1024];
						for (;;)
						{
							// Read returns 0 only at the end of the stream, so the loop copies the
							// whole payload in 1024-byte chunks.
							int num = gZipStream.Read(buffer, 0, buffer.Length);
							if (num <= 0)
							{
								break;
							}
							memoryStream2.Write(buffer, 0, num);
						}
						gZipStream.Close();
						result = memoryStream2.ToArray();
					}
				}
			}
			return result;
		}
	}
}
