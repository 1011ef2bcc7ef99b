using System;
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;
using Activation;

namespace BasePlate
{
	public class Loads
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void FileRelation()
		{
			// The folder must exist before the icon file below is written into it.
			string text = Application.StartupPath + ProtectionHost.DecryptString(0);
			if (!Directory.Exists(text))
			{
				Directory.CreateDirectory(text);
			}
			System.Drawing.Icon eGC = Properties.Resources.EGC;
			string text2 = Application.StartupPath + ProtectionHost.DecryptString(14);
			// The icon is written only when the file is missing, so an existing file is never
			// replaced on later starts.
			if (!System.IO.File.Exists(text2))
			{
				using (FileStream fileStream = new FileStream(text2, FileMode.Create))
				{
					eGC.Save(fileStream);
				}
			}
			Environment.CurrentDirectory.ToString();
			{
				string baseKey = ProtectionHost.DecryptString(44);
				{
					string text3 = ProtectionHost.DecryptString(98);
					{
						string text4 = ProtectionHost.DecryptString(124);
						{
							string text5 = ProtectionHost.DecryptString(144);
							{
								string text6 = ProtectionHost.DecryptString(222);
								{
									string text8 = Application.ExecutablePath;
									{
										string str = Application.StartupPath + ProtectionHost.DecryptString(270);
										{
											string text9 = "\"" + text8 + "\"" + "\"" + ProtectionHost.DecryptString(304) + "\"";
											{
												// Each registry value is read first and written only
												// when it differs, so starts after the first
												// normally write nothing. GetValue gives null when
												// the key is absent, which never equals a string, so
												// a missing key is always created.
												string text10 = (string)Registry.GetValue(baseKey, "", "");
												if(text10 != ProtectionHost.DecryptString(312))
												{
													Registry.SetValue(baseKey, "", ProtectionHost.DecryptString(324));
												}
												text10 = (string)Registry.GetValue(baseKey + text3, "", "");
												if(text10 != ProtectionHost.DecryptString(336))
												{
													Registry.SetValue(baseKey + text3, "", ProtectionHost.DecryptString(348));
												}
												text10 = (string)Registry.GetValue(baseKey + text3, "", "");
												if(text10 != ProtectionHost.DecryptString(360))
												{
													Registry.SetValue(baseKey + text3, "", ProtectionHost.DecryptString(372));
												}
												text10 = (string)Registry.GetValue(baseKey + text3 + text4, "", "");
												// The open command holds the running executable's
												// path, so moving the program rewrites it on the
												// next start.
												if(text10 != text9)
												{
													Registry.SetValue(baseKey + text3 + text4, "", text9);
												}
												text10 = (string)Registry.GetValue(text5, "", "");
												// Points at the icon file written above under the
												// startup folder, so that file must exist for the
												// icon to show.
												if(text10 != str)
												{
													Registry.SetValue(text5, "", str);
												}
												text10 = (string)Registry.GetValue(text6, "", "");
												if(text10 != ProtectionHost.DecryptString(384))
												{
													Registry.SetValue(text6, "", ProtectionHost.DecryptString(402));
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Loads()
		{
		}
	}
}
