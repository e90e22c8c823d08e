/*
 * Wraps one compartment-load row and exposes its coil, dunnage, pressure-valve and density data as
 * rule inputs. Each getter looks up the row's attribute record through
 * CsisModel.CompartmentLoadsDSF.CCompLoadAttr, checks that attribute's null flag and returns the
 * stored value. If the row, the record or the value is missing, it returns a default instead.
 * Lengths are divided by 1000 so they come out in the metres named in the attribute descriptions.
 * The two display strings are built from IsCoilsBetweenFloors and nkey. The owning loading
 * condition is wrapped on first use and then cached.
 */
using System.Linq;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Wrapper for tank, cargo, compartment load entity. Used when extracting tanks to rule from the user interface.
    /// </summary>
    public class DNVRV5CompartmentLoad : CompartmentLoad
    {
        /// <summary>
        /// Cache for the LoadingCondition property, filled on first read and never cleared.
        /// </summary>
        private DNVRV5LoadingCondition _loadingCondition;

        /// <summary>
        /// Without a row, every data getter falls through to its default value.
        /// </summary>
        public DNVRV5CompartmentLoad()
        {
            _compartmentLoad = null;
        }

        /// <summary>
        /// Stores the row in _compartmentLoad, which is not declared here and so comes from the
        /// CompartmentLoad base class; all getters read it.
        /// </summary>
        public DNVRV5CompartmentLoad(CsisModel.CompAndLoadsDS.CCompLoad compartmentLoad)
        {
            _compartmentLoad = compartmentLoad;
        }

        public double PressureValveSettingS
        {
            get 
            {
                // A missing row gives 0.0 rather than an exception.
                if (_compartmentLoad != null)
                    return CsisModel.CompartmentLoadsDSF.GetCSISCompartmentLoadPressureValveSettingS(_compartmentLoad);
                else
                    return 0.0;
            }
        }

        public double PressureValveSettingS_Harbour
        {
            get
            {
                // Only liquefied gas tankers have their own harbour setting, read with the ship
                // data. Every other ship type falls back to the sea setting below.
                if (Ship.CsisShip.ShipData.IsTankerForLiquefiedGas())
                {
                    if (_compartmentLoad != null)
                        return CsisModel.CompartmentLoadsDSF.GetCSISCompartmentLoadPressureValveSettingS_Harbour(_compartmentLoad, Ship.CsisShip.ShipData);
                    else
                        return 0.0;
                }

                return PressureValveSettingS;
            }
        }

        public double DensityFactorFcd
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    // The attribute record is fetched again on every read; nothing is cached
                    // between properties.
                    var csisLoadAttr = CsisModel.CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                    if (csisLoadAttr != null)
                    {
                        if (!csisLoadAttr.IsmDensityFactorNull())
                        {
                            return csisLoadAttr.mDensityFactor;
                        }
                    }
                    // Defaults to 1.0, not 0.0, both when the record or value is missing and when
                    // there is no row.
                    return 1.0;
                }
                else
                    return 1.0;
            }
        }


        /// <summary>
        /// Tiers are returned as double, matching the "double" type declared in the attribute, even
        /// though n3 and nkey use int.
        /// </summary>
        [RuleInterfaceVisible("n1", "double", false /*dependant*/, "Number of coil tiers")]
        public double n1
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    var csisLoadAttr = CsisModel.CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                    if (csisLoadAttr != null)
                    {
                        if (!csisLoadAttr.IsmNoOfTiersNull())
                        {
                            return csisLoadAttr.mNoOfTiers;
                        }
                    }
                }
                return 0.0;
            }
        }

        [RuleInterfaceVisible("n3", "int", false /*dependant*/, "Number of dunnages per coil")]
        public int n3
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    var csisLoadAttr = CsisModel.CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                    if (csisLoadAttr != null)
                    {
                        if (!csisLoadAttr.IsmNoOfDunnagesNull())
                        {
                            return csisLoadAttr.mNoOfDunnages;
                        }
                    }
                }
                return 0;
            }
        }

        [RuleInterfaceVisible("nkey", "int", false /*dependant*/, "Position of key coil from hopper side or inner hull")]
        public int nkey
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    var csisLoadAttr = CsisModel.CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                    if (csisLoadAttr != null)
                    {
                        // The index counts only when it is set and the key-coil flag is either
                        // unset or true. For example, an index of 3 with mKeyCoil false gives 0,
                        // and IsKeyCoilString then shows "No".
                        if (!csisLoadAttr.IsmKeyCoilHopperIndexNull() && ( csisLoadAttr.IsmKeyCoilNull() || csisLoadAttr.mKeyCoil))
                        {
                            return csisLoadAttr.mKeyCoilHopperIndex;
                        }
                    }
                }
                return 0;
            }
        }

        [RuleInterfaceVisible("Wsc", "double", false /*dependant*/, "Mass of coil [t]")]
        public double Wsc
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    var csisLoadAttr = CsisModel.CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                    if (csisLoadAttr != null)
                    {
                        if (!csisLoadAttr.IsmCoilMassNull())
                        {
                            return csisLoadAttr.mCoilMass;
                        }
                    }
                }
                return 0.0;
            }
        }

        [RuleInterfaceVisible("dsc", "double", false /*dependant*/, "diameter of coil [m]")]
        public double dsc
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    var csisLoadAttr = CsisModel.CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                    if (csisLoadAttr != null)
                    {
                        if (!csisLoadAttr.IsmCoilDiameterNull())
                        {
                            // The stored value is divided by 1000 to give metres, e.g. 1500
                            // becomes 1.5; the same conversion is used for lsc, Bdun and the
                            // dunnage distance.
                            return csisLoadAttr.mCoilDiameter / 1000.0;
                        }
                    }
                }
                return 0.0;
            }
        }

        [RuleInterfaceVisible("lsc", "double", false /*dependant*/, "Length of coil [m]")]
        public double lsc
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    var csisLoadAttr = CsisModel.CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                    if (csisLoadAttr != null)
                    {
                        if (!csisLoadAttr.IsmCoilLengthNull())
                        {
                            // An unset length gives 0.0, so a rule reading lsc cannot tell a
                            // missing value from a zero one.
                            return csisLoadAttr.mCoilLength / 1000.0;
                        }
                    }
                }
                return 0.0;
            }
        }

        [RuleInterfaceVisible("DistanceBtwOutermostDunnages", "double", false /*dependant*/, "Length of coil [m]")]
        public double DistanceBtwOutermostDunnages
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    var csisLoadAttr = CsisModel.CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                    if (csisLoadAttr != null)
                    {
                        if (!csisLoadAttr.IsmDistanceBtwOutermostDunnagesNull())
                        {
                            // Also feeds IsCoilsBetweenFloors when the explicit flag is unset.
                            return csisLoadAttr.mDistanceBtwOutermostDunnages / 1000.0;
                        }
                    }
                }
                return 0.0;
            }
        }

        [RuleInterfaceVisible("IsCoilsBetweenFloors", "bool", false /*dependant*/, "True if steel coils are arranged between inner bottom floors.")]
        public bool IsCoilsBetweenFloors
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    var csisLoadAttr = CsisModel.CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                    if (csisLoadAttr != null)
                    {
                        // An explicit flag, true or false, takes priority over the distance-based
                        // inference below.
                        if (!csisLoadAttr.IsmSteelCoilArrBetweenFloorsNull())
                        {
                            return csisLoadAttr.mSteelCoilArrBetweenFloors;
                        }
                    }
                }
                // With no flag, a distance above 0.001 m counts as coils between floors. A stored
                // 800 gives 0.8 and so true; an unset or zero distance gives 0.0 and so false.
                return DistanceBtwOutermostDunnages > 0.001; // Hack that looks for nonzero distance
            }
        }


        [RuleInterfaceVisible("Bdun", "double", false /*dependant*/, "Breadth of dunnages [m]")]
        public double Bdun
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    var csisLoadAttr = CsisModel.CompartmentLoadsDSF.CCompLoadAttr(_compartmentLoad);
                    if (csisLoadAttr != null)
                    {
                        if (!csisLoadAttr.IsmBreadthOfDunnageNull())
                        {
                            // Converted to metres like the other dunnage and coil lengths.
                            return csisLoadAttr.mBreadthOfDunnage / 1000.0;
                        }
                    }
                }
                return 0.0;
            }
        }


        public string CoilArrangementString
        {
            get
            {
                // The label follows the same flag-or-distance logic as IsCoilsBetweenFloors, so a
                // load with no data shows "Indep.".
                if (IsCoilsBetweenFloors)
                {
                    return "Between";
                }
                else
                {
                    return "Indep.";
                }
            }
        }

        public string IsKeyCoilString
        {
            get
            {
                // Any positive key-coil index shows "Yes". Zero, whether unset or suppressed by a
                // false key-coil flag, shows "No".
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

        /// <summary>
        /// Gets a handle to loading condition this load is part of.
        /// </summary>
        public DNVRV5LoadingCondition LoadingCondition
        {
            get
            {
                // Built on first access from the row's parent CLoadCondition and the inherited
                // Ship; later reads return the same wrapper. This dereferences _compartmentLoad,
                // which the parameterless constructor leaves null.
                if (_loadingCondition == null)
                    _loadingCondition = new DNVRV5LoadingCondition(_compartmentLoad.CLoadCondition, Ship);
                return _loadingCondition;
            }
        }

        /// <summary>
        /// Two wrappers match when they wrap the same underlying row, even if they are different
        /// wrapper objects.
        /// </summary>
        public bool IsSameCompartmentLoad(DNVRV5CompartmentLoad compartmentLoad)
        {
            // A null argument is treated as a different load rather than raising an exception.
            if (compartmentLoad == null)
                return false;

            // Compares the other wrapper's CSISCompartmentLoad with this wrapper's row using ==.
            return compartmentLoad.CSISCompartmentLoad == _compartmentLoad;
        }
    }
}
