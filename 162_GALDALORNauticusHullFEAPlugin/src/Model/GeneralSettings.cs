/*
 * Holds the general FE model settings for one workspace object. ModelExtent and BHDPosition are
 * plain nested objects serialised as XML attributes. The matching text properties are ignored by
 * XML, validate input through XPositionStringHelper, and copy the accepted text into those
 * objects. Editing the aft or forward extent rebuilds the bulkhead lists from the
 * GirdersAndBulkheads object found in the current workspace. Changing the cargo hold region can
 * reset the boundary-condition DOFs of the parent FEAnalysis, asking the user first in some cases,
 * unless IsLoading is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.GlobalGeometryAndRoomsService;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    using GirdersAndBulkheads = GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads;
    public class GeneralSettings : WorkspaceObject
    {
        /// <summary>
        /// This is looked up once per instance with FirstOrDefault. UpdateBulkheadsWithinRegion
        /// reads it, so a GirdersAndBulkheads child must exist in the workspace when this object is
        /// built.
        /// </summary>
        private readonly GirdersAndBulkheads _girdersAndBulkheads;
        private readonly XPositionStringHelper XPosStrHelper;

        /// <summary>
        /// These two public fields are what XmlSerializer writes. The [XmlIgnore] text properties
        /// below only mirror them.
        /// </summary>
        public ModelExtents ModelExtent;
        public BHDPositions BHDPosition;

        [XmlIgnore]
        public List<string> AvailableBHDWithinRegion { get; set; }

        /// <summary>
        /// This starts as true, so UpdateBcDof does nothing until it is set to false. Assigning
        /// CargoHoldRegion while loading therefore neither prompts nor resets DOFs.
        /// </summary>
        [XmlIgnore]
        public bool IsLoading { get; set; } = true;

        [XmlIgnore]
        public int DebugMode { get; set; } = 1;

        /// <summary>
        /// Field initialisers run before either constructor body, so the service is already
        /// resolved when the constructors read CurrentWorkspace.
        /// </summary>
        private readonly GALDALOR.Commons.Plugin.Service.IWorkspaceService _workspaceService = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>();

        public GeneralSettings()
        {
            XPosStrHelper = new XPositionStringHelper();

            _girdersAndBulkheads = _workspaceService.CurrentWorkspace.Children.OfType<GirdersAndBulkheads>().FirstOrDefault();

            // All extents start as empty strings, not null. The setters pass the old value to the
            // helper, and UpdateBulkheadsWithinRegion treats an empty aft or forward value as no
            // limit.
            if (ModelExtent == null)
            {
                ModelExtent = new ModelExtents { aft = "", fwd = "", region = "", minY = "", maxY = "", minZ = "", maxZ = "" };
            }

            if (BHDPosition == null)
            {
                BHDPosition = new BHDPositions { aftMost = "", fwdMost = "", aftTarget = "", fwdTarget = "" };
            }
        }

        /// <summary>
        /// This overload creates ModelExtent, BHDPosition and the position helper as the parameterless
        /// one does, since the setters and UpdateBulkheadsWithinRegion use all three.
        /// </summary>
        public GeneralSettings(CompositeConcept parent, string name) : base(parent, name)
        {
            XPosStrHelper = new XPositionStringHelper();
            _girdersAndBulkheads = _workspaceService.CurrentWorkspace.Children.OfType<GirdersAndBulkheads>().FirstOrDefault();
            ModelExtent = new ModelExtents { aft = "", fwd = "", region = "", minY = "", maxY = "", minZ = "", maxZ = "" };
            BHDPosition = new BHDPositions { aftMost = "", fwdMost = "", aftTarget = "", fwdTarget = "" };
        }

        /// <summary>
        /// ModelExtent and BHDPosition are copied by reference, so afterwards both settings objects
        /// share the same instances. Because of this order, the CargoHoldRegion setter then writes
        /// region into the shared ModelExtent and may call UpdateBcDof. The *Txt and Min/Max text
        /// properties are not copied.
        /// </summary>
        public void SetInput(GeneralSettings genSet)
        {
            TypeOfModel = genSet.TypeOfModel;
            ModelExtent = genSet.ModelExtent;
            BHDPosition = genSet.BHDPosition;
            // This reads through the getters, so a stored 0 in the source arrives here as 36 (and
            // a distance of 0 as 5).
            HullFormCurvePointsNo = genSet.HullFormCurvePointsNo;
            HullFormCurveDistance = genSet.HullFormCurveDistance;
            CargoHoldRegion = genSet.CargoHoldRegion;
        }
        
        private int _hullFormCurvePointsNo;
        private double _HullFormCurveDistance;
        
        public int HullFormCurvePointsNo
        {
            get
            {
                // 0 means unset. Setting 0 stores 0, but reading returns 36. Any other value,
                // negatives included, is returned as it is.
                if (_hullFormCurvePointsNo == 0)
                {
                    return 36;
                }
                else
                {
                    return _hullFormCurvePointsNo;
                }
            }
            set
            {
                SetValue(ref _hullFormCurvePointsNo, value, () => HullFormCurvePointsNo);
            }
        }

        public double HullFormCurveDistance
        {
            get
            {
                // This is an exact comparison with 0. Both 0.0 and -0.0 read back as 5.
                if (_HullFormCurveDistance == 0)
                {
                    return 5;
                }
                else
                {
                    return _HullFormCurveDistance;
                }
            }
            set
            {
                SetValue(ref _HullFormCurveDistance, value, () => HullFormCurveDistance);
            }
        }

        public String TypeOfModel
        {
            get { return _typeOfModel; }
            set
            {
                SetValue(ref _typeOfModel, value, () => TypeOfModel);
            }
        }

        /// <summary>
        /// aft and fwd hold x-position text as the helper returned it. minY, maxY, minZ and maxZ
        /// hold whole-number text or "". region holds the numeric value of CargoRegionEnum as text,
        /// not its name.
        /// </summary>
        public class ModelExtents
        {
            [System.Xml.Serialization.XmlAttribute]
            public string aft;
            [System.Xml.Serialization.XmlAttribute]
            public string fwd;
            [System.Xml.Serialization.XmlAttribute]
            public string minY;
            [System.Xml.Serialization.XmlAttribute]
            public string maxY;
            [System.Xml.Serialization.XmlAttribute]
            public string minZ;
            [System.Xml.Serialization.XmlAttribute]
            public string maxZ;
            [System.Xml.Serialization.XmlAttribute]
            public string region;
        }

        public class BHDPositions
        {
            [System.Xml.Serialization.XmlAttribute]
            public string aftMost;
            [System.Xml.Serialization.XmlAttribute]
            public string fwdMost;
            [System.Xml.Serialization.XmlAttribute]
            public string aftTarget;
            [System.Xml.Serialization.XmlAttribute]
            public string fwdTarget;
        }

        private string _typeOfModel;

        /// <summary>
        /// The region is not serialised under this property. It survives only through
        /// ModelExtent.region, which the setter fills in.
        /// </summary>
        [XmlIgnore]
        public CargoRegionEnum CargoHoldRegion
        {
            get { return _cargoHoldRegion; }
            set
            {
                // This must run before SetValue, because _cargoHoldRegion still holds the old
                // value here. It runs even when the value does not change, and when that old value
                // is Undefined it resets the DOFs again.
                UpdateBcDof(_cargoHoldRegion, value);

                SetValue(ref _cargoHoldRegion, value, () => CargoHoldRegion);
                
                // The stored text is the enum's integer value, so renumbering CargoRegionEnum
                // changes what earlier saved files mean.
                ModelExtent.region = ((int)value).ToString();
            }
        }
        private CargoRegionEnum _cargoHoldRegion;

        [XmlIgnore]
        public string AftModelExtentTxt
        {
            get { return _aftModelExtentTxt; }
            set
            {
                // The current ModelExtent.aft is passed along with the new text. The helper's
                // result, not the raw input, is what gets stored in both the property and
                // ModelExtent.
                String validated_aft = XPosStrHelper.ValidateXposString(value, ModelExtent.aft);

                SetValue(ref _aftModelExtentTxt, validated_aft, () => AftModelExtentTxt);
                ModelExtent.aft = validated_aft;

                // The argument false makes the lists rebuild on every aft edit, even during
                // loading, since IsLoading is not checked here.
                UpdateBulkheadsWithinRegion(false);
            }
        }
        private string _aftModelExtentTxt;

        [XmlIgnore]
        public string FwdModelExtentTxt
        {
            get { return _fwdModelExtentTxt;  }
            set
            {
                String validated_xPos = XPosStrHelper.ValidateXposString(value, ModelExtent.fwd);

                SetValue(ref _fwdModelExtentTxt, validated_xPos, () => FwdModelExtentTxt);
                ModelExtent.fwd = validated_xPos;

                UpdateBulkheadsWithinRegion(false);
            }
        }
        private string _fwdModelExtentTxt;

        [XmlIgnore]
        public string AftMostBHDPositionTxt
        {
            get { return _aftMostBHDPositionTxt; }
            set
            {
                // Unlike the extent setters, the four bulkhead position setters do not rebuild the
                // bulkhead lists.
                String validated_xPos = XPosStrHelper.ValidateXposString(value, BHDPosition.aftMost);

                SetValue(ref _aftMostBHDPositionTxt, validated_xPos, () => AftMostBHDPositionTxt);
                BHDPosition.aftMost = validated_xPos;
            }
        }
        private string _aftMostBHDPositionTxt;

        [XmlIgnore]
        public string FwdMostBHDPositionTxt
        {
            get { return _fwdMostBHDPositionTxt; }
            set
            {
                String validated_xPos_ = XPosStrHelper.ValidateXposString(value, BHDPosition.fwdMost);

                SetValue(ref _fwdMostBHDPositionTxt, validated_xPos_, () => FwdMostBHDPositionTxt);
                BHDPosition.fwdMost = validated_xPos_;
            }
        }
        private string _fwdMostBHDPositionTxt;

        [XmlIgnore]
        public string AftTargetBHDPositionTxt
        {
            get { return _aftTargetBHDPositionTxt; }
            set
            {
                string validated_xPos = XPosStrHelper.ValidateXposString(value, BHDPosition.aftTarget);

                SetValue(ref _aftTargetBHDPositionTxt, validated_xPos, () => AftTargetBHDPositionTxt);
                BHDPosition.aftTarget = validated_xPos;
            }
        }
        private string _aftTargetBHDPositionTxt;

        [XmlIgnore]
        public string FwdTargetBHDPositionTxt
        {
            get { return _fwdTargetBHDPositionTxt; }
            set
            {
                String validated_xPos = XPosStrHelper.ValidateXposString(value, BHDPosition.fwdTarget);

                SetValue(ref _fwdTargetBHDPositionTxt, validated_xPos, () => FwdTargetBHDPositionTxt);
                BHDPosition.fwdTarget = validated_xPos;
            }
        }
        private string _fwdTargetBHDPositionTxt;

        [XmlIgnore]
        public string MinY
        {
            get { return _minY; }
            set
            {
                double unit_value;
                // double.TryParse uses the current culture. The (int) cast truncates toward zero,
                // so "12.7" is stored as "12" and "-3.9" as "-3".
                if (double.TryParse(value, out unit_value)) {
                    value = ((int)unit_value).ToString();
                    SetValue(ref _minY, value, () => MinY);
                    ModelExtent.minY = value;
                }
                else
                {
                    // Any text that does not parse, including null or "", clears both the property
                    // and ModelExtent.minY to "".
                    SetValue(ref _minY, "", () => MinY);
                    ModelExtent.minY = "";
                }
            }
        }
        private string _minY;

        [XmlIgnore]
        public string MaxY
        {
            get { return _maxY; }
            set
            {
                double unit_value;
                // This uses the same parse-and-truncate rule as MinY, as do MinZ and MaxZ below.
                if (double.TryParse(value, out unit_value))
                {
                    value = ((int)unit_value).ToString();
                    SetValue(ref _maxY, value, () => MaxY);
                    ModelExtent.maxY = value;
                }
                else
                {
                    SetValue(ref _maxY, "", () => MaxY);
                    ModelExtent.maxY = "";
                }
            }
        }
        private string _maxY;

        [XmlIgnore]
        public string MinZ
        {
            get { return _minZ; }
            set
            {
                double unit_value;
                if (double.TryParse(value, out unit_value))
                {
                    value = ((int)unit_value).ToString();
                    SetValue(ref _minZ, value, () => MinZ);
                    ModelExtent.minZ = value;
                }
                else
                {
                    SetValue(ref _minZ, "", () => MinZ);
                    ModelExtent.minZ = "";
                }
            }
        }
        private string _minZ;

        [XmlIgnore]
        public string MaxZ
        {
            get { return _maxZ; }
            set
            {
                double unit_value;
                if (double.TryParse(value, out unit_value))
                {
                    value = ((int)unit_value).ToString();
                    SetValue(ref _maxZ, value, () => MaxZ);
                    ModelExtent.maxZ = value;
                }
                else
                {
                    SetValue(ref _maxZ, "", () => MaxZ);
                    ModelExtent.maxZ = "";
                }
            }
        }
        private string _maxZ;

        [XmlIgnore]
        public List<string> AllAvailableBulkHeadPositions { get; set; }

        public void UpdateBulkheadsWithinRegion(bool isLoading)
        {
            // When loading, this only clears the log category. The lists keep their earlier
            // contents, or stay null if they were never built.
            if (isLoading)
            { // do not update while loading
                LogService.ClearMessageCategory(Constants.LogServiceFEManagerCategory);
                return;
            }
  
            AllAvailableBulkHeadPositions   = new List<string>();
            AvailableBHDWithinRegion        = new List<string>();

            // These ±1e9 mm defaults mean an empty aft or forward value puts no limit on that
            // side.
            double aft_bound = -1.0e+9;
            double fwd_bound = 1.0e+9;
            if (!string.IsNullOrEmpty(ModelExtent.aft))
            {
                aft_bound = XPosStrHelper.ConvertFromFrameNoToDoubleInmm(ModelExtent.aft);
            }
            if (!string.IsNullOrEmpty(ModelExtent.fwd))
            {
                fwd_bound = XPosStrHelper.ConvertFromFrameNoToDoubleInmm(ModelExtent.fwd);
            }

            // Each location's x is converted, but only those with HasBulkhead are kept. The bounds
            // are inclusive, so with aft 10000 and fwd 50000, a bulkhead at 10000 is within the
            // region and one at 50001 is not. If aft is greater than fwd, none are within it.
            foreach (var gb in _girdersAndBulkheads.GirderPositions.Locations)
            {
                var val = XPosStrHelper.ConvertFromFrameNoToDoubleInmm(gb.XPosition);

                if (gb.HasBulkhead)
                {
                    AllAvailableBulkHeadPositions.Add(gb.XPosition);

                    if (val >= aft_bound && val <= fwd_bound)
                    {
                        AvailableBHDWithinRegion.Add(gb.XPosition);
                    }
                }
            }

            // These notifications use literal property names, so renaming either list property
            // means updating these strings too.
            RaisePropertyChanged("AllAvailableBulkHeadPositions");
            RaisePropertyChanged("AvailableBHDWithinRegion");
        }

        private void UpdateBcDof(CargoRegionEnum oldValue, CargoRegionEnum newValue)
        {
            if (IsLoading)
                return; // return directly if trigger by loading

            // trigger by the view - but the DOF might be rest to the default one

            var fea = RelationalObjectExtensions.GetParent(this) as FEAnalysis;
            // The parent must be an FEAnalysis. Otherwise the as-cast yields null and reading
            // BoundaryConditions throws.
            var bc = fea.BoundaryConditions;

            // Leaving Undefined resets the DOFs with no prompt.
            if (oldValue == CargoRegionEnum.Undefined)
            { // no window popup and just reset
                bc.ResetDOFToDefault(newValue);
            }
            else if ((oldValue == CargoRegionEnum.ForemostCargoHold) ^ (newValue == CargoRegionEnum.ForemostCargoHold))
            {
                // The XOR is true only when exactly one side is ForemostCargoHold. Midship to
                // Foremost prompts, Foremost to Aft prompts, and Midship to Aft or Foremost to
                // Foremost leaves the DOFs unchanged.
                string strMessage1 = "Cargo hold region is changed to be foremost-cargo-hold. Reset DOF values?";
                if (oldValue == CargoRegionEnum.ForemostCargoHold)
                {
                    strMessage1 = "Cargo hold region is changed to be NON-foremost-cargo-hold. Reset DOF values?";
                }

                // The box is modal, so the setter waits for the answer. Choosing No keeps the
                // current DOFs while the region still changes.
                var res = System.Windows.Forms.MessageBox.Show(strMessage1, "Rest DOF values", System.Windows.Forms.MessageBoxButtons.YesNo);
                if (res == System.Windows.Forms.DialogResult.Yes)
                    bc.ResetDOFToDefault(newValue); // else keep the current DOF if user chose no
            }
        }

        /// <summary>
        /// This writes the backing fields directly. That skips validation and the SetValue
        /// notifications, and it does not touch the extent or Min/Max text properties.
        /// </summary>
        public void InitializeBHDPositions()
        {
            _aftMostBHDPositionTxt = BHDPosition.aftMost;
            _aftTargetBHDPositionTxt = BHDPosition.aftTarget;
            _fwdMostBHDPositionTxt = BHDPosition.fwdMost;
            _fwdTargetBHDPositionTxt = BHDPosition.fwdTarget;
        }
    }
}
