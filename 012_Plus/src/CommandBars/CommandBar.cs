/*
 * Exposes a COM command bar object through late binding. Every property and method passes a member
 * name from the string table to the inherited GetValue, SetProperty or InvokeMethod, and the
 * results are converted with the Visual Basic Conversions helpers. Lookups that return controls
 * wrap the object in a CommandBarControl, or return null when the call returns null. Arguments are
 * packed into object arrays in parameter order, which is the order the COM member receives them.
 */
using System.Data;
using Microsoft.VisualBasic.CompilerServices;
using LateBinding;
namespace CommandBars
{
	internal class CommandBar : LateBoundWrapper
	{
		internal CommandBar(object comObject) : base(comObject)
		{
		}
		public int Count
		{
			get
			{
				// Getters pass null as the argument list, so each one is a plain property read.
				return Conversions.ToInteger(GetValue(Resources.StringTable.Get(9614), null));
			}
		}
		public int DockStatus
		{
			get
			{
				return Conversions.ToInteger(GetValue(Resources.StringTable.Get(9628), null));
			}
		}
		/// <summary>
		/// The getter and setter look up different table entries for the member name, so renaming
		/// the member means changing both.
		/// </summary>
		public int FloatingRows
		{
			get
			{
				return Conversions.ToInteger(GetValue(Resources.StringTable.Get(9652), null));
			}
			set
			{
				SetProperty(Resources.StringTable.Get(9680), value);
			}
		}
		public int Height
		{
			get
			{
				return Conversions.ToInteger(GetValue(Resources.StringTable.Get(9708), null));
			}
		}
		public int Width
		{
			get
			{
				return Conversions.ToInteger(GetValue(Resources.StringTable.Get(9724), null));
			}
		}
		public string HelpString
		{
			get
			{
				return Conversions.ToString(GetValue(Resources.StringTable.Get(9738), null));
			}
			set
			{
				SetProperty(Resources.StringTable.Get(9762), value);
			}
		}
		public string Name
		{
			get
			{
				return Conversions.ToString(GetValue(Resources.StringTable.Get(9786), null));
			}
			set
			{
				SetProperty(Resources.StringTable.Get(9798), value);
			}
		}
		public string TagString
		{
			get
			{
				return Conversions.ToString(GetValue(Resources.StringTable.Get(9810), null));
			}
		}
		public bool LargeButtons
		{
			get
			{
				return Conversions.ToBoolean(GetValue(Resources.StringTable.Get(9832), null));
			}
			set
			{
				SetProperty(Resources.StringTable.Get(9860), value);
			}
		}
		public bool Visible
		{
			get
			{
				return Conversions.ToBoolean(GetValue(Resources.StringTable.Get(9888), null));
			}
			set
			{
				SetProperty(Resources.StringTable.Get(9906), value);
			}
		}
		public int Left
		{
			get
			{
				return Conversions.ToInteger(GetValue(Resources.StringTable.Get(9924), null));
			}
			set
			{
				SetProperty(Resources.StringTable.Get(9936), value);
			}
		}
		public int Top
		{
			get
			{
				return Conversions.ToInteger(GetValue(Resources.StringTable.Get(9948), null));
			}
			set
			{
				SetProperty(Resources.StringTable.Get(9958), value);
			}
		}

		public void Execute()
		{
			InvokeMethod(Resources.StringTable.Get(9968), null);
		}

		public void ExecuteWithArg(int argument)
		{
			string methodName = Resources.StringTable.Get(9984);
			object[] arguments = new object[1] { argument };
			InvokeMethod(methodName, arguments);
		}

		public void InvokeWithCoordinates(int first, int second, int third)
		{
			string methodName = Resources.StringTable.Get(9996);
			object[] arguments = new object[3] { first, second, third };
			InvokeMethod(methodName, arguments);
		}

		/// <summary>
		/// The id goes through GetValue as an argument rather than through InvokeMethod; a null
		/// result becomes a null return instead of an empty wrapper.
		/// </summary>
		public Controls.CommandBarControl FindControl(int id)
		{
			string memberName = Resources.StringTable.Get(10008);
			object control;
			object[] arguments = new object[1] { id };
			control = GetValue(memberName, arguments);
			if (control != null)
			{
				return new Controls.CommandBarControl(control);
			}
			return null;
		}

		public Controls.CommandBarControl this[int index]
		{
			get
			{
				// The index is passed to the COM member unchanged, so the COM object's own
				// indexing rules apply.
				string memberName = Resources.StringTable.Get(10036);
				object control;
				object[] arguments = new object[1] { index };
				control = GetValue(memberName, arguments);
				if (control != null)
				{
					return new Controls.CommandBarControl(control);
				}
				return null;
			}
		}

		/// <summary>
		/// The five values are sent in exactly this order, with temporary defaulting to false; the
		/// new control comes back wrapped, or null if the call returns null.
		/// </summary>
		public Controls.CommandBarControl AddControl(int type, string id, string parameter, string before, bool temporary = false)
		{
			string memberName = Resources.StringTable.Get(10048);
			object control;
			object[] arguments = new object[5] { type, id, parameter, before, temporary };
			control = GetValue(memberName, arguments);
			if (control != null)
			{
				return new Controls.CommandBarControl(control);
			}
			return null;
		}
	}
}
