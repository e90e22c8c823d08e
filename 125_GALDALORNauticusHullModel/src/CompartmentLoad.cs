/*
 * Wraps one compartment-load record from the CSIS dataset and exposes its fields as plain values
 * for the rest of the hull model. Each getter reads the record through CompartmentLoadsDSF on
 * first use, stores the result in a nullable backing field and returns the stored value
 * afterwards. The Is…Load flags all derive from LoadType, so the load type decides the
 * classification. A null record yields neutral defaults: Undefined, 0.0, false or an empty string.
 * The class declares no constructor, so derived classes must assign the record and ship before
 * values are read.
 */
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Abstract base; subclasses supply _compartmentLoad and _ship, and every lazy getter below
    /// depends on that record being set before its first read.
    /// </summary>
    public abstract class CompartmentLoad
    {
        #region Private Member Variables 

        /// <summary>
        /// Source record for all lazy getters; null is allowed and gives the defaults.
        /// </summary>
        protected GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompLoad _compartmentLoad;
        /// <summary>
        /// Passed to UtilityMethods when resolving CompartmentName from CompartmentReference.
        /// </summary>
        protected Ship _ship;

        /// <summary>
        /// Each nullable cache stays unset until its getter runs once; after that, replacing
        /// _compartmentLoad does not refresh it.
        /// </summary>
        private CompLoadTypeEnum? _LoadType;
        private string _loadTypeString; 
        private double? _fillingHeight;
        private double? _bulkCargoMass;
        private double? _density;
        private double? _angleOfRepose;
        private double? _permeability;
        private double? _centreOfGravity;
        private string _compartmentReference;
        private bool? _isBulkCargoLoad; 
        private bool? _isWaterBallastLoad; 
        private bool? _isOilCargoLoad; 

        #endregion

	    public Ship Ship
	    {
		    get { return _ship; }
		    set { _ship = value; }
	    }

        /// <summary>
        /// Read from the record on first access, or Undefined when no record exists; the result is
        /// then kept for later reads.
        /// </summary>
        public CompLoadTypeEnum LoadType
        {
            get
            {
                if (!_LoadType.HasValue)
                {
                    if (_compartmentLoad == null)
                    {
                        _LoadType = CompLoadTypeEnum.Undefined;
                    }
                    else
                    {
                        // CompartmentLoadsDSF returns a value that is cast here to
                        // CompLoadTypeEnum.
                        _LoadType = (CompLoadTypeEnum)CompartmentLoadsDSF.GetCSISCompartmentLoadType(_compartmentLoad);
                    }
                }
                return _LoadType.Value;
            }
            // Setting a value replaces the cache, but IsBulkCargoLoad, IsWaterBallastLoad and
            // IsOilCargoLoad keep whatever they computed from the earlier load type.
            set { _LoadType = value; }
        }
        public int LoadTypeInt
        {
            get
            {
                // Numeric form of LoadType, so it triggers the same lazy read.
                return (int)LoadType;
            }
        }
        public string LoadTypeString
        {
            get
            {
                // Cached only once it holds non-whitespace text; the enum name of LoadType is
                // stored.
                if (string.IsNullOrWhiteSpace(_loadTypeString))
                {
                    if (_compartmentLoad == null)
                    {
                        _loadTypeString = "None";
                    }

                    _loadTypeString = LoadType.ToString();
                }
                return _loadTypeString;
            }
        }
        public double FillingHeight
        {
            get 
            {
                // Lazy read, with 0.0 when no record exists; BulkCargoMass, Density, AngleOfRepose
                // and Permeability follow the same pattern.
                if (!_fillingHeight.HasValue)
                {
                    _fillingHeight = _compartmentLoad != null ? CompartmentLoadsDSF.GetCSISCompartmentLoadFillingHeight(_compartmentLoad) : 0.0;
                }
                return _fillingHeight.Value; 
            }
        }
        public double BulkCargoMass
        {
            get
            {
                if (!_bulkCargoMass.HasValue)
                {
                    _bulkCargoMass = _compartmentLoad != null ? CompartmentLoadsDSF.GetCSISCompartmentLoadBulkCargoMass(_compartmentLoad) : 0.0; 
                }
                return _bulkCargoMass.Value;
            }
        }
        public double Density
        {
            get
            {
                if (!_density.HasValue)
                {
                    _density = _compartmentLoad != null ? CompartmentLoadsDSF.GetCSISCompartmentLoadDensity(_compartmentLoad) : 0.0; 
                }
                return _density.Value;
            }
        }
        public double AngleOfRepose
        {
            get
            {
                if (!_angleOfRepose.HasValue)
                {
                    _angleOfRepose = _compartmentLoad != null ? CompartmentLoadsDSF.GetCSISCompartmentLoadAngleOfRepose(_compartmentLoad) : 0.0; 
                }
                return _angleOfRepose.Value;
            }
        }
        public double Permeability
        {
            get
            {
                if (!_permeability.HasValue)
                {
                    _permeability = _compartmentLoad != null ? CompartmentLoadsDSF.GetCSISCompartmentLoadPermeability(_compartmentLoad) : 0.0;
                }
                return _permeability.Value;
            }
        }
        /// <summary>
        /// Only the X coordinate is cached, in _centreOfGravity.
        /// </summary>
        public double CentreOfGravityX
        {
            get
            {
                if (!_centreOfGravity.HasValue)
                {
                    _centreOfGravity = _compartmentLoad != null ? CompartmentLoadsDSF.GetCSISCompartmentLoadCentreOfGarvityX(_compartmentLoad) : 0.0; 
                }
                return _centreOfGravity.Value;
            }
        }
        public double CentreOfGravityY
        {
            get
            {
                // Y, and Z below, have no cache and call CompartmentLoadsDSF on every read.
                return _compartmentLoad != null ? CompartmentLoadsDSF.GetCSISCompartmentLoadCentreOfGarvityY(_compartmentLoad) : 0.0;
            }
        }
        public double CentreOfGravityZ
        {
            get
            {
                return _compartmentLoad != null ? CompartmentLoadsDSF.GetCSISCompartmentLoadCentreOfGarvityZ(_compartmentLoad) : 0.0;
            }
        }
        public string CompartmentReference
        {
            get
            {
                // An empty result fails this test, so a missing reference is looked up again on
                // each read.
                if (string.IsNullOrWhiteSpace(_compartmentReference))
                {
                    if (_compartmentLoad == null)
                    {
                        _compartmentReference = string.Empty;
                    }
                    else
                    {
                        // The typed row's null test comes first because the rCompartment column
                        // may hold no value.
                        if (_compartmentLoad.IsrCompartmentNull())
                        {
                            _compartmentReference = string.Empty;
                        }
                        else
                        {
                            _compartmentReference = _compartmentLoad.rCompartment;
                        }
                    }
                }
                return _compartmentReference;
            }
        }
        /// <summary>
        /// Exposes the underlying record unchanged, possibly null.
        /// </summary>
        public GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompLoad CSISCompartmentLoad
        {
            get { return _compartmentLoad; }
        }
        public string CompartmentName
        {
            get
            {
                // Not cached: looked up from the ship on every read using CompartmentReference.
                return UtilityMethods.GetCompartmentNameFromId(_ship, CompartmentReference);
            }
        }
        public bool IsBulkCargoLoad
        {
            get
            {
                if (!_isBulkCargoLoad.HasValue)
                {
                    if (_compartmentLoad == null)
                    {
                        _isBulkCargoLoad = false;
                    }

                    CompLoadTypeEnum loadType = LoadType;

                    // The listed bulk kinds and CO2 count as bulk cargo, so BulkOre gives true,
                    // while WB gives false here but true in IsWaterBallastLoad.
                    switch (loadType)
                    {
                        case CompLoadTypeEnum.BulkGrain:
                        case CompLoadTypeEnum.BulkOre:
                        case CompLoadTypeEnum.BulkMixedDoubleSymmetric:
                        case CompLoadTypeEnum.BulkMixedSingleSymmetric:
                        case CompLoadTypeEnum.BulkMixedAsymmetric:
                        case CompLoadTypeEnum.CO2:
                            _isBulkCargoLoad = true;
                            break;
                        default:
                            _isBulkCargoLoad = false;
                            break;
                    }
                }
                return _isBulkCargoLoad.Value;
            }
        }
        public bool IsWaterBallastLoad
        {
            get
            {
                if (!_isWaterBallastLoad.HasValue)
                {
                    if (_compartmentLoad == null)
                    {
                        _isWaterBallastLoad = false;
                    }
                    CompLoadTypeEnum loadType = LoadType;

                    // True only for the WB load type.
                    _isWaterBallastLoad = loadType == CompLoadTypeEnum.WB ? true : false;                                     
                }
                return _isWaterBallastLoad.Value;
            }
        }
        public bool IsOilCargoLoad
        {
            get
            {
                if (!_isOilCargoLoad.HasValue)
                {
                    if (_compartmentLoad == null)
                    {
                        _isOilCargoLoad = false;
                    }
                    CompLoadTypeEnum loadType = LoadType;

                    // True only for the Oil load type; a record whose type is Undefined gives
                    // false in all three flags.
                    _isOilCargoLoad = loadType == CompLoadTypeEnum.Oil ? true : false;
                }
                return _isOilCargoLoad.Value;
            }
        }
    }
}
