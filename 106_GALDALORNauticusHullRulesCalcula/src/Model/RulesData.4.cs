/*
 * Sets up default input values, exposes lazily created data tables and computes per-position load
 * case factors, hull girder loads and accelerations by calling rule-base classes.
 * InitDefaultValues fills a fresh string dictionary keyed by field name, with some entries taken
 * from breadth and draught fields that are read after GetCsisData. Each table property builds its
 * RelationalList on first read, passing this object and the property's own name, and returns that
 * same instance afterwards; LayerTable also collects the entries of FullLayerTable whose PlyIndex
 * equals CurrentPly. The load case and hull girder helpers choose between CSRHPrescriptiveRuleBase
 * and OBBEBEXPrescriptiveRuleBase from the ship's applicable rules. The three acceleration helpers
 * always call OBBEBEXPrescriptiveRuleBase and return zeros when it reports failure.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using System;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;
using System.Runtime.ExceptionServices;
using System.Security;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GenericDataBaseModel
    {

        /// <summary>
        /// Rebuilds DefaultValues from scratch on every call; each value is a string, either a bare
        /// number, a number with a " m" unit suffix, or the text form of another field of this
        /// object.
        /// </summary>
        public override void InitDefaultValues()
        {
            // A new dictionary per call lets this method run more than once: reusing the old one
            // would make Dictionary.Add throw ArgumentException on the first key already present.
            DefaultValues = new Dictionary<string, string>();
            // GetCsisData runs before the entries below that read mBreadth and mTSC, so those
            // entries take whatever values this instance holds once it returns.
            GetCsisData();
            // Every entry goes in through Add, so each key in this method has to be distinct; a
            // repeated key throws ArgumentException when the method runs and the entries after it
            // are never added.
            DefaultValues.Add("mRuNaval_fQSect5", "2");
            DefaultValues.Add("mLength", "2 m");
            // Both breadth entries copy the text produced by mBreadth's ToString, so they carry
            // whatever number format and unit that type writes.
            DefaultValues.Add("mBsuperstructure", this.mBreadth.ToString());
            DefaultValues.Add("mBslash", this.mBreadth.ToString());
            DefaultValues.Add("mN_years", "25");
            // Takes the same ToString text from mTSC, so this default follows the current draught
            // value rather than a fixed literal.
            DefaultValues.Add("mTDammage", this.mTSC.ToString());
            DefaultValues.Add("mRhoTank", "1.025");
            // Derived from the draught in meters: an mTSC of 8.5 m gives 8.5 + 0.76 = 9.26, stored
            // as "9.26 m"; double.ToString uses the current culture, so the decimal separator
            // follows the machine's settings.
            DefaultValues.Add("mH2SlashTank", (this.mTSC.ValueInMeter + 0.76).ToString() + " m");


            // From here on every entry is a fixed literal that reads no other field, so these
            // defaults are the same text on every call.
            DefaultValues.Add("mRy", "235");
            DefaultValues.Add("mRm", "400");
            DefaultValues.Add("mRuNaval_GammaM", "1.1");
            DefaultValues.Add("mGamma", "1.4");
            DefaultValues.Add("mnk", "0.0");

            DefaultValues.Add("mKcPillar", "1.0");
            DefaultValues.Add("mRuNaval_GammaLPillar", "1.5");
            DefaultValues.Add("mEModPillar", "206");

            // mRuYacht_SLSteps and mSLSteps receive the same literal under two separate keys;
            // changing one default leaves the other as it is.
            DefaultValues.Add("mRuYacht_SLSteps", "20");
            DefaultValues.Add("mSLSteps", "20");
            DefaultValues.Add("mSLAlpha", "30");
            DefaultValues.Add("mKsp", "1.0");
            DefaultValues.Add("mNWheels", "2");
            DefaultValues.Add("mFootPrint", "0.09");
            DefaultValues.Add("mPC", "3.5");
            DefaultValues.Add("mKsPillar", "1.0");
        }

        #region Relational Object Tables
        /// <summary>
        /// XmlSerializer skips this property. Like every table below, it is created on first read
        /// with this object as owner and the property name as its name string, and every later read
        /// returns the same instance, so callers may keep the reference.
        /// </summary>
        [XmlIgnore]
        public RelationalList<Rule_Load> SeaPressureTable
        {
            get
            {
                if (_seaPressureTable == null)
                {
                    // The string passed matches the property name; the other tables in this file
                    // keep the same pairing of backing field, property name and name string.
                    _seaPressureTable = new RelationalList<Rule_Load>(this, "SeaPressureTable");
                }

                return _seaPressureTable;
            }
        }

        /// <summary>
        /// Its own backing field and name string keep this list apart from SeaPressureTable even
        /// though both are built the same way.
        /// </summary>
        [XmlIgnore]
        public RelationalList<SeaPressureSurfaceCoefficients> SeaPressureSurfaceCoefficientsTable
        {
            get
            {
                if (_seaPressureSurfaceCoefficientsTable == null)
                {
                    _seaPressureSurfaceCoefficientsTable = new RelationalList<SeaPressureSurfaceCoefficients>(this, "SeaPressureSurfaceCoefficientsTable");
                }

                return _seaPressureSurfaceCoefficientsTable;
            }
        }

        /// <summary>
        /// Collection of Rule_Load objects that contains the data grids for rule based calculation of weather deck.
        /// </summary>
        /// <returns>
        /// Collection of Rule_Load objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<Rule_Load> RuNaval_DeckLoadTable
        {
            get
            {
                if (_ruNaval_DeckLoadTable == null)
                {
                    // Shares the element type Rule_Load with SeaPressureTable and the other load
                    // tables, but has its own backing field and its own name string.
                    _ruNaval_DeckLoadTable = new RelationalList<Rule_Load>(this, "RuNaval_DeckLoadTable");
                }
                return _ruNaval_DeckLoadTable;
            }
        }


        /// <summary>
        /// Collection of Rule_Load objects that contains the data grids for rule based calculation of weather deck wheel loads.
        /// </summary>
        /// <returns>
        /// Collection of Rule_Load objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<Rule_Load> RuNaval_DeckLoadWheelTable
        {
            get
            {
                if (_ruNaval_DeckLoadWheelTable == null)
                {
                    // Same element type as RuNaval_DeckLoadTable but a separate list, so the
                    // wheel-load rows are held apart from the plain deck-load rows.
                    _ruNaval_DeckLoadWheelTable = new RelationalList<Rule_Load>(this, "RuNaval_DeckLoadWheelTable");
                }
                return _ruNaval_DeckLoadWheelTable;
            }
        }

        /// <summary>
        /// Collection of Rule_Load objects that contains the data grids for rule based calculation of weather deck.
        /// </summary>
        /// <returns>
        /// Collection of Rule_Load objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<Rule_Load> RuYacht_DeckLoadTable
        {
            get
            {
                if (_ruYacht_DeckLoadTable == null)
                {
                    // Same element type as the RuNaval deck tables, but created with its own
                    // backing field and name string.
                    _ruYacht_DeckLoadTable = new RelationalList<Rule_Load>(this, "RuYacht_DeckLoadTable");
                }
                return _ruYacht_DeckLoadTable;
            }
        }


        /// <summary>
        /// Collection of Rule_Load objects that contains the data grids for rule based calculation of tank load sea.
        /// </summary>
        /// <returns>
        /// Collection of Rule_Load objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<Rule_Load> TankLoadTable
        {
            get
            {
                if (_tankLoadTable == null)
                {
                    // Fifth Rule_Load list in this file, again with its own backing field and name
                    // string.
                    _tankLoadTable = new RelationalList<Rule_Load>(this, "TankLoadTable");
                }
                return _tankLoadTable;
            }
        }

        /// <summary>
        /// Carries no XmlIgnore, unlike the tables above it, so XmlSerializer does not skip it on
        /// that account; apart from the this. qualifier it follows the same lazy pattern.
        /// </summary>
        public RelationalList<PointDefinition> SlammingPolyLineTable
        {
            get
            {
                if (this._slammingPolyLineTable == null)
                {
                    this._slammingPolyLineTable = new RelationalList<PointDefinition>(this, "SlammingPolyLineTable");
                }

                return this._slammingPolyLineTable;
            }
        }

        /// <summary>
        /// Collection of StiffenerResult objects, which hold stiffener results from rule based calculations.
        /// </summary>
        /// <returns>
        /// Collection of StiffenerResult objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<StiffenerResult> StiffenerTable
        {
            get
            {
                if (_stiffenerTable == null)
                {
                    // Built once with this object as owner; later reads return this same list of
                    // StiffenerResult entries.
                    _stiffenerTable = new RelationalList<StiffenerResult>(this, "StiffenerTable");
                }
                return _stiffenerTable;
            }
        }

        /// <summary>
        /// Collection of RuNaval_DesignStresses objects that contains the data grid for stem calculation sigma-xx.
        /// </summary>
        /// <returns>
        /// Collection of RuNaval_DesignStresses objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<RuNaval_DesignStresses> RuNaval_DesignStressesTable1
        {
            get
            {
                if (_ruNaval_DesignStressesTable1 == null)
                {
                    // RuNaval_DesignStressesTable1, RuNaval_DesignStressesTable2,
                    // RuNaval_DesignStressesBucklingTable and RuNaval_HullGirderLoadsTable share
                    // one element type; each getter keeps its own backing field, so filling one
                    // leaves the others untouched.
                    _ruNaval_DesignStressesTable1 = new RelationalList<RuNaval_DesignStresses>(this, "RuNaval_DesignStressesTable1");
                }
                return _ruNaval_DesignStressesTable1;
            }
        }

        /// <summary>
        /// Collection of RuNaval_DesignStresses objects that contains the data grid for stem calculation tau.
        /// </summary>
        /// <returns>
        /// Collection of RuNaval_DesignStresses objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<RuNaval_DesignStresses> RuNaval_DesignStressesTable2
        {
            get
            {
                if (_ruNaval_DesignStressesTable2 == null)
                {
                    // Same element type as RuNaval_DesignStressesTable1 but a separate list with
                    // its own name string.
                    _ruNaval_DesignStressesTable2 = new RelationalList<RuNaval_DesignStresses>(this, "RuNaval_DesignStressesTable2");
                }
                return _ruNaval_DesignStressesTable2;
            }
        }

        /// <summary>
        /// Collection of RuNaval_DesignStresses objects that contains the data grid for stem calculation for buckling.
        /// </summary>
        /// <returns>
        /// Collection of RuNaval_DesignStresses objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<RuNaval_DesignStresses> RuNaval_DesignStressesBucklingTable
        {
            get
            {
                if (_ruNaval_DesignStressesBucklingTable == null)
                {
                    _ruNaval_DesignStressesBucklingTable = new RelationalList<RuNaval_DesignStresses>(this, "RuNaval_DesignStressesBucklingTable");
                }
                return _ruNaval_DesignStressesBucklingTable;
            }
        }

        /// <summary>
        /// Collection of RuNaval_DesignStresses objects that contains the data grid for hull girder calculation.
        /// </summary>
        /// <returns>
        /// Collection of RuNaval_DesignStresses objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<RuNaval_DesignStresses> RuNaval_HullGirderLoadsTable
        {
            get
            {
                if (_ruNaval_HullGirderLoadsTable == null)
                {
                    // Hull girder rows reuse RuNaval_DesignStresses as their element type rather
                    // than a type of their own.
                    _ruNaval_HullGirderLoadsTable = new RelationalList<RuNaval_DesignStresses>(this, "RuNaval_HullGirderLoadsTable");
                }
                return _ruNaval_HullGirderLoadsTable;
            }
        }

        /// <summary>
        /// Collection of RuYacht_DesignStresses objects that contains the data grid for rule based calculation over all.
        /// </summary>
        /// <returns>
        /// Collection of RuYacht_DesignStresses objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<RuYacht_DesignStresses> RuYacht_DesignStressesTable
        {
            get
            {
                if (_ruYacht_DesignStressesTable == null)
                {
                    // Only RuYacht_DesignStresses list in this file; created on first read and
                    // reused afterwards.
                    _ruYacht_DesignStressesTable = new RelationalList<RuYacht_DesignStresses>(this, "RuYacht_DesignStressesTable");
                }
                return _ruYacht_DesignStressesTable;
            }
        }

        /// <summary>
        /// FibreTable and MatrixTable both hold FibreOrMatrixLine entries in separate lists;
        /// neither property carries XmlIgnore.
        /// </summary>
        public RelationalList<FibreOrMatrixLine> FibreTable
        {
            get
            {
                if (_fibreTable == null)
                {
                    _fibreTable = new RelationalList<FibreOrMatrixLine>(this, "FibreTable");
                }
                return _fibreTable;
            }
        }

        public RelationalList<FibreOrMatrixLine> MatrixTable
        {
            get
            {
                if (_matrixTable == null)
                {
                    _matrixTable = new RelationalList<FibreOrMatrixLine>(this, "MatrixTable");
                }
                return _matrixTable;
            }
        }
        
        /// <summary>
        /// No XmlIgnore here either; the list is created once and the same instance is returned on
        /// later reads.
        /// </summary>
        public RelationalList<PlyResult> PlyTable
        {
            get
            {
                if (_plyTable == null)
                {
                    _plyTable = new RelationalList<PlyResult>(this, "PlyTable");
                }
                return _plyTable;
            }
        }
        
        /// <summary>
        /// XmlSerializer skips this property; its value selects which ply's layers LayerTable
        /// collects out of FullLayerTable.
        /// </summary>
        [XmlIgnore]
        public int CurrentPly
        {
            get { return _currentPly; }
            set 
            {
                // Writing the value it already holds does nothing, so no change notifications are
                // raised for repeated assignments.
                if (_currentPly != value)
                {
                    _currentPly = value; 
                    RaisePropertyChanged("CurrentPly");
                    // A change also raises a notification under the name IsLayerTableReadOnly, so
                    // bindings on that name re-read it whenever the ply changes.
                    RaisePropertyChanged("IsLayerTableReadOnly");
                }
            }
        }
   
        /// <summary>
        /// Holds the layers of every ply together; LayerTable draws its entries from this list by
        /// PlyIndex, and unlike LayerTable it carries no XmlIgnore.
        /// </summary>
        public RelationalList<SingleLayer> FullLayerTable
        {
            get
            {

                if (_fullLayerTable == null)
                {
                    _fullLayerTable = new RelationalList<SingleLayer>(this, "FullLayerTable");
                }


                return _fullLayerTable;

            }
        }

        /// <summary>
        /// XmlSerializer skips this property, so only FullLayerTable among the two layer lists goes
        /// through serialization without being skipped by this attribute.
        /// </summary>
        [XmlIgnore]
        public RelationalList<SingleLayer> LayerTable
        {
            get
            {
                if (_layerTable == null)
                {
                    _layerTable = new RelationalList<SingleLayer>(this, "LayerTable");
                }

                // Filtering runs only while the list is empty; once it holds entries, later reads
                // return them unchanged, and this getter does not rebuild them when CurrentPly
                // changes.
                if (_layerTable.Count == 0)
                {
                    // Example: FullLayerTable entries with PlyIndex 0, 1, 1, 2 and CurrentPly 1
                    // yield the second and third entries, in that order; with no match the list
                    // stays empty and the scan repeats on the next read.
                    foreach (SingleLayer lSingleLayer in FullLayerTable)
                    {
                        // Plain integer equality, so only layers whose PlyIndex is exactly
                        // CurrentPly are added.
                        if (lSingleLayer.PlyIndex == CurrentPly)
                        {
                            _layerTable.Add(lSingleLayer);
                        }
                    }
                }
                return _layerTable;
            }
        }

        public RelationalList<FibreAndMatrixLine> FibreAndMatrixTable
        {
            get
            {
                if (_fibreAndMatrixTable == null)
                {
                    // Holds FibreAndMatrixLine entries, a different element type from the separate
                    // FibreTable and MatrixTable lists.
                    _fibreAndMatrixTable = new RelationalList<FibreAndMatrixLine>(this, "FibreAndMatrixTable");
                }
                return _fibreAndMatrixTable;
            }
        }

        /// <summary>
        /// Holds SingleCore entries, a different element type from the CoreLayer entries of
        /// CoreLayerTable.
        /// </summary>
        public RelationalList<SingleCore> CoreTable
        {
            get
            {
                // Like the other tables here, CoreTable is created once and the same instance is
                // returned on every later read.
                if (_CoreTable == null)
                {
                    _CoreTable = new RelationalList<SingleCore>(this, "CoreTable");
                }
                return _CoreTable;
            }
        }

        /// <summary>
        /// Seven properties here hold PlyLayer lists (inner, outer, inner skin, outer skin,
        /// vertical webs, web bonding and capping), each with its own backing field and name
        /// string.
        /// </summary>
        public RelationalList<PlyLayer> InnerLayerTable
        {
            get
            {
                if (_innerLayerTable == null)
                {
                    _innerLayerTable = new RelationalList<PlyLayer>(this, "InnerLayerTable");
                }
                return _innerLayerTable;
            }
        }
     
        public RelationalList<PlyLayer> OuterLayerTable
        {
            get
            {
                if (_outerLayerTable == null)
                {
                    _outerLayerTable = new RelationalList<PlyLayer>(this, "OuterLayerTable");
                }
                return _outerLayerTable;
            }
        }

        /// <summary>
        /// Holds CoreLayer entries; not marked XmlIgnore, like the other layer tables apart from
        /// LayerTable.
        /// </summary>
        public RelationalList<CoreLayer> CoreLayerTable
        {
            get
            {
                // CoreLayerTable follows the same rule as CoreTable: it is created once and the
                // same instance is returned on every later read.
                if (_coreLayerTable == null)
                {
                    _coreLayerTable = new RelationalList<CoreLayer>(this, "CoreLayerTable");
                }
                return _coreLayerTable;
            }
        }

        /// <summary>
        /// Only PadPlyLayer list in this file; created on first read and reused afterwards.
        /// </summary>
        public RelationalList<PadPlyLayer> PadLayerTable
        {
            get
            {

                if (_padLayerTable == null)
                {
                    _padLayerTable = new RelationalList<PadPlyLayer>(this, "PadLayerTable");
                }

                return _padLayerTable;
            }
        }

        public RelationalList<PlyLayer> InnerSkinLayerTable
        {
            get
            {
                // Same lazy pattern as InnerLayerTable, but a separate PlyLayer list under its own
                // name.
                if(_innerSkinLayerTable == null)
                {
                    _innerSkinLayerTable = new RelationalList<PlyLayer>(this, "InnerSkinLayerTable");
                }
                return _innerSkinLayerTable;
            }
        }

        public RelationalList<PlyLayer> OuterSkinLayerTable
        {
            get
            {
                if(_outerSkinLayerTable == null)
                {
                    _outerSkinLayerTable = new RelationalList<PlyLayer>(this, "OuterSkinLayerTable");
                }
                return _outerSkinLayerTable;
            }
        }
        public RelationalList<PlyLayer> WebsVerticalLayerTable
        {
            get
            {
                // Separate PlyLayer list for vertical webs, created on first read.
                if(_websVerticalLayerTable == null)
                {
                    _websVerticalLayerTable = new RelationalList<PlyLayer>(this, "WebsVerticalLayerTable");
                }
                return _websVerticalLayerTable;
            }
        }

        public RelationalList<PlyLayer> WebBondingLayerTable
        {
            get
            {
                if(_webBondingLayerTable == null)
                {
                    _webBondingLayerTable = new RelationalList<PlyLayer>(this, "WebBondingLayerTable");
                }
                return _webBondingLayerTable;
            }
        }

        /// <summary>
        /// Last of the seven PlyLayer lists; built once and returned unchanged on later reads.
        /// </summary>
        public RelationalList<PlyLayer> CappingLayerTable
        {
            get
            {
                if(_cappingLayerTable == null)
                {
                    _cappingLayerTable = new RelationalList<PlyLayer>(this, "CappingLayerTable");
                }
                return _cappingLayerTable;
            }
        }

        /// <summary>
        /// Collection of IACS_LCFs objects that contains the data values for rule based calculation.
        /// </summary>
        /// <returns>
        /// Collection of IACS_LCFs objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<IACS_LCFs> IACS_LCFsTableOneLine
        {
            get
            {
                if (_IACS_LCFsTableOneLine == null)
                {
                    // IACS_LCFsTableOneLine and IACS_LCFsTable share the element type IACS_LCFs
                    // but are separate lists under separate names.
                    _IACS_LCFsTableOneLine = new RelationalList<IACS_LCFs>(this, "IACS_LCFsTableOneLine");
                }
                return _IACS_LCFsTableOneLine;
            }
        }

        /// <summary>
        /// Collection of IACS_LCFs objects that contains the data values for rule based calculation.
        /// </summary>
        /// <returns>
        /// Collection of IACS_LCFs objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<IACS_LCFs> IACS_LCFsTable
        {
            get
            {
                if (_IACS_LCFsTable == null)
                {
                    // Created on first read with its own name string, apart from
                    // IACS_LCFsTableOneLine.
                    _IACS_LCFsTable = new RelationalList<IACS_LCFs>(this, "IACS_LCFsTable");
                }
                return _IACS_LCFsTable;
            }
        }

        /// <summary>
        /// Collection of IACS_Fnls objects that contains the data values for rule based calculation.
        /// </summary>
        /// <returns>
        /// Collection of IACS_Fnls objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<IACS_Fnls> IACS_FnlsTableOneLine
        {
            get
            {
                if (_IACS_FnlsTableOneLine == null)
                {
                    // IACS_FnlsTableOneLine and IACS_FnlsTable share the element type IACS_Fnls
                    // but are separate lists under separate names.
                    _IACS_FnlsTableOneLine = new RelationalList<IACS_Fnls>(this, "IACS_FnlsTableOneLine");
                }
                return _IACS_FnlsTableOneLine;
            }
        }

        /// <summary>
        /// Collection of IACS_Fnls objects that contains the data values for rule based calculation.
        /// </summary>
        /// <returns>
        /// Collection of IACS_Fnls objects
        /// </returns>		
        [XmlIgnore]
        public RelationalList<IACS_Fnls> IACS_FnlsTable
        {
            get
            {
                if (_IACS_FnlsTable == null)
                {
                    // Created on first read with its own name string, apart from
                    // IACS_FnlsTableOneLine.
                    _IACS_FnlsTable = new RelationalList<IACS_Fnls>(this, "IACS_FnlsTable");
                }
                return _IACS_FnlsTable;
            }
        }

        /// <summary>
        /// Returns one load combination factor for load type iType at position ifxL and dynamic
        /// load case idynLoadCaseNo; the draught, displacement, waterplane area, roll radius and
        /// metacentric height passed on are read from this object's mTLC, mDisplLC, mAwLC, mKrLC
        /// and mGMLC fields.
        /// </summary>
        private double IACS_LCF_OK(int iType,
            Ship iShipHM, double ifxL, double iTLC, double iDisplLC,
            bool iIsStrengthAssessment,
            CSRHSagHogEnum sagHog,
            int idynLoadCaseNo)
        {
            // A null ship data object or null ApplicableRules makes the condition false, so the
            // OBBEBEX rule base is used; only an explicit IsCsrH of true selects the CSRH rule
            // base.
            var ret = GetShipData()?.ApplicableRules?.IsCsrH ?? false
            ? CSRHPrescriptiveRuleBase.IACS_LCF_OK(
                iType, ShipHM, CSRHPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL),
                mTLC.ValueInMeter, mDisplLC, mAwLC, mKrLC, mGMLC,
                iIsStrengthAssessment, idynLoadCaseNo, sagHog)

            : OBBEBEXPrescriptiveRuleBase.IACS_LCF_OK(
                iType, ShipHM, OBBEBEXPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL),
                mTLC.ValueInMeter, mDisplLC, mAwLC, mKrLC, mGMLC,
                iIsStrengthAssessment, idynLoadCaseNo, sagHog);
            
            return ret;
        }

        /// <summary>
        /// Fills 22 load combination factors for one position by calling IACS_LCF_OK once per
        /// dynamic load case, numbered 1 to 22; all calls share the same type, position, assessment
        /// flag and sagHog.
        /// </summary>
        private void CalcOnePosition(double ifxL, int iCWVetc_Type, bool iIsStrengthAssessment,
            CSRHSagHogEnum sagHog,
            // ReSharper disable once SuggestBaseTypeForParameter
            out double oHSM1, out double oHSM2, out double oHSA1, out double oHSA2,
            out double oFSM1, out double oFSM2,
            out double oBSR1P, out double oBSR2P, out double oBSR1S, out double oBSR2S,
            out double oBSP1P, out double oBSP2P, out double oBSP1S, out double oBSP2S,
            out double oOST1P, out double oOST2P, out double oOST1S, out double oOST2S,
            out double oOSA1P, out double oOSA2P, out double oOSA1S, out double oOSA2S)
        {
           
            // Each call is independent and reads the same fields, so the order of these calls does
            // not change any result.
            oHSM1 = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 1);
            oHSM2 = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 2);
            oHSA1 = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 3);
            oHSA2 = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 4);
            oFSM1 = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 5);
            oFSM2 = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 6);
            // Outputs are tied to case numbers only by position: oBSR1P is case 7 and oBSP2S is
            // case 14, so swapping two out arguments at a call site swaps the results without any
            // error.
            oBSR1P = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 7);
            oBSR2P = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 8);
            oBSR1S = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 9);
            oBSR2S = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 10);
            oBSP1P = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 11);
            oBSP2P = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 12);
            oBSP1S = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 13);
            oBSP2S = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 14);
            // Cases 15 to 22 fill the eight oOS outputs in the order listed in the signature,
            // ending with oOSA2S as case 22.
            oOST1P = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 15);
            oOST2P = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 16);
            oOST1S = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 17);
            oOST2S = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 18);
            oOSA1P = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 19);
            oOSA2P = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 20);
            oOSA1S = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 21);
            oOSA2S = IACS_LCF_OK(
                iCWVetc_Type, ShipHM, ifxL,
                mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment,
                sagHog, 22);
        }

        /// <summary>
        /// Computes four hull girder values (oMWV, oQWV, oMWH, oMWT) at one position for one
        /// dynamic load case, choosing the rule base the same way as IACS_LCF_OK.
        /// </summary>
        private void CalcHullGirderOnePosition(double ifxL,
            bool iIsStrengthAssessment,
            int iDynLoadCaseNo,
            // ReSharper disable once SuggestBaseTypeForParameter
            out double oMWV, out double oQWV, out double oMWH, out double oMWT)
        {
            // Null ship data or null ApplicableRules falls through to the OBBEBEX branch.
            if (GetShipData()?.ApplicableRules?.IsCsrH ?? false)
            {
                // In this branch only the Mwv and Mwt calls receive mAwLC; the Qwv and Mwh calls
                // take one argument fewer.
                oMWV = CSRHPrescriptiveRuleBase.MwvLC_OK(ShipHM, CSRHPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL), mTLC.ValueInMeter, mDisplLC, mAwLC, iIsStrengthAssessment, iDynLoadCaseNo);
                oQWV = CSRHPrescriptiveRuleBase.QwvLC_OK(ShipHM, CSRHPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL), mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment, iDynLoadCaseNo);
                oMWH = CSRHPrescriptiveRuleBase.MwhLC_OK(ShipHM, CSRHPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL), mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment, iDynLoadCaseNo);
                oMWT = CSRHPrescriptiveRuleBase.MwtLC_OK(ShipHM, CSRHPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL), mTLC.ValueInMeter, mDisplLC, mAwLC, iIsStrengthAssessment, iDynLoadCaseNo);
            }
            else
            {
                // In this branch Mwv, Qwv and Mwt receive mAwLC and only Mwh does not, so the two
                // branches' argument lists differ and each has to match its own rule base's
                // signatures.
                oMWV = OBBEBEXPrescriptiveRuleBase.MwvLC_OK(ShipHM, OBBEBEXPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL), mTLC.ValueInMeter, mDisplLC, mAwLC, iIsStrengthAssessment, iDynLoadCaseNo);
                oQWV = OBBEBEXPrescriptiveRuleBase.QwvLC_OK(ShipHM, OBBEBEXPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL), mTLC.ValueInMeter, mDisplLC, mAwLC, iIsStrengthAssessment, iDynLoadCaseNo);
                oMWH = OBBEBEXPrescriptiveRuleBase.MwhLC_OK(ShipHM, OBBEBEXPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL), mTLC.ValueInMeter, mDisplLC, iIsStrengthAssessment, iDynLoadCaseNo);
                oMWT = OBBEBEXPrescriptiveRuleBase.MwtLC_OK(ShipHM, OBBEBEXPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL), mTLC.ValueInMeter, mDisplLC, mAwLC, iIsStrengthAssessment, iDynLoadCaseNo);
            }



            // A NaN from either rule base is replaced by 0, so callers get a number instead of
            // NaN, which would otherwise carry through every later sum or product.
            if (Double.IsNaN(oMWV))
            {
                oMWV = 0;
            }
            if (Double.IsNaN(oQWV))
            {
                oQWV = 0;
            }
            if (Double.IsNaN(oMWH))
            {
                oMWH = 0;
            }
            if (Double.IsNaN(oMWT))
            {
                oMWT = 0;
            }
        }

        /// <summary>
        /// Get intermediate accelerations for load case
        /// </summary>
        private void GetIntermediateAccelerations(double ifxL, double iy, double iz, bool iIsStrengthAssessment,
            out double oaPitchX, out double oaRollY, out double oaRollZ, out double oaPitchZ)
        {
            // Always uses the OBBEBEX rule base, whatever IsCsrH says, and passes the position as
            // L times ifxL instead of going through XdLToXp: with L of 200 m and ifxL of 0.5 the
            // rule base receives 100 m.
            if (OBBEBEXPrescriptiveRuleBase.GetIntermediateAccelerations(ShipHM,
                    ShipHM.MainDimensions.L * ifxL, iy, iz,
                    mTLC.ValueInMeter, mDisplLC, mAwLC, mKrLC, mGMLC, iIsStrengthAssessment,
                    out double a, out double b, out double e, out double g))
            {
                oaPitchX = a;
                oaRollY = b;
                oaRollZ = e;
                oaPitchZ = g;
            }
            else
            {
                // When the rule base returns false all four accelerations are 0, so a failed
                // lookup looks the same to callers as zero acceleration.
                oaPitchX = 0;
                oaRollY = 0;
                oaRollZ = 0;
                oaPitchZ = 0;
            }
        }

        /// <summary>
        /// Get envelope accelerations for load case
        /// </summary>
        private void GetEnvelopeAccelerations(double ifxL, double iy, double iz, bool iIsStrengthAssessment,
            out double oaXenv, out double oaYenv, out double oaZenv)
        {
            // Same position handling and OBBEBEX-only rule base as GetIntermediateAccelerations,
            // returning three envelope components instead of four.
            if (OBBEBEXPrescriptiveRuleBase.GetEnvelopeAccelerations(ShipHM,
                    ShipHM.MainDimensions.L * ifxL, iy, iz,
                    mTLC.ValueInMeter, mDisplLC, mAwLC, mKrLC, mGMLC, iIsStrengthAssessment,
                    out double a, out double b, out double e))
            {
                oaXenv = a;
                oaYenv = b;
                oaZenv = e;
            }
            else
            {
                // On a false return all three envelope components become 0.
                oaXenv = 0;
                oaYenv = 0;
                oaZenv = 0;
            }
        }

        /// <summary>
        /// Get EDW accelerations
        /// </summary>
        private void GetEDWAccelerations(double ifxL, double iy, double iz, bool iIsStrengthAssessment, int iDynLoadCaseNo,
            out double oaX, out double oaY, out double oaZ)
        {
            // Same position handling as the other acceleration helpers, with the dynamic load case
            // number passed on as well.
            if (OBBEBEXPrescriptiveRuleBase.GetEDWAccelerations(ShipHM,
                    ShipHM.MainDimensions.L * ifxL, iy, iz,
                    mTLC.ValueInMeter, mDisplLC, mAwLC, mKrLC, mGMLC, iIsStrengthAssessment, iDynLoadCaseNo,
                    out double a, out double b, out double e))
            {
                // ReSharper disable SuggestBaseTypeForParameter
                oaX = a;
                oaY = b;
                oaZ = e;
                // ReSharper restore SuggestBaseTypeForParameter
            }
            else
            {
                // On a false return all three components become 0, so callers cannot tell failure
                // from zero acceleration.
                oaX = 0;
                oaY = 0;
                oaZ = 0;
            }
        }

        #endregion
    }
}
