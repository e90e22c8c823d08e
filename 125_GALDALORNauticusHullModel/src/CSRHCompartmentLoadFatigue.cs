/*
 * Wraps one compartment-load row of a loading condition and exposes its steel-coil and dunnage
 * data as read-only properties. Each property reads its column from the row's attribute record on
 * first access, stores it in a nullable backing field and returns that stored value afterwards, so
 * later edits to the row are not seen by this instance. A missing row, a missing attribute record
 * or a null column gives zero or false. Lengths held in millimetres are divided by 1000 to give
 * metres. The two string properties turn the coil arrangement and key-coil index into display
 * text.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Basis;

using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class CSRHCompartmentLoadFatigue : CompartmentLoad
    {
        /// <summary>
        /// Cached pressure valve setting; null means it has not been read yet.
        /// </summary>
        private double? _pressureValveSettingS;

        /// <summary>
        /// With no row, every numeric property returns 0 and IsCoilsBetweenFloors returns false, so
        /// the strings show "Indep." and "No".
        /// </summary>
        public CSRHCompartmentLoadFatigue()
        {
            _compartmentLoad = null;
        }

        public CSRHCompartmentLoadFatigue(CCompLoad compartmentLoad)
        {
            _compartmentLoad = compartmentLoad;
        }

        public double PressureValveSettingS
        {
            get
            {
                // Read once; with no row the setting is cached as 0.0.
                if (_pressureValveSettingS == null)
                {
                    _pressureValveSettingS = _compartmentLoad == null ? 0.0 :
                        CompartmentLoadsDSF.GetCSISCompartmentLoadPressureValveSettingS(_compartmentLoad);
                }
                return _pressureValveSettingS.Value;
            }
        }

        private double? _n1;
        /// <summary>
        /// Number of coil tiers
        /// </summary>
        [RuleInterfaceVisible("n1", "double", false, "Number of coil tiers")]
        public double n1
        {
            get
            {
                if (_n1 == null)
                {
                    // Set to 0 before the lookup so a missing row, attribute record or column
                    // still leaves a value to cache.
                    _n1 = 0.0;
                    if (_compartmentLoad != null)
                    {
                        CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                        if (attr != null && !attr.IsmNoOfTiersNull())
                        {
                            // n1 is a double, so fractional tier counts such as 1.5 pass through
                            // unchanged; the loading condition's tier check treats 1.5 as an
                            // allowed value.
                            _n1 = attr.mNoOfTiers;
                        }
                    }
                }
                return _n1.Value;
            }
        }

        private int? _n3;
        /// <summary>
        /// Number of dunnages per coil
        /// </summary>
        [RuleInterfaceVisible("n3", "int", false, "Number of dunnages per coil")]
        public int n3
        {
            get
            {
                if (_n3 == null)
                {
                    _n3 = 0;
                    if (_compartmentLoad != null)
                    {
                        CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                        if (attr != null && !attr.IsmNoOfDunnagesNull())
                        {
                            // Zero is returned both for a null column and for a row that holds
                            // zero.
                            _n3 = attr.mNoOfDunnages;
                        }
                    }
                }
                return _n3.Value;
            }
        }

        private int? _nkey;
        /// <summary>
        /// Position of key coil from hopper side or inner hull
        /// </summary>
        [RuleInterfaceVisible("nkey", "int", false, "Position of key coil from hopper side or inner hull")]
        public int nkey
        {
            get
            {
                if (_nkey == null)
                {
                    _nkey = 0;
                    if (_compartmentLoad != null)
                    {
                        CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                        if (attr != null && !attr.IsmKeyCoilHopperIndexNull())
                        {
                            // The index is used when the key-coil flag is unset or true; an
                            // explicit false leaves nkey at 0, which IsKeyCoilString reports as
                            // "No".
                            if (attr.IsmKeyCoilNull() || attr.mKeyCoil)
                            {
                                _nkey = attr.mKeyCoilHopperIndex;
                            }
                        }
                    }
                }
                return _nkey.Value;
            }
        }

        private double? _wsc;
        /// <summary>
        /// Mass of coil [t]
        /// </summary>
        [RuleInterfaceVisible("Wsc", "double", false, "Mass of coil [t]")]
        public double Wsc
        {
            get
            {
                if (_wsc == null)
                {
                    _wsc = 0.0;
                    if (_compartmentLoad != null)
                    {
                        CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                        if (attr != null && !attr.IsmCoilMassNull())
                        {
                            // Coil mass is taken as stored, with no unit conversion, unlike the
                            // lengths below.
                            _wsc = attr.mCoilMass;
                        }
                    }
                }
                return _wsc.Value;
            }
        }

        private double? _dsc;
        /// <summary>
        /// diameter of coil [m]
        /// </summary>
        [RuleInterfaceVisible("dsc", "double", false, "diameter of coil [m]")]
        public double dsc
        {
            get
            {
                if (_dsc == null)
                {
                    _dsc = 0.0;
                    if (_compartmentLoad != null)
                    {
                        CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                        if (attr != null && !attr.IsmCoilDiameterNull())
                        {
                            // Stored in millimetres, so for example 1800 mm gives 1.8 m.
                            _dsc = attr.mCoilDiameter / 1000.0;
                        }
                    }
                }
                return _dsc.Value;
            }
        }

        private double? _lsc;
        /// <summary>
        /// Length of coil [m]
        /// </summary>
        [RuleInterfaceVisible("lsc", "double", false, "Length of coil [m]")]
        public double lsc
        {
            get
            {
                if (_lsc == null)
                {
                    _lsc = 0.0;
                    if (_compartmentLoad != null)
                    {
                        CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                        if (attr != null && !attr.IsmCoilLengthNull())
                        {
                            // Millimetres to metres, as for the diameter.
                            _lsc = attr.mCoilLength / 1000.0;
                        }
                    }
                }
                return _lsc.Value;
            }
        }

        private double? _distanceBtwOutermostDunnages;
        /// <summary>
        /// Length of coil [m]
        /// </summary>
        [RuleInterfaceVisible("DistanceBtwOutermostDunnages", "double", false, "Length of coil [m]")]
        public double DistanceBtwOutermostDunnages
        {
            get
            {
                if (_distanceBtwOutermostDunnages == null)
                {
                    // Zero here also makes IsCoilsBetweenFloors default to false.
                    _distanceBtwOutermostDunnages = 0.0;
                    if (_compartmentLoad != null)
                    {
                        CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                        if (attr != null && !attr.IsmDistanceBtwOutermostDunnagesNull())
                        {
                            _distanceBtwOutermostDunnages = attr.mDistanceBtwOutermostDunnages / 1000.0; //convert to meter
                        }
                    }
                }
                return _distanceBtwOutermostDunnages.Value;
            }
        }

        private bool? _isCoilsBetweenFloors;
        /// <summary>
        /// True if steel coils are arranged between inner bottom floors.
        /// </summary>
        [RuleInterfaceVisible("IsCoilsBetweenFloors", "bool", false, "True if steel coils are arranged between inner bottom floors.")]
        public bool IsCoilsBetweenFloors
        {
            get
            {
                if (_isCoilsBetweenFloors == null)
                {
                    // The default comes from the dunnage spacing: any spacing above 0.001 m counts
                    // as between floors, for example 0.6 m gives true and 0 gives false. This
                    // default applies even with no row, and reading it also caches
                    // DistanceBtwOutermostDunnages.
                    _isCoilsBetweenFloors = DistanceBtwOutermostDunnages > 0.001;
                    if (_compartmentLoad != null)
                    {
                        CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                        if (attr != null && !attr.IsmSteelCoilArrBetweenFloorsNull())
                        {
                            // An explicit flag in the attribute record overrides the default
                            // derived from the spacing.
                            _isCoilsBetweenFloors = attr.mSteelCoilArrBetweenFloors;
                        }
                    }
                }
                return _isCoilsBetweenFloors.Value;
            }
        }

        public string CoilArrangementString
        {
            get
            {
                // Computed on each read from the cached flag, so it stays in step with
                // IsCoilsBetweenFloors.
                if (!IsCoilsBetweenFloors)
                {
                    return "Indep.";
                }
                else
                {
                    return "Between";
                }
            }
        }

        public string IsKeyCoilString
        {
            get
            {
                // A positive index means a key coil. Zero covers both a missing index and a
                // key-coil flag set to false. A negative stored index also gives "No".
                if (nkey > 0)
                {
                    return "Yes";
                }
                else
                {
                    return "No";
                }
            }
        }

        private double? _bdun;
        /// <summary>
        /// Breadth of dunnages [m]
        /// </summary>
        [RuleInterfaceVisible("Bdun", "double", false, "Breadth of dunnages [m]")]
        public double Bdun
        {
            get
            {
                if (_bdun == null)
                {
                    _bdun = 0.0;
                    if (_compartmentLoad != null)
                    {
                        CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                        if (attr != null && !attr.IsmBreadthOfDunnageNull())
                        {
                            // Millimetres to metres, for example 150 mm gives 0.15 m.
                            _bdun = attr.mBreadthOfDunnage / 1000.0;  // convert to meter
                        }
                    }
                }
                return _bdun.Value;
            }
        }

        public bool IsSameCompartmentLoad(CSRHCompartmentLoadFatigue compartmentLoad)
        {
            // A null argument never matches.
            if (compartmentLoad == null)
            {
                return false;
            }
            // Compares rows by reference, so two separate wrappers built over the same row match,
            // while two rows holding equal values do not.
            return ReferenceEquals(compartmentLoad.CSISCompartmentLoad, this._compartmentLoad);
        }

    }
}
