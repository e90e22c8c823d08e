/*
 * Holds two static-heavy helpers for Windows Forms. DataBindingUtility binds controls to typed
 * rows whose columns can be null by calling Is<member>Null and Set<member>Null through reflection.
 * It also walks control trees to share, clear or refresh binding state, and builds DataColumn
 * expressions that turn enum values into their names. RegistryPreferences stores string
 * preferences under a fixed base path in the current user's registry hive, falling back to
 * application settings when a value is missing. Its instance members map IPreferences calls onto
 * the static Read, Write and Delete and raise events after a change.
 */
using System.Drawing;
using System.Windows.Forms;
namespace GALDALOR.BRIX.Win
{
	using System;
	using System.Collections.Generic;
	using GALDALOR.BRIX.Basis;
	using Microsoft.Win32;

	public static class DataBindingUtility
	{
		/// <summary>
		/// Returns false only when a non-null value cannot be stored into a column that is
		/// currently null; every other path returns true. For dataMember "Price" it looks for
		/// IsPriceNull and SetPriceNull on the data source.
		/// </summary>
		public static bool UpdateNullableDataBinding(Control ctrl, bool bindingValueIsNull, object currentValue, string propertyName, object dataSource, string dataMember)
		{
			// && binds tighter than ||, so this exits when there is no source, or when the control
			// is already bound and the value is not null, leaving that binding in place.
			if (dataSource == null || ctrl.DataBindings.Count > 0 && !bindingValueIsNull) return true;

			string isNullMethodName = "Is" + dataMember + "Null";
			string setNullMethodName = "Set" + dataMember + "Null";

			System.Reflection.MethodInfo isNullMethodInfo = dataSource.GetType().GetMethod(isNullMethodName);
			System.Reflection.MethodInfo setNullMethodInfo = dataSource.GetType().GetMethod(setNullMethodName);

			bool isNull = false;
			// With no Is<member>Null method the column is treated as not null.
			if (isNullMethodInfo != null)
				isNull = (bool) isNullMethodInfo.Invoke(dataSource, null);

			// A value that has become null removes the binding and then marks the column null, so
			// the control no longer pushes a value into it.
			if (ctrl.DataBindings.Count > 0 && bindingValueIsNull)
			{
				ctrl.DataBindings.Clear();
				if (!isNull && setNullMethodInfo != null)
					setNullMethodInfo.Invoke(dataSource, null);
				return true;
			}

			if (isNull)
			{
				// Both the column and the value are null, so the control stays unbound.
				if (bindingValueIsNull) return true;

				try
				{
					// The column is null but the control has a value: that value is converted to
					// the property's type and written first, so the new binding reads a non-null
					// value. A missing property or a failed conversion ends up in the catch and
					// returns false.
					System.Reflection.PropertyInfo pi = dataSource.GetType().GetProperty(dataMember);
					currentValue = Convert.ChangeType(currentValue, pi.PropertyType);
					pi.SetValue(dataSource, currentValue, null);
				}
				catch
				{
					return false;
				}
			}
			// Only reached while the control has no bindings, since both bound cases returned
			// above.
			ctrl.DataBindings.Add(propertyName, dataSource, dataMember);
			return true;
		}

		/// <summary>
		/// Returns the text before the first dot, so "Orders.Lines" gives "Orders". With no dot, or
		/// a dot at index 0, the whole string comes back.
		/// </summary>
		public static string TableName(string dataMember)
		{
			int index = dataMember.IndexOf('.');
			if (index > 0)
				return dataMember.Substring(0, index);
			return dataMember;
		}

		/// <summary>
		/// An IListSource is unwrapped with GetList first. An ITypedList list reports its own list
		/// name; any other array or IList gives its runtime type name, e.g. "String[]". Null or
		/// non-list input gives "".
		/// </summary>
		public static string GetMappingName(object src)
		{
			System.Collections.IList list = null;
			Type type = null;
			if (src is Array)
			{
				type = src.GetType();
				list = src as System.Collections.IList;
			}
			else
			{
				if (src is System.ComponentModel.IListSource)
					src = (src as System.ComponentModel.IListSource).GetList();

				if (src is System.Collections.IList)
				{
					type = src.GetType();
					list = src as System.Collections.IList;
				}
				else
				{
					return "";
				}
			}
			if (list is System.ComponentModel.ITypedList)
				return (list as System.ComponentModel.ITypedList).GetListName(null);
			return type.Name;
		}

		public static void DumpBindingContext(Control ctrl)
		{
			foreach (Control c in ctrl.Controls)
				DumpBindingContext(c, ctrl.Name);
		}

		private static void DumpBindingContext(Control ctrl, string name)
		{
			foreach (Control c in ctrl.Controls)
				DumpBindingContext(c, name + "." + ctrl.Name);
		}

		/// <summary>
		/// Each descendant is given the very same BindingContext object as the root, so bindings
		/// across the tree share currency managers and stay on the same position. The assignment
		/// comes before the recursion, so grandchildren copy the root's context too.
		/// </summary>
		public static void SetBindingContextRecursively(Control control)
		{
			foreach (Control c in control.Controls)
			{
				c.BindingContext = control.BindingContext;
				SetBindingContextRecursively(c);
			}
		}

		/// <summary>
		/// DataGrid and DataGridView bind through DataSource rather than DataBindings, so they are
		/// reset separately. Their exceptions are swallowed so the walk still reaches every child.
		/// </summary>
		public static void ClearDataBindingsRecursively(Control control)
		{
			control.DataBindings.Clear();
			if (control is DataGrid)
			{
				try
				{
					DataGrid dg = control as DataGrid;
					dg.DataSource = null;
					dg.DataMember = "";
				}
				catch { }
			}
			else if (control is DataGridView)
			{
				try
				{
					DataGridView dgv = control as DataGridView;
					dgv.DataSource = null;
					dgv.DataMember = "";
				}
				catch { }
			}

			foreach (Control c in control.Controls)
				ClearDataBindingsRecursively(c);
		}

		/// <summary>
		/// The indexer returns a BindingManagerBase, so the "as" test skips sources that are not
		/// managed by a CurrencyManager. Refresh makes the grid reread its list.
		/// </summary>
		public static void RefreshBindingContextRecursively(Control ctrl)
		{
			if (ctrl is DataGrid)
			{
				DataGrid dg = ctrl as DataGrid;
				if (dg.DataSource != null)
				{
					CurrencyManager curMan = dg.BindingContext[dg.DataSource, dg.DataMember] as CurrencyManager;
					if (curMan != null) curMan.Refresh();
				}
			}
			else if (ctrl is DataGridView)
			{
				DataGridView dg = ctrl as DataGridView;
				if (dg.DataSource != null)
				{
					CurrencyManager curMan = dg.BindingContext[dg.DataSource, dg.DataMember] as CurrencyManager;
					if (curMan != null) curMan.Refresh();
				}
			}
			foreach (Control c in ctrl.Controls)
				RefreshBindingContextRecursively(c);
		}

		/// <summary>
		/// Adds, or rewrites the expression of, a computed string column named valueName +
		/// "Description" that shows the enum member name, and returns that column name.
		/// </summary>
		public static string CreateColumnExpressionForEnum(System.Data.DataTable table, string valueName, Type enumType)
		{
			string columnName = valueName + "Description";
			string exp = CreateExpressionForEnum(valueName, enumType);

			if (!table.Columns.Contains(columnName))
			{
				table.Columns.Add(columnName, typeof(string), exp);
			}
			else
				table.Columns[columnName].Expression = exp;

			return columnName;
		}
		public static string CreateExpressionForEnum(string valueName, Type enumType)
		{
			return CreateExpressionForEnum(valueName, enumType, 0);
		}

		/// <summary>
		/// Builds nested IIFs from member n onward. For ToolStateEnum on column "State" it yields
		/// IIF(State=0,'Disabled',IIF(State=1,'ReadOnly',IIF(State=2,'ReadWrite',''))), so
		/// unmatched values show ''. The enum needs at least one member, and the (int) unboxing
		/// needs an int-based enum.
		/// </summary>
		private static string CreateExpressionForEnum(string valueName, Type enumType, int n)
		{
			string[] names = Enum.GetNames(enumType);
			Array values = Enum.GetValues(enumType);

			int value = (int)values.GetValue(n);
			string name = names[n];
			int len = values.Length;

			string exp;
			if (n + 1 < len)
				exp = CreateExpressionForEnum(valueName, enumType, n + 1);
			else
				exp = "''";

			string y = "IIF(" + valueName + "=" + value.ToString() + ",'" + name + "'," + exp + ")";
			return y;
		}
	}

	/// <summary>
	/// Maps IPreferences onto the static helpers, using PreferencesName as the sub location,
	/// ownerId as the key and the preference key as the value name. Only one value is kept per key,
	/// so historyLength does not take part and the history holds a single entry.
	/// </summary>
	public class RegistryPreferences : IPreferences
	{
		public const string PreferencesLocation = @"Software\MELVENIX\Applications\BRIX\Preferences";
		private  string _preferencesName;

		public RegistryPreferences(string preferencesName)
		{
			_preferencesName = preferencesName;
		}

		public string PreferencesName
		{
			get { return _preferencesName; }
		}

		public event PreferenceEventHandler PreferenceChanged;

		public event PreferenceEventHandler PreferenceDeleted;

		/// <summary>
		/// An empty stored value counts as absent, and a value found only in application settings
		/// counts as present.
		/// </summary>
		public bool ContainsPreference(string ownerId, string key)
		{
			return RegistryPreferences.Read(PreferencesName, ownerId, key) != string.Empty;
		}

		/// <summary>
		/// Always returns a property; a value found nowhere becomes "".
		/// </summary>
		public ContextProperty GetPreference(string ownerId, string key)
		{
			string temp = RegistryPreferences.Read(PreferencesName, ownerId, key);
			return new ContextProperty(key, temp);
		}

		/// <summary>
		/// Write reports whether the value changed, so storing the same value again returns false
		/// and raises no event, even though the write happened.
		/// </summary>
		public bool AddPreference(string ownerId, ContextProperty contextProperty, int historyLength)
		{
			bool ok = RegistryPreferences.Write(PreferencesName, ownerId, contextProperty.Key, contextProperty.ValueAsString);
			if (ok)
				OnPreferenceChanged(ownerId, contextProperty.Key);
			return ok;
		}

		/// <summary>
		/// The event fires only when a value existed and was removed.
		/// </summary>
		public bool DeletePreference(string ownerId, string key)
		{
			bool ok = RegistryPreferences.Delete(PreferencesName, ownerId, key);
			if (ok)
			{
				OnPreferenceDeleted(ownerId, key);
			}
			return ok;
		}

		public bool SetPreferenceValue(string ownerId, ContextProperty contextProperty, int historyLength)
		{
			bool ok = RegistryPreferences.Write(PreferencesName, ownerId, contextProperty.Key, contextProperty.ValueAsString);
			if (ok)
				OnPreferenceChanged(ownerId, contextProperty.Key);
			return ok;
		}

		public ContextProperty[] GetPreferenceHistory(string ownerId, string key)
		{
			string temp = RegistryPreferences.Read(PreferencesName, ownerId, key);
			return new ContextProperty[] { new ContextProperty(key, temp) };
		}

		public ContextPropertyCollection GetPreferences(string ownerId)
		{
			return null;
		}

		protected void OnPreferenceChanged(string ownerId, string key)
		{
			if (PreferenceChanged != null)
				PreferenceChanged(this, new PreferenceEventArgs(ownerId, key));
		}

		protected void OnPreferenceDeleted(string ownerId, string key)
		{
			if (PreferenceDeleted != null)
				PreferenceDeleted(this, new PreferenceEventArgs(ownerId, key));
		}



		/// <summary>
		/// Subscript "Main" with key "Form1" gives base\Main\Form1; an empty subLocation gives
		/// base\Form1. subLocation must not be null.
		/// </summary>
		private static string CreateLocation(string subLocation, string key)
		{
			string path = PreferencesLocation;
			if (subLocation.Length > 0)
				path = path + @"\" + subLocation;
			return path + @"\" + key;
		}

		public static bool Write(string key, string attribute, string val)
		{
			return Write("", key, attribute, val);
		}

		/// <summary>
		/// Opens the key for writing and creates it if missing. The value is always set, but the
		/// result is true only when it was absent or different. Registry errors are rethrown
		/// wrapped.
		/// </summary>
		public static bool Write(string subLocation, string key, string attribute, string val)
		{
			bool changed = false;
			RegistryKey verKey = null;
			string path = CreateLocation(subLocation, key);
			try
			{
				verKey = Registry.CurrentUser.OpenSubKey(path, true);
				if (verKey == null)
					verKey = Registry.CurrentUser.CreateSubKey(path);
				object y = verKey.GetValue(attribute);
				if (y == null || y.ToString() != val)
					changed = true;
				verKey.SetValue(attribute, val);
			}
			catch (Exception e)
			{
				throw new Exception("Could not access the registry", e);
			}
			return changed;
		}

		public static string Read(string key, string attribute)
		{
			return Read("", key, attribute);
		}

		/// <summary>
		/// Reads the registry first. If the key or value is missing, it falls back to the
		/// application setting named key + attribute, e.g. "Form1" and "Left" give "Form1Left",
		/// with "" as the default.
		/// </summary>
		public static string Read(string subLocation, string key, string attribute)
		{
			bool readFromAppSettings = false;
			RegistryKey verKey = null;
			string yOut = "";
			string path = CreateLocation(subLocation, key);
			try
			{
				verKey = Registry.CurrentUser.OpenSubKey(path, false);
				if (verKey != null)
				{
					object y = verKey.GetValue(attribute);
					if (y != null)
					{
						yOut = y.ToString();
						readFromAppSettings = true;
					}
				}
			}
			catch (Exception e)
			{
				throw new Exception("Could not access the registry", e);
			}

			if (!readFromAppSettings)
			{
				yOut = BxContext.GetStringValueFromAppSettings(key + attribute, "");
			}

			return yOut;
		}

		public static bool Delete(string key, string attribute)
		{
			return Delete("", key, attribute);
		}

		/// <summary>
		/// Returns true only when the value existed and was deleted; a missing key or value gives
		/// false.
		/// </summary>
		public static bool Delete(string subLocation, string key, string attribute)
		{
			bool ok = false;
			RegistryKey verKey = null;
			string path = CreateLocation(subLocation, key);
			try
			{
				verKey = Registry.CurrentUser.OpenSubKey(path, true);
				if (verKey != null)
				{
					object y = verKey.GetValue(attribute);
					if (y != null)
					{
						verKey.DeleteValue(attribute, false);
						ok = true;
					}
				}
			}
			catch (Exception e)
			{
				throw new Exception("Could not access the registry", e);
			}
			return ok;
		}


		/// <summary>
		/// Stored directly under the base path in the window's key, with Maximized as "True" or
		/// "False". The Write results are not checked.
		/// </summary>
		public static void SetWindowPositionPreferences(string windowId, int left, int top, int width, int height, FormWindowState state)
		{
			if (state == FormWindowState.Maximized)
				RegistryPreferences.Write(windowId, "Maximized", (true).ToString());
			else
				RegistryPreferences.Write(windowId, "Maximized", (false).ToString());
			RegistryPreferences.Write(windowId, "Left", left.ToString());
			RegistryPreferences.Write(windowId, "Top", top.ToString());
			RegistryPreferences.Write(windowId, "Width", width.ToString());
			RegistryPreferences.Write(windowId, "Height", height.ToString());
		}

		/// <summary>
		/// rect is passed by ref, so any value rejected below leaves the caller's default. On first
		/// use the empty Maximized string makes Convert.ToBoolean throw, which returns false with
		/// Normal state. If Maximized parses but a size does not, state may already be Maximized
		/// when false is returned.
		/// </summary>
		public static bool GetWindowPositionPreferences(string windowId, ref Rectangle rect, out FormWindowState state, int minWidth, int minHeight)
		{
			string left = RegistryPreferences.Read(windowId, "Left");
			string top = RegistryPreferences.Read(windowId, "Top");
			string width = RegistryPreferences.Read(windowId, "Width");
			string height = RegistryPreferences.Read(windowId, "Height");
			string maximized = RegistryPreferences.Read(windowId, "Maximized");

			state = FormWindowState.Normal;

			try
			{
				bool max = Convert.ToBoolean(maximized);
				if (max)
					state = FormWindowState.Maximized;

				int l = int.Parse(left);
				int t = int.Parse(top);
				int w = int.Parse(width);
				int h = int.Parse(height);

				// Left and Top are kept only when strictly positive and inside the primary screen,
				// so 0 or negative stored positions leave the default.
				if (l > 0 && Screen.PrimaryScreen.Bounds.Width > l)
					rect.X = l;
				if (t > 0 && Screen.PrimaryScreen.Bounds.Height > t)
					rect.Y = t;
				// The size must strictly exceed the minimum: with minWidth 400, a stored width of
				// 400 keeps the default.
				if (w > minWidth)
					rect.Width = w;
				if (h > minHeight)
					rect.Height = h;
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
