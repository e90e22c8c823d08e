/*
 * Exposes one wheel load record from the compartments-and-loads dataset as typed values, replacing
 * null columns with 0, false, an empty string or LeftAndRight. Most properties read the row on
 * each access. The load area sizes, the maximum tyre pressure and the list of application areas
 * are read once and cached in nullable or lazily created fields, so later edits to the row do not
 * show through them. The application areas are built by wrapping the row's child rows in
 * WheelLoadApplicationArea objects.
 */
using System.Collections.Generic;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class WheelLoad
    {
        Ship _ship = null;
        CWheelLoadRow _csisWheelLoad = null;
        List<WheelLoadApplicationArea> _loadApplicationAreas = null;
        /// <summary>
        /// Null means the column has not been read yet. After the first get, the field holds the
        /// column value or 0.
        /// </summary>
        double? _loadAreaAlongVehicle = null;
        double? _loadAreaAcrossVehicle = null;
        /// <summary>
        /// The MaximumTyrePressure setter also writes this field directly, overriding the row value
        /// for this object only; the row itself is not written.
        /// </summary>
        double? _maxTyrePressure = null;

        public WheelLoad(Ship ship, CWheelLoadRow csisWheelLoad)
        {
            _ship = ship;
            _csisWheelLoad = csisWheelLoad;
        }
    
        public string Name
        {
            get
            {
                // A null name comes back as an empty string, never as null.
                string name = "";
                if (!_csisWheelLoad.IsmNameNull())
                {
                    name = _csisWheelLoad.mName;
                }

                return name;
            }
        }

        public double AxleLoad
        {
            get
            {
                // A null axle load yields 0, which callers cannot tell apart from a stored zero.
                double load = 0;
                if (!_csisWheelLoad.IsmAxleLoadNull())
                {
                    load = _csisWheelLoad.mAxleLoad;
                }

                return load;
            }
           
        }

        public int LoadAreasPerAxle
        {
            get
            {
                int loadAreasPerAxle = 0;
                if (!_csisWheelLoad.IsmLoadAreasPerAxleNull())
                {
                    loadAreasPerAxle = _csisWheelLoad.mLoadAreasPerAxle;
                }

                return loadAreasPerAxle;
            }

        }

        public int WheelsInGroup
        {
            get
            {
                int wheelsInGroup = 0;
                if (!_csisWheelLoad.IsmWheelsInGroupNull())
                {
                    wheelsInGroup = _csisWheelLoad.mWheelsInGroup;
                }

                return wheelsInGroup;
            }
          
        }

        public double LoadAreaAlongVehicle
        {
            get
            {
                // The cache is filled with 0 when the column is null, so a value added to the row
                // later is not picked up.
                if (!_loadAreaAlongVehicle.HasValue )
                {
                    if (_csisWheelLoad.IsmLoadAreaAlongVehicleNull() == false)
                    {
                        _loadAreaAlongVehicle = _csisWheelLoad.mLoadAreaAlongVehicle;
                    }
                    else
                    {
                        _loadAreaAlongVehicle = 0;
                    }
                }

                return _loadAreaAlongVehicle.Value;
            }
           
        }

        public double LoadAreaAcrossVehicle
        {
            get
            {
                if (!_loadAreaAcrossVehicle.HasValue || !_loadAreaAcrossVehicle.HasValue)
                {
                    if (_csisWheelLoad.IsmLoadAreaAcrossVehicleNull() == false)
                    {
                        _loadAreaAcrossVehicle = _csisWheelLoad.mLoadAreaAcrossVehicle;
                    }
                    else
                    {
                        _loadAreaAcrossVehicle = 0;
                    }
                }

                return _loadAreaAcrossVehicle.Value;
            }
          
        }

        public double MaximumTyrePressure
        {
            get
            {
                // Once the setter has run, HasValue is true and the row is no longer consulted.
                if (!_maxTyrePressure.HasValue)
                {
                    if (_csisWheelLoad.IsmMaxTyrePressureNull() == false)
                    {
                        _maxTyrePressure = _csisWheelLoad.mMaxTyrePressure;
                    }
                    else
                    {
                        _maxTyrePressure = 0;
                    }
                }

                return _maxTyrePressure.Value;
            }
            set
            {
                _maxTyrePressure = value;
            }
        }

        public bool HarbourOnly
        {
            get
            {
                bool val = false;
                if (!_csisWheelLoad.IsmHarbourOnlyNull())
                {
                    val = _csisWheelLoad.mHarbourOnly;
                }

                return val;
            }
           
        }

        public WheelLoadMovingDirectionEnum MovingDirection
        {
            get
            {
                WheelLoadMovingDirectionEnum val = WheelLoadMovingDirectionEnum.LeftAndRight;
                if (!_csisWheelLoad.IsmMovingDirectionNull())
                {
                    // The stored integer is cast straight to the enum, so its numeric values must
                    // match the enum's members.
                    val = (WheelLoadMovingDirectionEnum)_csisWheelLoad.mMovingDirection;
                }

                return val;
            }
           
        }

        public bool CargoHandlingVehicle
        {
            get
            {
                bool val = false;
                if (!_csisWheelLoad.IsmCargoHandelingVehicleNull())
                {
                    val = _csisWheelLoad.mCargoHandelingVehicle;
                }

                return val;
            }
          
        }

        public List<WheelLoadApplicationArea> LoadApplicationAreas
        {
            get
            {
                // The list is built on the first get, and the same instance is returned
                // afterwards. Changes that callers make to it persist for this object, and child
                // rows added to the row later are not included.
                if (_loadApplicationAreas == null)
                {
                    _loadApplicationAreas = new List<WheelLoadApplicationArea>();

                    CWheelLoadApplicationAreaRow[] loadAreas = _csisWheelLoad.GetCWheelLoadApplicationAreaRows();
                    // A null result is treated like an empty set of child rows and leaves the list
                    // empty.
                    if (loadAreas != null)
                    {
                        foreach (CWheelLoadApplicationAreaRow row in loadAreas)
                        {
                            _loadApplicationAreas.Add(new WheelLoadApplicationArea(row));
                        }
                    }
                }

                return _loadApplicationAreas;
            }
        }

    }
}
