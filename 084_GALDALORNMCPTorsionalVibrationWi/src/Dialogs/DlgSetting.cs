/*
 * Captures the selection state of a TvcResultControl in plain fields so it can be copied and
 * restored apart from the control. The constructor reads every selection from the control and
 * turns each key/value selection into one string per entry. Clone makes an independent copy by
 * saving this object to a temp file as XML and loading it back, with
 * TvcDataModelHelper.IsSerializing raised while that happens.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Win.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    [Serializable]
    public class DlgSetting
    {

        public string _selectedCategory;
        public string _selectedWorstMisfiring;

        /// <summary>
        /// Each entry in these lists is a key and its value joined by
        /// DlgResultOptions.KeyValueSeparator, so code reading them must split on that separator to
        /// get the pair back.
        /// </summary>
        public List<string> _selectedShafts;
        public List<string> _selectedMasses;
        public List<string> _selectedEngines;
        public List<string> _selectedCylinders;
        public List<string> _selectedGenerators;
        public List<string> _selectedMotors;
        public List<string> _selectedGasTurbines;
        public List<string> _selectedSteamTurbines;
        public List<string> _selectedLoadCase;
        public List<string> _selectedOrders;
        public List<string> _selectedSpeed;
        public OperatingMode _selectedOperatingMode;

        public bool _isFreeAnalysis;
        public bool _isTextResult;
        public bool _isNominalSpeedLimit;
        public bool _isNominalStressTorque;
        public bool _isActualRotationalSpeed;
        public double _userDefinedMaxFrequency;

        /// <summary>
        /// Used here only to build the temp file name in Clone.
        /// </summary>
        private readonly string _name;
        public DlgSetting(TvcResultControl resultCtrl)
        {
            _selectedCategory = resultCtrl.SelectedCategory;
            _selectedWorstMisfiring = resultCtrl.SelectedWorstMisfiringResults;
            // Entries keep the order in which the control enumerates SelectedShafts, and an empty
            // selection gives an empty list rather than null.
            _selectedShafts = resultCtrl.SelectedShafts.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();
            _selectedMasses = resultCtrl.SelectedMasses.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();
            _selectedLoadCase = resultCtrl.SelectedLoadCases.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();
            _selectedOperatingMode = resultCtrl.SelectedOperatingMode;
            _selectedSpeed = resultCtrl.SelectedSpeed.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();
            _selectedOrders = resultCtrl.SelectedOrders.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();
            _selectedEngines = resultCtrl.SelectedEngines.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();
            _selectedGenerators = resultCtrl.SelectedGenerators.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();
            _selectedCylinders = resultCtrl.SelectedCylinders.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();
            _selectedMotors = resultCtrl.SelectedMotors.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();
            _selectedGasTurbines = resultCtrl.SelectedGasTurbines.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();
            _selectedSteamTurbines = resultCtrl.SelectedSteamTurbines.Select(item => item.Key + DlgResultOptions.KeyValueSeparator + item.Value).ToList();

            _isFreeAnalysis = resultCtrl.IsFreeAnalysis;
            _isTextResult = resultCtrl.IsTextResult;
            _isNominalSpeedLimit = resultCtrl.IsNominalSpeedLimit;
            _isNominalStressTorque = resultCtrl.IsNominalStressTorque;
            _isActualRotationalSpeed = resultCtrl.IsActualRotationalSpeed;
            _name = resultCtrl.Name;
            _userDefinedMaxFrequency = resultCtrl.UserDefinedMaxFrequency;
        }

        /// <summary>
        /// Gives the loader in Clone a way to create an instance without a result control; every
        /// field starts at its default.
        /// </summary>
        private DlgSetting()
        {

        }

        public DlgSetting Clone()
        {
            // The flag is raised before Save and lowered only after Load, so data model code can
            // tell when it runs inside this save-and-load round trip.
            TvcDataModelHelper.IsSerializing = true;
            // The file name includes the control name, so differently named controls use separate
            // files, while repeated clones of one control overwrite the same file.
            string serializedObjFile = Path.Combine(FileVisitor.GetTempPath(), $"{_name}SerializedObject_DlgSetting.dat");
            ObjectXMLSerializer<DlgSetting>.Save(this, serializedObjFile, SerializedFormat.Document);
            // Loading from the file gives a new instance with its own list objects, so changing
            // the copy leaves this instance's lists unchanged.
            DlgSetting loadedCopy = ObjectXMLSerializer<DlgSetting>.Load(serializedObjFile, SerializedFormat.Document);

            TvcDataModelHelper.IsSerializing = false;
            return loadedCopy;
        }
    }
}
