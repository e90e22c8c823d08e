/*
 * Presents one rudder material (grade, yield REH, factor K, description and enabled state) whose
 * values live on a parent object rather than in this class. Each string field holds a dotted
 * property path that is walked by reflection from _parent to read or write the value. The
 * constructor hooks the parent-side owner of each path to a private <Name>Changed handler, so
 * changes made on the parent come back here as PropertyChanged. When the chosen grade exists in
 * the workspace ship data, REH is fixed to that material's yield and K to the rule value derived
 * from it. Otherwise REH stays editable, and a change to REH recomputes K.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers
{
	public class RudderMaterial : WorkspaceObject
	{
		/// <summary>
		/// Root object from which every property path is resolved; all path-based members need it
		/// set.
		/// </summary>
		private object _parent;
		private string _isEnabled;
		private bool _fixMaterial = false;
		private string _materialName;
		/// <summary>
		/// These fields hold dotted property paths into _parent, not the values themselves.
		/// </summary>
		public string _rEH = null;
		public string _k = null;
		public string _materialDescription = null;
		public string _yield = null;

		/// <summary>Method to fetch ShipData from Workspace</summary>
		public ShipData.Plugin.Model.ShipData GetShipData()
		{
			// Returns the first ShipData child of the current workspace, or null when there is no
			// workspace or no such child.
			PluginWorkspace workspace = PluginWorkspace.CurrentInstance();
			if (workspace == null)
				return null;
			return workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
		}

		/// <summary>Initialize with isEnabled defined</summary>
		public RudderMaterial(object parent, string name, string rudderDataOption, string rudderDataYield, string rudderDataK, string rudderDataREH, List<KeyValuePair<int, string>> keyValuePair, string isEnabled) : this(parent, name, rudderDataOption, rudderDataYield, rudderDataK, rudderDataREH, keyValuePair)
		{
			// Runs after the chained constructor, which set this path to empty, so IsEnabled is
			// tied to the parent only here.
			_isEnabled = isEnabled;
			ForwardPropertyChangedRecursive(_isEnabled, "IsEnabled");
		}

		/// <summary>Initialize</summary>
		public RudderMaterial(object parent, string name, string rudderDataOption, string rudderDataYield, string rudderDataK, string rudderDataREH, List<KeyValuePair<int, string>> keyValuePair)
		{
			_parent = parent;
			_k = rudderDataK;
			_yield = rudderDataYield;
			_materialDescription = rudderDataOption;
			_rEH = rudderDataREH;
			_isEnabled = string.Empty;
			// Set before InitMaterial so that GetFixMaterial derives K with GetMaterialK rather
			// than GetMaterialKch3.
			IsRudderMaterialk = true;

			// Each call resolves the path and attaches the matching handler; for example, "K"
			// attaches KChanged. Paths whose final property is missing are skipped.
			ForwardPropertyChangedRecursive(_k, "K");
			ForwardPropertyChangedRecursive(_rEH, "REH");
			ForwardPropertyChangedRecursive(_yield, "MaterialGrade");
			ForwardPropertyChangedRecursive(_materialDescription, "MaterialDescription");

			MaterialName = string.IsNullOrEmpty(name) ? "" : name;
			// Only the first instance fills the static grade list; later calls ignore their pairs.
			AddGrades(keyValuePair);
			InitMaterial();
		}

		/// <summary>
		/// Init Material
		/// </summary>
		private void InitMaterial()
		{
			var shipData = GetShipData();
			// An empty grade defaults to the first material in the ship data, if there is one.
			if (string.IsNullOrEmpty(MaterialGrade) && shipData != null && shipData.Materials.MaterialList.Count > 0) { MaterialGrade = shipData.Materials.MaterialList.First().Name; }

			// Writes _fixMaterial directly, bypassing the FixMaterial setter, so the
			// RaisePropertyChanged calls below are what announce the change.
			if ((_fixMaterial = GetFixMaterial(MaterialGrade, out double REH, out double K)) == true)
			{
				SetPropertyValueRecursive(_rEH, REH, typeof(double));
				SetPropertyValueRecursive(_k, K, typeof(double));
				// The description text marks the grade as taken from the ship materials.
				SetPropertyValueRecursive(_materialDescription, "fix Material", typeof(string));
			}

			RaisePropertyChanged("REH");
			RaisePropertyChanged("K");
			RaisePropertyChanged("FixMaterial");
			RaisePropertyChanged("MaterialGrade");
			RaisePropertyChanged("MaterialDescription");
		}

		/// <summary>Data Member</summary>
		public RudderMaterial()
		{

		}

		public bool FixMaterial
		{
			get
			{
				return _fixMaterial;
			}
			set
			{
				if (value == _fixMaterial) return;
				SetValue(ref _fixMaterial, value, () => FixMaterial);
			}
		}

		public string MaterialName
		{
			get
			{
				return _materialName;
			}
			set
			{
				if (value == _materialName) return;
				SetValue(ref _materialName, value, () => MaterialName);
			}
		}

		/// <summary>IsEnabled</summary>
		public bool IsEnabled
		{
			get
			{
				// When the path does not end at an existing property, the material counts as
				// enabled.
				if (!PropertyAvailableRecursive(_isEnabled))
					return true;
				return (bool)GetPropertyValueRecursive(_isEnabled);
			}
			set
			{
				SetPropertyValueRecursive(_isEnabled, value, typeof(bool));
			}
		}

		/// <summary>Rudder Material IsEnabledChanged</summary>
		private void IsEnabledChanged(object sender, System.EventArgs e)
		{
			// One PropertyChanged subscription covers every property of the owner, so each handler
			// filters on the last segment of its own path.
			if (e is PropertyChangedEventArgsEx && (((PropertyChangedEventArgsEx)e).PropertyName == GetPropertyName(_isEnabled)))
			{
				RaisePropertyChanged("IsEnabled");
			}
		}


		[XmlIgnore]
		public bool IsRudderMaterialk { get; set; }

		/// <summary>Rudder Material REH Property</summary>
		public double REH
		{
			get
			{
				// Unboxes directly, so the parent property must hold a double.
				return (double)GetPropertyValueRecursive(_rEH);
			}
			set
			{
				SetPropertyValueRecursive(_rEH, value, typeof(double));
			}
		}

		/// <summary>Rudder Material REH Changed</summary>
		private void REHChanged(object sender, System.EventArgs e)
		{
			if (e is PropertyChangedEventArgsEx && (((PropertyChangedEventArgsEx)e).PropertyName == GetPropertyName(_rEH)))
			{
				if (!FixMaterial)
				{
					// Only a grade without a fixed material lets REH drive K. Writing K goes
					// through the parent, and if the parent notifies, KChanged raises it here.
					if (IsRudderMaterialk) { K = RudderRulesInterface.GetMaterialK(REH); } else { K = RudderRulesInterface.GetMaterialKch3(REH); }
				}
				RaisePropertyChanged("REH");
			}
		}

		/// <summary>Rudder Material K Property</summary>
		public double K
		{
			get
			{
				return (double)GetPropertyValueRecursive(_k);
			}
			set
			{
				SetPropertyValueRecursive(_k, value, typeof(double));
			}
		}

		/// <summary>K Changed</summary>
		private void KChanged(object sender, System.EventArgs e)
		{
			if (e is PropertyChangedEventArgsEx && (((PropertyChangedEventArgsEx)e).PropertyName == GetPropertyName(_k)))
			{
				RaisePropertyChanged("K");
			}
		}

		/// <summary>MaterialDescription</summary>
		public string MaterialDescription
		{
			get
			{
				return (string)GetPropertyValueRecursive(_materialDescription);
			}
			set
			{
				SetPropertyValueRecursive(_materialDescription, value, typeof(string));
			}
		}

		/// <summary>MaterialDescriptionChanged</summary>
		private void MaterialDescriptionChanged(object sender, System.EventArgs e)
		{
			if (e is PropertyChangedEventArgsEx && (((PropertyChangedEventArgsEx)e).PropertyName == GetPropertyName(_materialDescription)))
			{
				RaisePropertyChanged("MaterialDescription");
			}
		}


		/// <summary>MaterialGrade</summary>
		public string MaterialGrade
		{
			get
			{
				return (string)GetPropertyValueRecursive(_yield);
			}
			set
			{
				SetPropertyValueRecursive(_yield, value, typeof(string));
			}
		}

		/// <summary>Method to fetch material for selected Grade</summary>
		/// <param name="materialName">Name of the material grade to look up</param>
		/// <returns>True if the grade is found in the ship's material list</returns>
		private bool GetFixMaterial(string materialName, out double REH, out double K)
		{
			// Infinity is left in both outputs when nothing matches; callers only use them on a
			// true result.
			REH = double.PositiveInfinity;
			K = double.PositiveInfinity;
			var shipData = GetShipData();
			if (shipData == null)
				return false;
			foreach (var material in shipData.Materials.MaterialList)
			{
				// The first material whose name matches exactly (ordinal, case-sensitive) wins.
				if (material.Name == materialName)
				{
					REH = material.Yield;

					if (IsRudderMaterialk)
					{ K = RudderRulesInterface.GetMaterialK(REH); }
					else
					{ K = RudderRulesInterface.GetMaterialKch3(REH); }

					return true;
				}
			}

			return false;
		}

		/// <summary>MaterialGradeChanged</summary>
		private void MaterialGradeChanged(object sender, System.EventArgs e)
		{
			if ((e is PropertyChangedEventArgsEx) && ((PropertyChangedEventArgsEx)e).PropertyName == GetPropertyName(_yield))
			{
				// Old and new values are compared as object references.
				if (((PropertyChangedEventArgsEx)e).NewValue != ((PropertyChangedEventArgsEx)e).OldValue)
				{
					if ((_fixMaterial = GetFixMaterial(((PropertyChangedEventArgsEx)e).NewValue as string, out double REH, out double K)) == true)
					{
						SetPropertyValueRecursive(_rEH, REH, typeof(double));
						SetPropertyValueRecursive(_k, K, typeof(double));
						SetPropertyValueRecursive(_materialDescription, "fix Material", typeof(string));
					}
					else
					{
						// An unmatched grade, such as the "User defined" entry, clears the
						// description and leaves REH and K unchanged. With _fixMaterial now false,
						// later REH edits recompute K.
						SetPropertyValueRecursive(_materialDescription, "", typeof(string));
					}

					RaisePropertyChanged("REH");
					RaisePropertyChanged("K");
					RaisePropertyChanged("FixMaterial");
					RaisePropertyChanged("MaterialGrade");
					RaisePropertyChanged("MaterialDescription");
				}
			}
		}

		/// <summary>
		/// Static, so all instances share one grade list that is filled once.
		/// </summary>
		public static ObservableCollection<string> MaterialGradesList { get; private set; }

		private string AddGrades(List<KeyValuePair<int, string>> keyValuePair)
		{
			if (MaterialGradesList == null)
			{
				MaterialGradesList = new ObservableCollection<string>();
				foreach (var item in keyValuePair)
				{
					MaterialGradesList.Add(item.Value);
				}

				// Appended last; for example, pairs (0,"A") and (1,"B") give A, B, User defined.
				MaterialGradesList.Add("User defined");
			}
			// Returns the first grade. The list always holds at least "User defined", and the
			// constructor ignores the result.
			if (MaterialGradesList.Count > 0)
				return MaterialGradesList[0];
			return null;
		}



		/// <summary>Get Property from Recursive interface</summary>
		public string GetPropertyName(string PropertyPath)
		{
			// Returns the last segment; for example, "A.B.C" gives "C".
			var names = PropertyPath.Split('.');
			return names[names.Length - 1];
		}

		/// <summary>Get Property Value Recursive</summary>
		public object GetPropertyValueRecursive(string PropertyPath)
		{
			// Follows every segment from _parent, so a misspelled name or a null object along the
			// way throws NullReferenceException.
			var names = PropertyPath.Split('.');
			object TempObject = _parent;
			for (int i = 0; i < names.Length; i++)
			{
				TempObject = TempObject.GetType().GetProperty(names[i]).GetValue(TempObject, null);
			}
			return TempObject;
		}

		/// <summary>SetPropertyValueRecursive</summary>
		public void SetPropertyValueRecursive(string PropertyPath, object Value, System.Type ValueType)
		{
			var names = PropertyPath.Split('.');
			object TempObject = _parent;
			// Stops one segment short to reach the owner of the final property.
			for (int i = 0; i < names.Length - 1; i++)
			{
				TempObject = TempObject.GetType().GetProperty(names[i]).GetValue(TempObject, null);
			}

			// A missing final property is skipped silently. Otherwise the value is converted with
			// Convert.ChangeType in the invariant culture; for example, the string "235.5" with
			// typeof(double) yields 235.5.
			if (TempObject.GetType().GetProperty(names[names.Length - 1]) != null)
			TempObject.GetType().GetProperty(names[names.Length - 1])?.SetValue(TempObject, System.Convert.ChangeType(Value, ValueType, CultureInfo.InvariantCulture), null);
		}

		/// <summary>Property Availability Check</summary>
		public bool PropertyAvailableRecursive(string PropertyPath)
		{
			var names = PropertyPath.Split('.');
			object TempObject = _parent;
			for (int i = 0; i < names.Length - 1; i++)
			{
				TempObject = TempObject.GetType().GetProperty(names[i]).GetValue(TempObject, null);
			}

			// Reports only whether the final property exists; intermediate segments must still
			// resolve, or the walk throws.
			return (TempObject.GetType().GetProperty(names[names.Length - 1]) != null);
		}

		/// <summary>Propagate event from obscured Property</summary>
		/// <param name="PropertyPath">Dotted path of the forwarded property</param>
		/// <param name="MaterialPropertyName">Name of the material property whose Changed handler is attached</param>
		public void ForwardPropertyChangedRecursive(string PropertyPath, string MaterialPropertyName)
		{
			if (!PropertyAvailableRecursive(PropertyPath))
				return;

			var names = PropertyPath.Split('.');
			object TempObject = _parent;
			for (int i = 0; i < names.Length - 1; i++)
			{
				TempObject = TempObject.GetType().GetProperty(names[i]).GetValue(TempObject, null);
			}
			// The handler is found by naming convention; for example, "REH" gives the private
			// instance method REHChanged.
			var handler = GetType().GetMethod(MaterialPropertyName + "Changed", BindingFlags.Instance | BindingFlags.NonPublic);
			var eventinfo = TempObject.GetType().GetEvent("PropertyChanged");
			// Binds the handler to this instance with the event's delegate type, so its (object,
			// EventArgs) signature must be compatible with that type.
			var propertyValue = System.Delegate.CreateDelegate(eventinfo.EventHandlerType, this, handler);
			eventinfo.AddEventHandler(TempObject, propertyValue);
		}



	}
}
