/*
 * Holds one part of the RudderData model: change-checked inputs for the neck bearing and for the
 * cone coupling (Do-To) section, with their material data, plus sub-models that are created on
 * first use and bound to this instance. Each scalar setter returns early when the new value equals
 * the stored one; otherwise it passes the field, the value and a lambda naming the property to the
 * base class's SetValue. The k-factor getters do not return stored values. PintNeckK and
 * BearingNeckK ask RudderRulesInterface.GetMaterialK for their yield strength, and StockPintleK0,
 * HubK0 and ConeKeyK0 call a rule-base k routine, so each read follows its REH property.
 * CreateNeckBearingMaterialList turns the neck material properties into a two-row table and
 * registers it in a dictionary the caller supplies. The caption properties pick their wording from
 * Is202107.
 */
#region  using directives

using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;

#endregion

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public partial class RudderData : GenericDataBaseModel
    {


        /// <summary>
        /// XmlIgnore leaves this property out of XmlSerializer output, so its value is not written
        /// with the public read/write properties of RudderData.
        /// </summary>
        [XmlIgnore]
        public string ConeTaper2
        {
            get { return _coneTaper2; }
            set
            {
                // String == compares contents, so assigning an equal string, or null over null,
                // stops here and never reaches SetValue.
                if (value == _coneTaper2) return;
                SetValue(ref _coneTaper2, value, () => ConeTaper2);
            }
        }

        [XmlIgnore]
        public double SlugdgReq2
        {
            get { return _slugdgReq2; }
            set
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN over a
                // stored NaN is also skipped rather than passed to SetValue again.
                if (value.Equals(_slugdgReq2)) return;
                SetValue(ref _slugdgReq2, value, () => SlugdgReq2);
            }
        }

        [XmlIgnore]
        public double SlughnReq2
        {
            get { return _slughnReq2; }
            set
            {
                if (value.Equals(_slughnReq2)) return;
                SetValue(ref _slughnReq2, value, () => SlughnReq2);
            }
        }

        [XmlIgnore]
        public double SlugdnReq2
        {
            get { return _slugdnReq2; }
            set
            {
                if (value.Equals(_slugdnReq2)) return;
                SetValue(ref _slugdnReq2, value, () => SlugdnReq2);
            }
        }

        [XmlIgnore]
        public RudderDesignModel RudderDesignModel
        {
            get
            {
                // The sub-model is built only on the first read and gets this RudderData in its
                // constructor, so it works against this instance; later reads return the same
                // object until the setter replaces it.
                if (_rudderDesignModel == null)
                {
                    _rudderDesignModel = new RudderDesignModel(this);
                }
                return _rudderDesignModel;
            }
            set
            {
                // The setter has no change check and does not call SetValue; it just stores the
                // reference. Assigning null makes the next read construct a fresh model from this
                // instance.
                _rudderDesignModel = value;
            }
        }

        [XmlIgnore]
        public SummaryInputDesignLoadsModel SummaryOfInputAndDesignLoadsModel
        {
            get
            {
                // Follows the same create-on-first-read rule as RudderDesignModel, with its own
                // backing field.
                if (_summaryOfInputAndDesignLoadsModel == null)
                {
                    _summaryOfInputAndDesignLoadsModel = new SummaryInputDesignLoadsModel(this);
                }
                return _summaryOfInputAndDesignLoadsModel;
            }
            set
            {
                _summaryOfInputAndDesignLoadsModel = value;
            }
        }

        [XmlIgnore]
        public SummaryInputDesignLoadsModelGDC SummaryOfInputAndDesignLoadsModelGDC
        {
            get
            {
                // This model has its own field and type, separate from
                // SummaryOfInputAndDesignLoadsModel, so reading one never creates or replaces the
                // other.
                if (_summaryOfInputAndDesignLoadsModelGDC == null)
                {
                    _summaryOfInputAndDesignLoadsModelGDC = new SummaryInputDesignLoadsModelGDC(this);
                }
                return _summaryOfInputAndDesignLoadsModelGDC;
            }
            set
            {
                _summaryOfInputAndDesignLoadsModelGDC = value;
            }
        }

        [XmlIgnore]
        public RudderBendingModel RudderBendingModel
        {
            get
            {
                if (_rudderBendingModel == null)
                {
                    _rudderBendingModel = new RudderBendingModel(this);
                }
                return _rudderBendingModel;
            }
            set
            {
                _rudderBendingModel = value;
            }
        }

        [XmlIgnore]
        public RudderStockModel RudderStockModel
        {
            get
            {
                if (_rudderStockModel == null)
                {
                    _rudderStockModel = new RudderStockModel(this);
                }
                return _rudderStockModel;
            }
            set
            {
                _rudderStockModel = value;
            }
        }

        [XmlIgnore]
        public RudderShaftModel RudderShaftModel
        {
            get
            {
                if (_rudderShaftModel == null)
                {
                    _rudderShaftModel = new RudderShaftModel(this);
                }
                return _rudderShaftModel;
            }
            set
            {
                _rudderShaftModel = value;
            }
        }

        [XmlIgnore]
        public RudderPlatingGeneralModel RudderPlatingGeneralModel
        {
            get
            {
                if (_rudderPlatingGeneralModel == null)
                {
                    _rudderPlatingGeneralModel = new RudderPlatingGeneralModel(this);
                }
                return _rudderPlatingGeneralModel;
            }
            set
            {
                _rudderPlatingGeneralModel = value;
            }
        }

        [XmlIgnore]
        public ConnectionsWithSolidPartsModel ConnectionsWithSolidPartsModel
        {
            get
            {
                if (_connectionsWithSolidPartsModel == null)
                {
                    _connectionsWithSolidPartsModel = new ConnectionsWithSolidPartsModel(this);
                }
                return _connectionsWithSolidPartsModel;
            }
            set
            {
                _connectionsWithSolidPartsModel = value;
            }
        }

        [XmlIgnore]
        public RudderStockToRudderCouplingModel RudderStockToRudderCouplingModel
        {
            get
            {
                if (_rudderStockToRudderCouplingModel == null)
                {
                    _rudderStockToRudderCouplingModel = new RudderStockToRudderCouplingModel(this);
                }
                return _rudderStockToRudderCouplingModel;
            }
            set
            {
                _rudderStockToRudderCouplingModel = value;
            }
        }

        [XmlIgnore]
        public RudderTrunkModel RudderTrunkModel
        {
            get
            {
                if (_rudderTrunkModel == null)
                {
                    _rudderTrunkModel = new RudderTrunkModel(this);
                }
                return _rudderTrunkModel;
            }
            set
            {
                _rudderTrunkModel = value;
            }
        }

        [XmlIgnore]
        public HornPintleCouplingModel HornPintlePintleCouplingModel
        {
            get
            {
                // The property is named HornPintlePintleCouplingModel while its type is
                // HornPintleCouplingModel; bindings and callers must use the property name as
                // written.
                if (_hornPintlePintleCouplingModel == null)
                {
                    _hornPintlePintleCouplingModel = new HornPintleCouplingModel(this);
                }
                return _hornPintlePintleCouplingModel;
            }
            set
            {
                _hornPintlePintleCouplingModel = value;
            }
        }

        [XmlIgnore]
        public SternPintleCouplingModel SternPintleCouplingModel
        {
            get
            {
                if (_sternPintleCouplingModel == null)
                {
                    _sternPintleCouplingModel = new SternPintleCouplingModel(this);
                }
                return _sternPintleCouplingModel;
            }
            set
            {
                _sternPintleCouplingModel = value;
            }
        }

        [XmlIgnore]
        public HeelPintleCouplingModel HeelPintleCouplingModel
        {
            get
            {
                if (_heelPintleCouplingModel == null)
                {
                    _heelPintleCouplingModel = new HeelPintleCouplingModel(this);
                }
                return _heelPintleCouplingModel;
            }
            set
            {
                _heelPintleCouplingModel = value;
            }
        }

        [XmlIgnore]
        public HorizontalFlangeCouplingModel HorizontalFlangeCouplingModel
        {
            get
            {
                if (_horizontalFlangeCouplingModel == null)
                {
                    _horizontalFlangeCouplingModel = new HorizontalFlangeCouplingModel(this);
                }
                return _horizontalFlangeCouplingModel;
            }
            set
            {
                _horizontalFlangeCouplingModel = value;
            }
        }

        [XmlIgnore]
        public NeckBearingModel NeckBearingModel
        {
            get
            {
                if (_neckBearingModel == null)
                {
                    _neckBearingModel = new NeckBearingModel(this);
                }
                return _neckBearingModel;
            }
            set
            {
                _neckBearingModel = value;
            }
        }

        [XmlIgnore]
        public UpperBearingModel UpperBearingModel
        {
            get
            {
                if (_upperBearingModel == null)
                {
                    _upperBearingModel = new UpperBearingModel(this);
                }
                return _upperBearingModel;
            }
            set
            {
                _upperBearingModel = value;
            }
        }

        [XmlIgnore]
        public SternPintleBearingModel SternPintleBearingModel
        {
            get
            {
                if (_sternPintleBearingModel == null)
                {
                    _sternPintleBearingModel = new SternPintleBearingModel(this);
                }
                return _sternPintleBearingModel;
            }
            set
            {
                _sternPintleBearingModel = value;
            }
        }

        [XmlIgnore]
        public HornPintleBearingModel HornPintleBearingModel
        {
            get
            {
                if (_hornPintleBearingModel == null)
                {
                    _hornPintleBearingModel = new HornPintleBearingModel(this);
                }
                return _hornPintleBearingModel;
            }
            set
            {
                _hornPintleBearingModel = value;
            }
        }

        [XmlIgnore]
        public HeelPintleBearingModel HeelPintleBearingModel
        {
            get
            {
                if (_heelPintleBearingModel == null)
                {
                    _heelPintleBearingModel = new HeelPintleBearingModel(this);
                }
                return _heelPintleBearingModel;
            }
            set
            {
                _heelPintleBearingModel = value;
            }
        }

        [XmlIgnore]
        public RudderHornModel RudderHornModel
        {
            get
            {
                if (_rudderHornModel == null)
                {
                    _rudderHornModel = new RudderHornModel(this);
                }
                return _rudderHornModel;
            }
            set
            {
                _rudderHornModel = value;
            }
        }

        [XmlIgnore]
        public SolePieceModel SolePieceModel
        {
            get
            {
                if (_solePieceModel == null)
                {
                    _solePieceModel = new SolePieceModel(this);
                }
                return _solePieceModel;
            }
            set
            {
                _solePieceModel = value;
            }
        }

        [XmlIgnore]
        public RulesInfoModel RulesInfoModel
        {
            get
            {
                if (_rulesInfoModel == null)
                {
                    // Like the other sub-model getters, this one is not locked. Two concurrent
                    // first reads could each build an instance, and the last assignment would be
                    // kept.
                    _rulesInfoModel = new RulesInfoModel(this);
                }
                return _rulesInfoModel;
            }
            set
            {
                _rulesInfoModel = value;
            }
        }

        [XmlIgnore]
        public RudderBladePlatingModel RudderBladePlatingModel
        {
            get
            {
                if (_rudderBladePlatingModel == null)
                {
                    _rudderBladePlatingModel = new RudderBladePlatingModel(this);
                }
                return _rudderBladePlatingModel;
            }
            set
            {
                _rudderBladePlatingModel = value;
            }
        }

        [XmlIgnore]
        public RudderBladeConnectionsModel RudderBladeConnectionsModel
        {
            get
            {
                if (_rudderBladeConnectionsModel == null)
                {
                    _rudderBladeConnectionsModel = new RudderBladeConnectionsModel(this);
                }
                return _rudderBladeConnectionsModel;
            }
            set
            {
                _rudderBladeConnectionsModel = value;
            }
        }

        #region Neck bearing of a solid stock
        // {% id='_pint_neck_pm' scope='table' cell='Neck bearing' col='Pm' label='Maximum surface pressure for StB49' %}
        public double PintNeckPm
        {
            // This property has a public getter and setter and no XmlIgnore, so XmlSerializer
            // includes it, unlike the sub-model properties above.
            get { return _pintNeckPm; }
            set
            {
                if (value.Equals(_pintNeckPm)) return;
                SetValue(ref _pintNeckPm, value, () => PintNeckPm);
            }
        }


        [XmlIgnore]
        public string PintNeckPmCaption
        {
            get
            {
                // The caption is computed on each read from Is202107 and has no backing field or
                // setter, so that flag alone decides which wording is shown.
                if (Is202107)
                {
                    return "Allowable surface pressure, bushing";
                }
                return "Max surface pressure";
            }
        }
        // {% endid %}

        // {% id='_pint_neck_p' scope='table' cell='Neck bearing' col='P' label='Surface pressure, neck bearing' %}
        public double PintNeckP
        {
            get { return _pintNeckP; }
            set
            {
                if (value.Equals(_pintNeckP)) return;
                SetValue(ref _pintNeckP, value, () => PintNeckP);
            }
        }
        // {% endid %}

        // {% id='_pint_neck_dbn' scope='table' cell='Neck bearing' col='D' label='Diameter of neck' %}
        public string PintNeckDbExpression { get { return (PintNeckDb).Expression; } set { (PintNeckDb).Expression = value; } }
        // {% endid %}

        // {% id='_pint_neck_k' scope='table' cell='Neck bearing' col='k' label='k-factor, adjust based on material' %}
        public double PintNeckK
        {
            get
            {
                // The result is recomputed on every read from the current PintNeckREH. The k shown
                // for the pintle therefore always follows the yield strength now stored.
                return RudderRulesInterface.GetMaterialK(PintNeckREH);
            }
            set
            {
                if (value.Equals(_pintNeckK)) return;
                SetValue(ref _pintNeckK, value, () => PintNeckK);

            }
        }
        // {% endid %}

        // {% id='_pint_neck_reh' scope='table' cell='Neck bearing' col='ReH' label='Material yield strength' %}
        public double PintNeckREH
        {
            get
            {
                // A plain stored value. PintNeckK and the pintle row of
                // CreateNeckBearingMaterialList both read it, so changing it changes the k and ReH
                // shown for the pintle.
                return _pintNeckREH;
            }
            set
            {
                if (value.Equals(_pintNeckREH)) return;
                SetValue(ref _pintNeckREH, value, () => PintNeckREH);

            }
        }
        // {% endid %}

        // {% id='_pint_neck_yield' scope='table' cell='Neck bearing' col='opt' label='Material name and grade' %}
        public string PintNeckOption
        {
            get { return _pintNeckOption; }
            set
            {
                // Free text that CreateNeckBearingMaterialList copies into the Descr column of the
                // pintle row.
                if (value == _pintNeckOption) return;
                SetValue(ref _pintNeckOption, value, () => PintNeckOption);
            }
        }
        // {% endid %}

        // {% id='_pint_neck_optiontag' scope='object' label='The radio button text' %}
        public int Pint_NeckOptionTag
        {
            get { return _pintNeckOptionTag; }
            set
            {
                // The setter stores any int; this code does not check it against a range of valid
                // tags.
                if (value.Equals(_pintNeckOptionTag)) return;
                SetValue(ref _pintNeckOptionTag, value, () => Pint_NeckOptionTag);
            }
        }
        // {% endid %}

        // {% id='_pint_neck_material' scope='table'  cell='Material data' col='Material' label='Material name and grade' %}
        public string PintNeckYield
        {
            get { return _pintNeckYield; }
            set
            {
                // Used as the Material column of the pintle row in CreateNeckBearingMaterialList.
                if (value == _pintNeckYield) return;
                SetValue(ref _pintNeckYield, value, () => PintNeckYield);
            }
        }
        // {% endid %}

        // {% id='_brg_neck_k' scope='table' cell='Material data' col='k' label='k-factor, adjust based on material' %}
        public double BearingNeckK
        {
            get
            {
                // The same recipe as PintNeckK, applied to BearingNeckREH, so the bearing's k
                // follows the bearing's own yield strength and not the pintle's.
                return RudderRulesInterface.GetMaterialK(BearingNeckREH);
            }
            set
            {
                if (value.Equals(_bearingNeckK)) return;
                SetValue(ref _bearingNeckK, value, () => BearingNeckK);

            }
        }
        // {% endid %}

        // {% id='_brg_neck_reh' scope='table' cell='Material data' col='ReH' label='Material yield strength' %}
        public double BearingNeckREH
        {
            get { return _bearingNeckREH; }
            set
            {
                // Feeds both BearingNeckK and the ReH column of the bearing row in the material
                // table.
                if (value.Equals(_bearingNeckREH)) return;
                SetValue(ref _bearingNeckREH, value, () => BearingNeckREH);

            }
        }
        // {% endid %}

        // {% id='_brg_neck_yield' scope='table' cell='Material data' col='opt' label='Material name and grade' %}
        public string BearingNeckOption
        {
            get { return _bearingNeckOption; }
            set
            {
                if (value == _bearingNeckOption) return;
                SetValue(ref _bearingNeckOption, value, () => BearingNeckOption);
            }
        }
        // {% endid %}


        // {% id='_brg_neck_optiontag' scope='object' label='Selected row in neck bearing lookup table' %}
        public int BeaNeckOptionTag
        {
            get { return _beaNeckOptionTag; }
            set
            {
                if (value.Equals(_beaNeckOptionTag)) return;
                SetValue(ref _beaNeckOptionTag, value, () => BeaNeckOptionTag);
            }
        }
        // {% endid %}

        public string BearingNeckYield
        {
            get { return _bearingNeckYield; }
            set
            {
                // Used as the Material column of the bearing row in CreateNeckBearingMaterialList.
                // This property has no id marker, unlike the neighbouring properties.
                if (value == _bearingNeckYield) return;
                SetValue(ref _bearingNeckYield, value, () => BearingNeckYield);
            }
        }

        /// <summary>
        /// Builds the neck-bearing material table with one pintle row followed by one bearing row.
        /// Each row gets material name, ReH, k and option text from the matching properties, and
        /// the list is stored in uTableList under a fixed key.
        /// </summary>
        public void CreateNeckBearingMaterialList(Dictionary<string, object> uTableList)
        {
            // Here the two RudderDataElement objects are used only for number formatting. When
            // PropertyDecimals has a value, StringFormat is applied with string.Format; otherwise
            // the plain ToString of the double is used.
            RudderDataElement rudderElementK = new RudderDataElement(this, "K");
            RudderDataElement rudderElementReH = new RudderDataElement(this, "REH");


            // The k values are read through PintNeckK and BearingNeckK, so each row shows k
            // freshly derived from the REH value in the same row.
            ICollection<CMaterialData> tmpLstDataSource = new List<CMaterialData>
            {
               new CMaterialData(){ Item = Resources.RH_Pintle, Material = PintNeckYield, ReH= rudderElementReH.PropertyDecimals.HasValue? string.Format(rudderElementReH.StringFormat, PintNeckREH): PintNeckREH.ToString(),
                                    k = rudderElementK.PropertyDecimals.HasValue? string.Format(rudderElementK.StringFormat, PintNeckK): PintNeckK.ToString() ,Descr= PintNeckOption },
               new CMaterialData(){ Item = Resources.RH_Bearing, Material = BearingNeckYield, ReH= rudderElementReH.PropertyDecimals.HasValue? string.Format(rudderElementReH.StringFormat, BearingNeckREH): BearingNeckREH.ToString(),
                                    k = rudderElementK.PropertyDecimals.HasValue? string.Format(rudderElementK.StringFormat, BearingNeckK): BearingNeckK.ToString() ,Descr=BearingNeckOption },
            };
            // Dictionary.Add throws ArgumentException if the key is already present. Calling this
            // method twice with the same dictionary fails on the second call unless the entry is
            // removed first.
            uTableList.Add("RudderData%NeckBearingMaterialList", tmpLstDataSource);
        }

        // {% id='_pint_neck_ok2print' scope='table' cell="" col="OK" label='Fulfilment?' %}
        public bool PintNeckOk2Print
        {
            get { return _pintNeckOk2Print; }
            set
            {
                // This flag is only stored here; nothing in this part computes it from the
                // pressures or the criterion values below.
                if (value.Equals(_pintNeckOk2Print)) return;
                SetValue(ref _pintNeckOk2Print, value, () => PintNeckOk2Print);

            }
        }
        // {% endid %}

        // {% id='_pint_neck_reqab' scope='table' cell='Surface pressure criterion' col='Ab' label='is in range 24-34 mm' %}
        public double PintNeckReqAb
        {
            get { return _pintNeckReqAb; }
            set
            {
                // The setter stores any value. The range named in the marker label is not checked
                // here, so out-of-range numbers are kept as given.
                if (value.Equals(_pintNeckReqAb)) return;
                SetValue(ref _pintNeckReqAb, value, () => PintNeckReqAb);

            }
        }
        // {% endid %}

        // {% id='_pint_neck_reqf' scope='table' cell='Surface pressure criterion' col='f' label='is in range 560-720' %}
        public double PintNeckReqF
        {
            get { return _pintNeckReqF; }
            set
            {
                // As with PintNeckReqAb, the range in the label is not enforced by the setter.
                if (value.Equals(_pintNeckReqF)) return;
                SetValue(ref _pintNeckReqF, value, () => PintNeckReqF);
            }
        }
        // {% endid %}


        // {% id='_pint_neck_reqclearance' scope='table' cell='Surface pressure criterion' col='Clearance' label='is in range 1.1-1.7 mm' %}
        public double PintNeckReqClearance
        {
            get { return _pintNeckReqClearance; }
            set
            {
                // The stored clearance is accepted without a range check against the range in the
                // label.
                if (value.Equals(_pintNeckReqClearance)) return;
                SetValue(ref _pintNeckReqClearance, value, () => PintNeckReqClearance);

            }
        }
        // {% endid %}

        // {% id='_pint_neck_reqtv' scope='table' cell='Surface pressure criterion' col='Tv' label='is in range 76-97 mm' %}
        public double PintNeckReqTv
        {
            get { return _pintNeckReqTv; }
            set
            {
                // This value is stored as given, without a range check.
                if (value.Equals(_pintNeckReqTv)) return;
                SetValue(ref _pintNeckReqTv, value, () => PintNeckReqTv);

            }
        }
        // {% endid %}


        // {% id='_pint_neck_reqtgr' scope='table' cell='Surface pressure criterion' col='Tgr' label='is in range 30-36 mm' %}
        public double PintNeckReqTgr
        {
            get { return _pintNeckReqTgr; }
            set
            {
                // This value is stored as given, without a range check.
                if (value.Equals(_pintNeckReqTgr)) return;
                SetValue(ref _pintNeckReqTgr, value, () => PintNeckReqTgr);

            }
        }
        // {% endid %}

        #endregion



        #region  Do-To

        // {% id='_cone_do-to_dol' scope='object' label='Coupling taper diameter onto propeller' %}
        public string ConeDo0Expression { get { return (ConeDo0).Expression; } set { (ConeDo0).Expression = value;} }
        // {% endid %}

        // {% id='_cone_do-to_dmr' scope='object' label='Coupling taper diameter onto rudder' %}
        public string ConeDm0Expression { get { return (ConeDm0).Expression; } set { (ConeDm0).Expression = value; } }
        // {% endid %}

        // {% id='_cone_do-to_duu' scope='object' label='Coupling taper maximum diameter of coupling' %}
        public string ConeDu0Expression { get { return (ConeDu0).Expression; } set { (ConeDu0).Expression = value; } }
        // {% endid %}

        // {% id='_cone_do-to_l0' scope='object' label='Coupling length' %}
        public string ConeL0Expression { get { return (ConeL0).Expression; } set { (ConeL0).Expression = value;  } }
        // {% endid %}

        public string ConeL0Caption
        {
            // The property is read-only and has no XmlIgnore. XmlSerializer does not write
            // read-only properties of this kind, so the caption is not persisted and is recomputed
            // from Is202107 on each read.
            get
            {
                if (Is202107)
                {
                    return "Length of coupling";
                }
                return "Length of cone";
            }
        }

        // {% id='_cone_do-to_lcalc' scope='table' cell="S4" label='Effective length of coupling' %}
        public string ConeLcExpression { get { return (ConeLc).Expression; } set { (ConeLc).Expression = value;} }
        // {% endid %}

        // {% id='_cone_do-to_di0' scope='object' label='Coupling hollow diameter of coupling' %}
        public string ConeDi0Expression { get { return (ConeDi0).Expression; } set { (ConeDi0).Expression = value;} }
        // {% endid %}

        // {% id='_cone_do-to_d0' scope='object' label='Rudder stock diameter or hub bore diameter' %}
        public string HubD0Expression { get { return (HubD0).Expression; } set { (HubD0).Expression = value;} }
        // {% endid %}

        // {% id='_cone_oilinjection0' scope='object' label='Is the type of coupling oil injection?' %}
        public bool ConeOilInjection0
        {
            get { return _coneOilInjection0; }
            set
            {
                if (value.Equals(_coneOilInjection0)) return;
                SetValue(ref _coneOilInjection0, value, () => ConeOilInjection0);
                // Keeps the oil-injection and keyed flags apart. For example, setting oil
                // injection to true while keyed is true sets keyed to false. Setting oil injection
                // to false while keyed is false sets keyed to true. If the flags already differ,
                // keyed is left alone.
                if (_coneOilInjection0 == _coneKeyed0)
                {
                    ConeKeyed0 = !ConeOilInjection0;
                }
            }
        }
        // {% endid %}

        // {% id='_cone_do-to_psi' scope='table' cell="table:uTable9" header="template:C-105:uTable9:Cell6:Code" col="psi" label='k-factor coefficient from Chapter 9 Table 2' %}
        public double ConeMomCoeff0
        {
            get { return _coneMomCoeff0; }
            set
            {
                // Marked for the table column psi. The value is stored as supplied; this code does
                // not look it up or recompute it.
                if (value.Equals(_coneMomCoeff0)) return;
                SetValue(ref _coneMomCoeff0, value, () => ConeMomCoeff0);
            }
        }
        // {% endid %}

        // {% id='_cone_do-to_chi' scope='table' cell="table:uTable9" header='template:C-105:uTable9:Cell7:Code' col="chi" label='k-factor coefficient from Chapter 9 Table 2 ' %}
        public double ConePullCoeff0
        {
            get { return _conePullCoeff0; }
            set
            {
                // Marked for the table column chi. Like ConeMomCoeff0, it is a plain stored input.
                if (value.Equals(_conePullCoeff0)) return;
                SetValue(ref _conePullCoeff0, value, () => ConePullCoeff0);
            }
        }
        // {% endid %}

        // {% id='_cone_do-to_qg' scope='table' cell="R3" label='Yield moment around the coupling' %}
        public double ConeTorque0
        {
            get { return _coneTorque0; }
            set
            {
                if (value.Equals(_coneTorque0)) return;
                SetValue(ref _coneTorque0, value, () => ConeTorque0);
            }
        }
        // {% endid %}

        // {% id='_cone_do-to_torqueopt' scope='object' label='Torque calculation option' %}
        public int ConeTorqueOpt0
        {
            get { return _coneTorqueOpt0; }
            set
            {
                // Any int is stored; this code does not check which options are valid.
                if (value.Equals(_coneTorqueOpt0)) return;
                SetValue(ref _coneTorqueOpt0, value, () => ConeTorqueOpt0);
            }
        }
        // {% endid %}

        // {% id='_cone_do-to_qbi' scope='nonexisting'  label='Required torque moment capacity' %}
        public double ConeMb0
        {
            get { return _coneMb0; }
            set
            {
                // Its marker has scope nonexisting, while the neighbouring torque and option
                // properties use object or table scope.
                if (value.Equals(_coneMb0)) return;
                SetValue(ref _coneMb0, value, () => ConeMb0);
            }
        }
        // {% endid %}

        // {% id='_cone_do-to_mbopt' scope='object' label='QB calculation option' %}
        public int ConeMbOpt0
        {
            get { return _coneMbOpt0; }
            set
            {
                // Paired with ConeMb0 in the same way that ConeTorqueOpt0 pairs with ConeTorque0;
                // the int is stored without a range check.
                if (value.Equals(_coneMbOpt0)) return;
                SetValue(ref _coneMbOpt0, value, () => ConeMbOpt0);
            }
        }
        // {% endid %}

        private double _coneMc0Value;

        // {% id='_cone_do-to_mc' scope='object' label='Axial pull moment on coupling' %}
        public double ConeMc0
        {
            // The getter and setter use their own backing field, separate from ConeMb0.
            get { return _coneMc0Value; }
            set
            {
                if (value.Equals(_coneMc0Value)) return;
                SetValue(ref _coneMc0Value, value, () => ConeMc0);
            }
        }
        // {% endid %}

        // {% id='_stock_reh0' scope='object' label='Upper yield strength of stock' %}
        public double StockPintleK0
        {
            get
            {
                // A new MessageLog is made on every read and passed to the rule routine, so
                // messages from one read are not carried into the next.
                GALDALOR.Common.MessageLog msgLog = new GALDALOR.Common.MessageLog();
                double k; int error = 0;
                // The routine is called with the stock yield strength as the value input and
                // returns k through its out parameter.
                GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_1_6_6_k(1, StockPintleREH0, 0, out  k, out  error, msgLog);
                // Any k above 1e98 is reported as 0.0 instead. For example, a returned 1e99 gives
                // 0.0, while a returned 1.0 is passed through unchanged.
                if (k > 1e98)
                {
                    // The getter writes the backing field directly, not through SetValue, so the
                    // cached k changes on read without going through the setter's change check.
                    _stockPintleK0 = 0.0;
                }
                else
                { _stockPintleK0 = k; }
                return _stockPintleK0;
            }
            set
            {
                if (value.Equals(_stockPintleK0)) return;
                SetValue(ref _stockPintleK0, value, () => StockPintleK0);
            }
        }
        // {% endid %}

        // {% id='_stock_reh0' scope='object' label='Upper yield strength of stock' %}
        public double StockPintleREH0
        {
            get { return _stockPintleREH0; }
            set
            {
                if (value.Equals(_stockPintleREH0)) return;
                SetValue(ref _stockPintleREH0, value, () => StockPintleREH0);
                // The StockPintleK0 assignment sends the change through that property's setter.
                // Whatever it stores, the next read of StockPintleK0 recomputes k from the new
                // StockPintleREH0.
                StockPintleK0 = value;
            }
        }
        // {% endid %}

        // {% id='_stock_yield0' scope='object'  label='Material for stock shaft' %}
        public string StockPintleYield0
        {
            get { return _stockPintleYield0; }

            set
            {
                if (value == _stockPintleYield0) return;
                SetValue(ref _stockPintleYield0, value, () => StockPintleYield0);
            }
        }
        // {% endid %}

        // {% id='_stock_optiontag0' scope='object'  label='Stock shaft type' %}
        public string StockPintleOpt0
        {
            get { return _stockPintleOpt0; }

            set
            {
                if (value == _stockPintleOpt0) return;
                SetValue(ref _stockPintleOpt0, value, () => StockPintleOpt0);
            }
        }
        // {% endid %}

        // {% id='_hub_k0' scope='object' label='k-factor for material of the hub' %}
        public double HubK0
        {
            get
            {
                GALDALOR.Common.MessageLog msgLog = new GALDALOR.Common.MessageLog();
                double k; int error = 0;
                // The same k calculation as StockPintleK0, but driven by HubREH0, with the same
                // 1e98 cut-off to 0.0.
                GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_1_6_6_k(1, HubREH0, 0, out  k, out  error, msgLog);
                if (k > 1e98)
                {
                    _hubK0 = 0.0;
                }
                else
                { _hubK0 = k; }
                return _hubK0;
            }
            set
            {
                if (value.Equals(_hubK0)) return;
                SetValue(ref _hubK0, value, () => HubK0);
            }
        }
        // {% endid %}

        // {% id='_hub_reh0' scope='object' label='Upper yield strength of the hub' %}
        public double HubREH0
        {
            get { return _hubREH0; }
            set
            {
                if (value.Equals(_hubREH0)) return;
                // Unlike StockPintleREH0 and ConeKeyREH0, this setter does not assign HubK0. HubK0
                // still reflects the change because its getter recomputes from HubREH0 on each
                // read.
                SetValue(ref _hubREH0, value, () => HubREH0);
            }
        }
        // {% endid %}

        // {% id='_hub_yield0' scope='object' label='Selected material for hub' %}
        public string HubYield0
        {
            get { return _hubYield0; }
            set
            {
                if (value == _hubYield0) return;
                // The material name is stored on its own and does not update HubREH0 or HubK0.
                SetValue(ref _hubYield0, value, () => HubYield0);
            }
        }

        // {% endid %}

        // {% id='_hub_optiontag0' scope='nonexisting' label='Hub option' %}
        public string HubOption0
        {
            get { return _hubOption0; }
            set
            {
                if (value == _hubOption0) return;
                SetValue(ref _hubOption0, value, () => HubOption0);
            }
        }
        // {% endid %}

        // {% id='_hub_optiontag0' scope='nonexisting' label='Keys and pins diameter' %}
        public int HubOptionTag0
        {
            get { return _hubOptionTag0; }

            set
            {
                if (value.Equals(_hubOptionTag0)) return;
                // Its marker reuses the id of HubOption0 but carries a different label; the int
                // itself is stored without validation.
                SetValue(ref _hubOptionTag0, value, () => HubOptionTag0);
            }
        }
        // {% endid %}

        // {% id='_key_k0' scope='object' label='k-factor for keyway' %}
        public double ConeKeyK0
        {
            get
            {
                GALDALOR.Common.MessageLog msgLog = new GALDALOR.Common.MessageLog();
                double k; int error = 0;
                // The same k calculation as StockPintleK0, driven by ConeKeyREH0 for the keyway
                // material, with the same 1e98 cut-off to 0.0.
                GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_1_6_6_k(1, ConeKeyREH0, 0, out  k, out  error, msgLog);
                if (k > 1e98)
                {
                    _coneKeyK0 = 0.0;
                }
                else
                { _coneKeyK0 = k; }
                return _coneKeyK0;
            }
            set
            {
                if (value.Equals(_coneKeyK0)) return;
                SetValue(ref _coneKeyK0, value, () => ConeKeyK0);
            }
        }
        // {% endid %}

        // {% id='_key_reh0' scope='object' label='Upper yield strength of keyway material' %}
        public double ConeKeyREH0
        {
            get { return _coneKeyREH0; }
            set
            {
                if (value.Equals(_coneKeyREH0)) return;
                SetValue(ref _coneKeyREH0, value, () => ConeKeyREH0);
                // As in StockPintleREH0, the value is routed through ConeKeyK0's setter. The next
                // read of ConeKeyK0 recomputes k from the new ConeKeyREH0.
                ConeKeyK0 = value;
            }
        }
        // {% endid %}



        #endregion
    }
}
