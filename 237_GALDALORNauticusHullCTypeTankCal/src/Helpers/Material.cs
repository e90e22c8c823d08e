/*
 * Presents a tank's material settings as properties of a workspace object, while the values live
 * on another object reached by dot-separated property paths that are walked by reflection from
 * _parent. The constructor stores the paths and attaches a private <Name>Changed handler to the
 * PropertyChanged event of each path's owner. It then fills the static grade list and runs
 * InitMaterial. When the grade matches a material in the workspace's ShipData, that material's
 * yield is copied onto the parent and a fixed description is written; the grade handler repeats
 * this lookup whenever the grade changes on the parent. All writes go through the path setters,
 * and the handlers re-raise this object's own notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;


namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Helpers
{
    public class Material : WorkspaceObject
    {
        private object _parent;
        private string _isEnabled;

        /// <summary>
        /// Returns the first ShipData child of the current plugin workspace, or null when there is
        /// no workspace or no such child.
        /// </summary>
        public GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData GetShipData()
        {
            var currentWorkspace = PluginWorkspace.CurrentInstance();
            if (currentWorkspace == null)
                return null;
            return currentWorkspace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
        }

        public Material(object parent, string name, string cTypeTankDataOption, string cTypeTankDataYield,
            string cTypeTankDataK, string cTypeTankDataREH, List<KeyValuePair<int, string>> keyValuePair, string isEnabled) : this(parent,
            name, cTypeTankDataOption, cTypeTankDataYield, cTypeTankDataK, cTypeTankDataREH, keyValuePair)
        {
            // The empty path set by the chained constructor is replaced with the given one, and
            // only then can the IsEnabled forwarder be attached.
            _isEnabled = isEnabled;
            ForwardPropertyChangedRecursive(_isEnabled, "IsEnabled");
        }
       
        public Material(object parent, string name, string cTypeTankDataOption, string cTypeTankDataYield,
            string cTypeTankDataK, string cTypeTankDataREH, List<KeyValuePair<int, string>> keyValuePair)
        {
            // The four string arguments are property paths relative to parent, not values: option
            // feeds the description, yield the grade, K the factor and REH the yield strength.
            _parent = parent;
            MaterialFactorPath = cTypeTankDataK;
            _yield = cTypeTankDataYield;
            _materialDescription = cTypeTankDataOption;
            YieldStrengthPath = cTypeTankDataREH;
            _isEnabled = string.Empty;
            IsCTypeTankMaterialk = true;

            // Subscriptions come before InitMaterial, so writes that InitMaterial makes on the
            // parent can come back through the handlers; a path whose last property is missing is
            // skipped.
            ForwardPropertyChangedRecursive(MaterialFactorPath, "MaterialFactor");
            ForwardPropertyChangedRecursive(YieldStrengthPath, "YieldStrength");
            ForwardPropertyChangedRecursive(_yield, "MaterialGrade");
            ForwardPropertyChangedRecursive(_materialDescription, "MaterialDescription");

            // A null or empty name is stored as an empty string.
            MaterialName = String.IsNullOrEmpty(name) ? "" : name;
            AddGrades(keyValuePair);
            InitMaterial();
        }

        /// <summary>
        /// Leaves _parent and all paths unset, so the path-based properties have nothing to walk
        /// from on an instance built this way.
        /// </summary>
        public Material() { }

        public enum EMaterialType
        {
            NickelCarbonmanganeseSteels = 1,
            AusteniticSteels = 2,
            AluminiumAlloys = 3
        }

        private void InitMaterial()
        {
            // An empty grade defaults to the name of the first material in the ship data; with no
            // ship data or an empty list the grade stays empty.
            if (String.IsNullOrEmpty(MaterialGrade))
            {
               var shipData = GetShipData();
                if (shipData != null && shipData.Materials.MaterialList.Count > 0)
                {
                    MaterialGrade = shipData.Materials.MaterialList.First().Name;
                }
            }

            double yield, E;
            // A grade found in the ship data material list copies that material's yield to the
            // yield-strength path and also writes the factor and description paths; otherwise the
            // parent values are left as they are.
            _fixMaterial = GetFixMaterial(MaterialGrade, out yield, out E);
            if (_fixMaterial)
            {

                SetPropertyValueRecursive(YieldStrengthPath, yield, typeof(double));
                SetPropertyValueRecursive(MaterialFactorPath, E, typeof(double));
                SetPropertyValueRecursive(_materialDescription, "fix Material", typeof(string));

            }

            // All five notifications are raised whether or not a match was found, so bindings
            // reread the parent values.
            RaisePropertyChanged("YieldStrength");
            RaisePropertyChanged("MaterialFactor");
            RaisePropertyChanged("FixMaterial");
            RaisePropertyChanged("MaterialGrade");
            RaisePropertyChanged("MaterialDescription"); }
               
        private bool _fixMaterial;
        public bool FixMaterial
        {
            get => _fixMaterial;
            set
            {
                // Equal values return early, so no change notification fires.
                if (value.Equals(_fixMaterial)) return;

                SetValue(ref _fixMaterial, value, () => FixMaterial, PropertyChangedFlags.None);
            }
        }

        private string _materialName;
        public string MaterialName
        {
            get => _materialName;
            set
            {
                if (value == _materialName) return;

                SetValue(ref _materialName, value, () => MaterialName, PropertyChangedFlags.None);
            }
        }

        public bool IsEnabled
        {
            // When the path's last segment does not exist on its owner, the getter reads true and
            // the setter does nothing, because SetPropertyValueRecursive skips missing properties.
            get { return PropertyAvailableRecursive(_isEnabled) 
                    ? (bool) GetPropertyValueRecursive(_isEnabled): true; }
            set { SetPropertyValueRecursive(_isEnabled, value, typeof(bool)); }
        }

        private void IsEnabledChanged(object sender, EventArgs e)
        {
            // Each handler reacts only to a PropertyChangedEventArgsEx whose property name equals
            // the last path segment, since the parent raises events for all its properties; plain
            // PropertyChangedEventArgs are ignored.
            if (e is PropertyChangedEventArgsEx ex && ex.PropertyName == GetPropertyName(_isEnabled))
            {
                RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Kept out of XML serialization; both parameterized constructors set it to true.
        /// </summary>
        [XmlIgnore] 
        public bool IsCTypeTankMaterialk { get; set; }

        public double YieldStrength
        {
            // Reading follows every segment of the path from _parent, and the cast requires the
            // target property to hold a double.
            get { return (double) GetPropertyValueRecursive(YieldStrengthPath); }
            set
            {
                SetPropertyValueRecursive(YieldStrengthPath, value, typeof(double));
            }
        }

        private void YieldStrengthChanged(object sender, EventArgs e)
        {
            var ex = e as PropertyChangedEventArgsEx;
            if (ex != null && ex.PropertyName == GetPropertyName(YieldStrengthPath))
            {
                var fixit = FixMaterial;
                RaisePropertyChanged("YieldStrength");
            }
        }

        /// <summary>
        /// Dot-separated path from _parent to the yield-strength value, e.g. "A.B" reads
        /// _parent.A.B.
        /// </summary>
        public string YieldStrengthPath;

        public double MaterialFactor
        {
            get { return (double) GetPropertyValueRecursive(MaterialFactorPath); }
            set
            {
                SetPropertyValueRecursive(MaterialFactorPath, value, typeof(double));
            }
        }

        private void MaterialFactorChanged(object sender, EventArgs e)
        {
            var ex = e as PropertyChangedEventArgsEx;
            if (ex != null && ex.PropertyName == GetPropertyName(MaterialFactorPath))
            {
                RaisePropertyChanged("MaterialFactor");
            }
        }

        public string MaterialFactorPath;

        /// <summary>
        /// A path, not text: it names the parent property that holds the description.
        /// </summary>
        public string _materialDescription;

        public string MaterialDescription
        {
            get { return (string) GetPropertyValueRecursive(_materialDescription); }
            set
            {
                SetPropertyValueRecursive(_materialDescription, value, typeof(string));
            }
        }

        private void MaterialDescriptionChanged(object sender, EventArgs e)
        {
            var ex = e as PropertyChangedEventArgsEx;
            if (ex != null && ex.PropertyName == GetPropertyName(_materialDescription))
            {
                RaisePropertyChanged("MaterialDescription");
            }
        }

        /// <summary>
        /// Path to the parent property that holds the grade name, read and written by
        /// MaterialGrade.
        /// </summary>
        public string _yield;

        public string MaterialGrade
        {
            get { return (string)GetPropertyValueRecursive(_yield); }
            set
            {
                SetPropertyValueRecursive(_yield, value, typeof(string));
            }
        }

        private bool GetFixMaterial(string materialName, out double REH, out double K)
        {
            // Both outputs start at positive infinity and stay there when nothing matches; the
            // search stops at the first material whose Name equals the grade and copies its Yield
            // into REH.
            REH = double.PositiveInfinity;
            K = double.PositiveInfinity;

            var shipData = GetShipData();
            if (shipData == null)
                return false;

            foreach (var material in shipData.Materials.MaterialList)
            {
                if (material.Name == materialName)
                {
                    REH = material.Yield;
                    return true;
                }
            }
            return false;
        }

        private void MaterialGradeChanged(object sender, EventArgs e)
        {
            var ex = e as PropertyChangedEventArgsEx;
            if (ex != null && ex.PropertyName == GetPropertyName(_yield))
            {
                // Old and new values are compared as objects before the lookup; on a match the
                // yield, factor and fixed description are written to the parent, otherwise the
                // description is cleared to an empty string.
                if (ex.NewValue != ex.OldValue)
                {
                    double yield, E;
                    _fixMaterial = GetFixMaterial(ex.NewValue as string, out yield, out E);
                    if (_fixMaterial)
                    {
                        SetPropertyValueRecursive(YieldStrengthPath, yield, typeof(double));
                        SetPropertyValueRecursive(MaterialFactorPath, E, typeof(double));
                        SetPropertyValueRecursive(_materialDescription, "fix Material", typeof(string));

                    }
                    else
                    {
                        SetPropertyValueRecursive(_materialDescription, "", typeof(string));

                    }

                    // Notifications for all five properties follow either branch.
                    RaisePropertyChanged("YieldStrength");
                    RaisePropertyChanged("MaterialFactor");
                    RaisePropertyChanged("FixMaterial");
                    RaisePropertyChanged("MaterialGrade");
                    RaisePropertyChanged("MaterialDescription");
                }
            }
        }

        public static ObservableCollection<string> MaterialGradesList { get; private set; }

        private string AddGrades(List<KeyValuePair<int, string>> keyValuePair)
        {
            // The list is static and built only once, from the pairs passed to the first
            // constructor that runs; later instances reuse it and ignore their own pairs. "User
            // defined" is appended last, e.g. pairs {1:"A", 2:"B"} give A, B, User defined.
            if (MaterialGradesList == null)
            {
                MaterialGradesList = new ObservableCollection<string>();

                foreach (KeyValuePair<int,string> s in keyValuePair)
                {
                    MaterialGradesList.Add(s.Value);
                }
           
                MaterialGradesList.Add("User defined");
            }

            // Returns the first grade; once built, the list holds at least the appended entry.
            if (MaterialGradesList.Count > 0)
            {
                return MaterialGradesList[0];
            }

            return null;

        }

        public string GetPropertyName(string PropertyPath)
        {
            // Given property path y.x, returns "x".
            var Properties = PropertyPath.Split('.');
            // For a path without a dot the whole path is the name, e.g. "Grade" gives "Grade".
            return Properties[Properties.Length-1];
        }

        public object GetPropertyValueRecursive(string PropertyPath)
        {
            // Given property path y.x, returns value of x in object y. 
            var Properties = PropertyPath.Split('.');
            // Every segment must name a public property with a non-null value on the object
            // reached so far; a segment with no matching property makes GetProperty return null,
            // and the walk throws.
            var currentParent = _parent;
            for (int iProp = 0; iProp < Properties.Length; iProp++)
            {
                currentParent = currentParent.GetType().GetProperty(Properties[iProp]).GetValue(currentParent, null);
            }
            return currentParent;
        }

        public void SetPropertyValueRecursive(string PropertyPath, object Value, Type ValueType)
        {
            // Given property path y.x, sets value of x in object y to Value (which is of value ValueType). 
            var Properties = PropertyPath.Split('.');
            var currentParent = _parent;
            // The walk stops one segment short so the last segment can be set on its owner. The
            // value is converted with Convert.ChangeType under the invariant culture, e.g. the
            // string "2.5" becomes the double 2.5 regardless of UI culture. A missing last
            // property is skipped without error.
            var lastProp = Properties[Properties.Length - 1];
            for (int iProp = 0; iProp < Properties.Length - 1; iProp++)
            {
                currentParent = currentParent.GetType().GetProperty(Properties[iProp]).GetValue(currentParent, null);
            }
            if (currentParent.GetType().GetProperty(lastProp) != null)
                currentParent.GetType().GetProperty(lastProp)?.SetValue(currentParent, Convert.ChangeType(Value, ValueType, CultureInfo.InvariantCulture));
        }

        public bool PropertyAvailableRecursive(string PropertyPath)
        {
            // Given property path y.x, returns true if x is present in y. 
            var Properties = PropertyPath.Split('.');
            var currentParent = _parent;
            for (int iProp = 0; iProp < Properties.Length - 1; iProp++)
            {
                currentParent = currentParent.GetType().GetProperty(Properties[iProp]).GetValue(currentParent, null);
            }
            // Only the last segment may be missing; the segments before it are still read and must
            // exist.
            return (currentParent.GetType().GetProperty(Properties[Properties.Length-1]) != null);
        }

        public void ForwardPropertyChangedRecursive(string PropertyPath, string MaterialPropertyName)
        {
            // given property path y.x return objects y and x and event handler for x+"Changed".
            if (!PropertyAvailableRecursive(PropertyPath))
                return;
            var Properties = PropertyPath.Split('.');
            var currentParent = _parent;
            for (int iProp = 0; iProp < Properties.Length-1; iProp++)
            {
                currentParent = currentParent.GetType().GetProperty(Properties[iProp]).GetValue(currentParent, null);
            }
            // base.GetType() still returns the runtime type, and the handler is looked up as a
            // non-public instance method named after the property, e.g. "YieldStrength" finds
            // YieldStrengthChanged. Its (object, EventArgs) signature binds to the event's
            // delegate type through parameter contravariance, and nothing in this class removes
            // the subscription.
            var mi = base.GetType().GetMethod(MaterialPropertyName+"Changed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var ev = currentParent.GetType().GetEvent("PropertyChanged");
            var del = Delegate.CreateDelegate(ev.EventHandlerType, this, mi);
            ev.AddEventHandler(currentParent, del);
        }
    }
}
