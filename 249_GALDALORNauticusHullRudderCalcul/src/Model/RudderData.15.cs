/*
 * Holds the rudder bearing, blade plating and rudder shaft calculations, the dispatch that reruns
 * them, and the material, stock, sole piece and stern pintle bearing properties they read and
 * write. Each Refresh method reads input properties, passes them to a rule routine (CalcBearing or
 * an OBBEBEXRudderRuleBase method) and writes the results back into properties, which raise change
 * notifications. Refresh(model) picks one calculation by the model's type and wraps it in an
 * InitializationScope between RefreshPre(true) and RefreshPost(). RefreshAll runs every
 * calculation in a fixed order without those wrappers. The Create*MaterialList methods each add
 * one formatted row set to a caller's dictionary under a fixed key.
 */
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public partial class RudderData : GenericDataBaseModel
    {
        #region P3.Ch14.Section1 - Bearings ----------------------------------------------------

        #region Upper Bearing

        /// <summary>
        /// Computes the required upper bearing values through CalcBearing and stores four of its
        /// five outputs on the PintUpper properties. The bore tolerance output is received but not
        /// stored. It always returns true, so Refresh reports success for this model whatever
        /// CalcBearing produces.
        /// </summary>
        private bool RefreshUpperBearing()
        {
            RulesInfo = "Upper Bearing";

            double areaBearingSurface;
            double clearance;
            double minRadialBearingForce;
            double minAxialBearingForce;
            double boreTolerance;

            // The rule edition chooses the second and third CalcBearing arguments. From edition
            // 202107 on, BUpper is passed in both positions. For earlier editions, PintUpperP and
            // B_ are passed instead. The pressure, the diameter in millimetres and both K factors
            // are the same in either branch.
            if (GetRuleEdition() >= 202107)
            {
                CalcBearing(PintUpperPm, BUpper, BUpper, PintUpperDb.ValueInMillimeter, BearingUpperK, PintUpperK,
                    out areaBearingSurface, out clearance, out minRadialBearingForce, out minAxialBearingForce, out boreTolerance);
            }
            else
            {
                CalcBearing(PintUpperPm, PintUpperP, B_, PintUpperDb.ValueInMillimeter, BearingUpperK, PintUpperK,
                    out areaBearingSurface, out clearance, out minRadialBearingForce, out minAxialBearingForce, out boreTolerance);
            }

            // The outputs are copied into properties only after the branch, so both editions feed
            // the same four result properties and their change notifications.
            PintUpperReqAb = areaBearingSurface;
            PintUpperReqClearance = clearance;
            PintUpperReqTv = minRadialBearingForce;
            PintUpperReqTgr = minAxialBearingForce;
            return true;
        }

        /// <summary>
        /// Performs no calculation: it writes the rule reference Pt.3 Ch.14 Sec.1 [9_3] to
        /// messageLog as information and returns true. Each call adds another log entry, so
        /// RefreshAll and Refresh for a RudderTrunkModel each log it once more.
        /// </summary>
        private bool RefreshRudderTrunk()
        {
            RulesInfo = "Upper Bearing";
            messageLog.AddInformation("RULE", "Pt.3 Ch.14 Sec.1 [9_3]");
            return true;
        }

        #endregion Upper Bearing

        #region Blade Plating

        /// <summary>
        /// Gets the minimum blade plating thickness from the OBBEBEX_Pt3_Ch14_Sec1_5_2_1 rule
        /// routine and stores it in millimetres. The integer the routine returns through iValue is
        /// discarded, and the method returns true.
        /// </summary>
        private bool RefreshBladePlating()
        {
            RulesInfo = "Blade Plating";

            var thick = 0.0;
            // The smallest and greatest plating widths are read in metres, while the result at the
            // end is written in millimetres, so the rule routine works with mixed units.
            double minValue = BladePlatingSmallestWidth.ValueInMeter;
            double maxValue = BladePlatingGreatestWidth.ValueInMeter;
            int iValue = 0;
            // Areas[0] is divided by 1000 twice, i.e. by one million, before it is passed on. For
            // example, an Areas[0] of 2,500,000 reaches the routine as 2.5. TSC, BladePlatingF1
            // and CrMax are passed unchanged, and warnings go to messageLog.
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_2_1(1, TSC, minValue, maxValue, BladePlatingF1, Areas[0] / 1000d / 1000d,
                CrMax, out thick, out iValue, messageLog);

            // The thickness is assigned through ValueInMillimeter, so the BladePlatingMinThick
            // element receives it in millimetres whatever unit it displays.
            BladePlatingMinThick.ValueInMillimeter = thick;
            return true;
        }

        #endregion Blade Plating

        #region Rudder Shaft

        /// <summary>
        /// Gets two rudder shaft dimensions from the OBBEBEX_Pt3_Ch14_Sec1_4_2_1 rule routine and
        /// stores them on ShaftDl and ShaftDf. The inputs are the yield value ShaftREH, the
        /// constant 10.0, CrMax and the three lengths a, b and l. The iValue output is discarded,
        /// and the method returns true.
        /// </summary>
        private bool RefreshRudderShaft()
        {
            RulesInfo = "Rudder Shaft";

            double thick;
            double diameter;

            // All three lengths are read in millimetres, matching the millimetre assignments of
            // the results below.
            double a = ShaftA.ValueInMillimeter;
            double b = ShaftB.ValueInMillimeter;
            double l = ShaftL.ValueInMillimeter;

            int iValue = 0;
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_4_2_1(1, ShaftREH, 10.0, CrMax, a, b, l, out thick, out diameter, out iValue, messageLog);

            // Any result of 1E+99 or more is stored as NaN instead of as a number. For example, a
            // thickness of 180 is stored as 180 mm, while 1E+99 becomes NaN. Because double.Equals
            // treats NaN as equal to NaN, repeated NaN results raise no further change
            // notifications on properties that use the Equals guard.
            ShaftDl.ValueInMillimeter = thick < 1E+99 ? thick : double.NaN;
            ShaftDf.ValueInMillimeter = diameter < 1E+99 ? diameter : double.NaN;
            return true;
        }

        /// <summary>
        /// Adds a one-row material table for the rudder stock under the key
        /// RudderData%ShaftMaterialList. The ReH and k texts come from ShaftREH and ShaftF1. Each
        /// value uses the format string of the REH or K data element when that element has
        /// PropertyDecimals set, and plain ToString() otherwise, which formats with the current
        /// culture.
        /// </summary>
        public void CreateShaftMaterialList(Dictionary<string, object> uTableList)
        {
            RudderDataElement rdK = new RudderDataElement(this, "K");
            RudderDataElement rdReH = new RudderDataElement(this, "REH");

            // Create the Amts to List.
            CMaterialData cmd = new CMaterialData()
            {
                Item = "Rudder Stock",
                Material = ShaftYield,
                Descr = ShaftOption,
                ReH = rdReH.PropertyDecimals == null ? ShaftREH.ToString() : String.Format(rdReH.StringFormat, ShaftREH),
                k = rdK.PropertyDecimals == null ? ShaftF1.ToString() : String.Format(rdK.StringFormat, ShaftF1)
            };

            List<CMaterialData> cmdList = new List<CMaterialData> { cmd };
            // Dictionary.Add throws ArgumentException when the key is already present, so this
            // method may be called only once per dictionary.
            uTableList.Add("RudderData%ShaftMaterialList", cmdList);
        }
        #endregion Rudder Shaft

        #endregion P3.Ch14.Section1

        #region Refresh

        /// <summary>
        /// Runs every calculation of the class in sequence and discards all their bool results.
        /// Unlike Refresh(model), it does not open an InitializationScope or call RefreshPre or
        /// RefreshPost, so any preparation those do must already have been done by the caller.
        /// </summary>
        public void RefreshAll()
        {
            // Calculations run in this order, so a later one sees properties already updated by
            // earlier ones in the same pass. RefreshSummaryInputDesignLoadsGDC,
            // RefreshUpperBearing and RefreshRudderTrunk come last.
            RefreshSolidParts();
            RefreshRudderBending();
            RefreshHeelPintleCoupling();
            RefreshHorizontalFlangeCoupling();
            RefreshHornPintleBearing();
            RefreshHeelPintleBearing();
            RefreshNeckBearing();
            RefreshBladeConnections();
            RefreshBladePlating();
            RefreshRudderDesign();
            RefreshRudderHorn();
            RefreshRudderShaft();
            RefreshRudderStock();
            RefreshRudderStockToRudder();
            RefreshHornPintleCoupling();
            RefreshSternPintleCoupling();
            RefreshSolePiece();
            RefreshSternPintleBearing();
            RefreshSummaryInputDesignLoadsGDC();
            RefreshUpperBearing();
            RefreshRudderTrunk();
        }

        /// <summary>
        /// Reruns only the calculation that belongs to the given model type and returns its result.
        /// A null model or an unmatched type reaches no branch, so the method returns false, but
        /// RefreshPre and RefreshPost still run.
        /// </summary>
        public bool Refresh(RudderBaseModel model)
        {
            bool result = false;
            // RefreshPre, the chosen calculation and RefreshPost all run inside this scope.
            // Disposing it at the end of the using block ends the scope even when a calculation
            // throws.
            using (new InitializationScope(false, false))
            {
                // RefreshPre(true) runs before the type test, so every call pays for it, including
                // calls for models with nothing to calculate.
                RefreshPre(true);
                // The is-tests are evaluated top to bottom and only the first match runs. If one
                // model type derives from another in the list, the type tested earlier captures
                // it.
                if (model is RudderBladeConnectionsModel)
                    result = RefreshSolidParts();
                else if (model is RudderBendingModel)
                    result = RefreshRudderBending();
                else if (model is HeelPintleCouplingModel)
                    result = RefreshHeelPintleCoupling();
                else if (model is HorizontalFlangeCouplingModel)
                    result = RefreshHorizontalFlangeCoupling();
                else if (model is HornPintleBearingModel)
                    result = RefreshHornPintleBearing();
                else if (model is HeelPintleBearingModel)
                    result = RefreshHeelPintleBearing();
                else if (model is NeckBearingModel)
                    result = RefreshNeckBearing();
                else if (model is RudderBladeConnectionsModel)
                    result = RefreshBladeConnections();
                else if (model is RudderBladePlatingModel)
                    result = RefreshBladePlating();
                else if (model is RudderDesignModel)
                    result = RefreshRudderDesign();
                else if (model is RudderHornModel)
                    result = RefreshRudderHorn();
                else if (model is RudderPlatingGeneralModel)
                {
                    // Nothing to calculate for general plating.
                }
                else if (model is RudderShaftModel)
                    result = RefreshRudderShaft();
                else if (model is RudderStockModel)
                    result = RefreshRudderStock();
                else if (model is RudderStockToRudderCouplingModel)
                    result = RefreshRudderStockToRudder();
                else if (model is HornPintleCouplingModel)
                    result = RefreshHornPintleCoupling();
                else if (model is SternPintleCouplingModel)
                    result = RefreshSternPintleCoupling();
                else if (model is SolePieceModel)
                    result = RefreshSolePiece();
                else if (model is SternPintleBearingModel)
                    result = RefreshSternPintleBearing();
                else if (model is SummaryInputDesignLoadsModelGDC)
                    result = RefreshSummaryInputDesignLoadsGDC();
                else if (model is UpperBearingModel)
                    result = RefreshUpperBearing();
                else if (model is RudderTrunkModel)
                    result = RefreshRudderTrunk();
                // RefreshPost runs after any branch, including the empty one for
                // RudderPlatingGeneralModel and the case where no type matched.
                RefreshPost();
            }
            // False here means that no calculation ran, either because no type matched or because
            // the model was RudderPlatingGeneralModel. Every calculation method shown in this file
            // returns true.
            return result;
        }

        #endregion Refresh

#region Rudder Stock
#region Part 3 Chapter 14 Section 2 - 5.5 Rudder Stock
#region 5.5.1
        /// <summary>
        /// Like the other value properties below, the setter skips both the assignment and the
        /// PropertyChanged event when the new value equals the stored one. For doubles, NaN counts
        /// as equal to NaN, so assigning NaN twice raises the event only once.
        /// </summary>
        public double ShaftF1
        {
            get { return _shaftF1; }
            set
            {
                if (value.Equals(_shaftF1)) return;
                _shaftF1 = value;
                RaisePropertyChanged(() => ShaftF1);
            }
        }
        public double ShaftREH
        {
            get { return _shaftREH; }
            set
            {
                if (value.Equals(_shaftREH)) return;
                _shaftREH = value;
                RaisePropertyChanged(() => ShaftREH);
            }
        }
        /// <summary>
        /// String properties use ==, which compares text by value and ordinally. Assigning an equal
        /// string raises no event, and null equals only null.
        /// </summary>
        public string ShaftYield
        {
            get { return _shaftYield; }
            set
            {
                if (value == _shaftYield) return;
                _shaftYield = value;
                RaisePropertyChanged(() => ShaftYield);
            }
        }
        public string ShaftOption
        {
            get { return _shaftOption; }
            set
            {
                if (value == _shaftOption) return;
                _shaftOption = value;
                RaisePropertyChanged(() => ShaftOption);
            }
        }
        public int ShaftOptionTag
        {
            get { return _shaftOptionTag; }
            set
            {
                if (value.Equals(_shaftOptionTag)) return;
                _shaftOptionTag = value;
                RaisePropertyChanged(() => ShaftOptionTag);
            }
        }
        #endregion
        #region Calculate Rudder Shaft Section Modulus (5.5.2.4)
        #region Rudder Shaft
        /// <summary>
        /// These Expression properties forward to the Expression of the matching unit-aware element
        /// (ShaftA, ShaftB, ShaftL, ShaftDl, ShaftDf) and have no field or notification of their
        /// own. What happens on set, such as re-evaluation, is up to the element.
        /// </summary>
        public string ShaftAExpression
        {
            get { return ShaftA.Expression; }
            set { ShaftA.Expression = value; }
        }
        public string ShaftBExpression
        {
            get { return ShaftB.Expression; }
            set { ShaftB.Expression = value; }
        }
        public string ShaftLExpression
        {
            get { return ShaftL.Expression; }
            set { ShaftL.Expression = value; }
        }
        public string ShaftDlExpression
        {
            get { return ShaftDl.Expression; }
            set { ShaftDl.Expression = value; }
        }
        public string ShaftDfExpression
        {
            get { return ShaftDf.Expression; }
            set { ShaftDf.Expression = value; }
        }
        #endregion Stock
        #endregion
#endregion
#endregion
#region SolePiece Properties
        /// <summary>
        /// Forwards to SoleFreeLength.Expression in the same way as the shaft expression
        /// properties.
        /// </summary>
        public string SoleFreeLengthExpression
        {
            get { return SoleFreeLength.Expression; }
            set { SoleFreeLength.Expression = value; }
        }

        /// <summary>
        /// The setter also raises a notification by name for SoleWeldedButJointConditionInverse.
        /// That property has no setter or field of its own, so a binding to it would not update
        /// without this extra event.
        /// </summary>
        public bool SoleWeldedButJointCondition
        {
            get { return _soleWeldedButJointCondition; }
            set
            {
                if (value.Equals(_soleWeldedButJointCondition)) return;
                _soleWeldedButJointCondition = value;
                RaisePropertyChanged(() => SoleWeldedButJointCondition);
                RaisePropertyChanged("SoleWeldedButJointConditionInverse");
            }
        }
        /// <summary>
        /// Derived from SoleWeldedButJointCondition on every read, so it can never disagree with
        /// it.
        /// </summary>
        public bool SoleWeldedButJointConditionInverse
        {
            get { return !SoleWeldedButJointCondition; }
        }
        /// <summary>
        /// Returns "X" when the condition is set and an empty string otherwise, for use as a
        /// checkbox-style table cell.
        /// </summary>
        public string SoleWeldedButJointConditionString
        {
            get { return SoleWeldedButJointCondition ? "X" : string.Empty; }
        }

        public string SoleYield
        {
            get { return _soleYield; }
            set
            {
                if (value == _soleYield) return;
                _soleYield = value;
                RaisePropertyChanged(() => SoleYield);
            }
        }
        public double SoleF1
        {
            get { return _soleF1; }
            set
            {
                if (value.Equals(_soleF1)) return;
                _soleF1 = value;
                RaisePropertyChanged(() => SoleF1);
            }
        }
        public double SoleREH
        {
            get { return _soleREH; }
            set
            {
                if (value.Equals(_soleREH)) return;
                _soleREH = value;
                RaisePropertyChanged(() => SoleREH);
            }
        }
        public int SoleOptionTag
        {
            get { return _soleOptionTag; }
            set
            {
                if (value.Equals(_soleOptionTag)) return;
                _soleOptionTag = value;
                RaisePropertyChanged(() => SoleOptionTag);
            }
        }
        public string SoleOption
        {
            get { return _soleOption; }
            set
            {
                if (value == _soleOption) return;
                _soleOption = value;
                RaisePropertyChanged(() => SoleOption);
            }
        }

        /// <summary>
        /// Adds a one-row sole piece material table under the key RudderData%SolePieceMaterialList,
        /// built from SoleYield, SoleOption, SoleREH and SoleF1. It follows the same formatting
        /// rule and duplicate-key restriction as CreateShaftMaterialList.
        /// </summary>
        public void CreateSolePieceMaterialList(Dictionary<string, object> uTableList)
        {
            RudderDataElement rdK = new RudderDataElement(this, "K");
            RudderDataElement rdReH = new RudderDataElement(this, "REH");

            // Create the Amts to List.
            CMaterialData cmd = new CMaterialData()
            {
                Item = "Sole Piece",
                Material = SoleYield,
                Descr = SoleOption,
                ReH = rdReH.PropertyDecimals == null ? SoleREH.ToString() : String.Format(rdReH.StringFormat, SoleREH),
                k = rdK.PropertyDecimals == null ? SoleF1.ToString() : String.Format(rdK.StringFormat, SoleF1)
            };

            List<CMaterialData> cmdList = new List<CMaterialData> { cmd };
            uTableList.Add("RudderData%SolePieceMaterialList", cmdList);
        }

        /// <summary>
        /// Sole Piece Graph
        /// </summary>
        [XmlIgnore]
        public RelationalList<SolePieceGraphEntry> SolePieceGraph
        {
            // The list is created on first read and then reused, with this object as its owner,
            // the name SolePieceGraph and true as the third argument. XmlIgnore keeps
            // XmlSerializer from writing it.
            get { return _solePieceGraph ?? (_solePieceGraph = new RelationalList<SolePieceGraphEntry>(this, "SolePieceGraph", true)); }
        }
        /// <summary>
        /// Sole Piece List
        /// </summary>
        public RelationalList<SolePieceEntry> SolePieceList
        {
            // Created lazily in the same way as the graph. This list has no XmlIgnore, so
            // XmlSerializer still sees it.
            get { return _solePieceList ?? (_solePieceList = new RelationalList<SolePieceEntry>(this, "SolePieceList", true)); }
        }
#endregion
#region Stern Pintle Bearing
#region Pintle
        /// <summary>
        /// A stern pintle pressure input. PintSternPmCaption chooses which label the user sees for
        /// this value.
        /// </summary>
        public double PintSternPm
        {
            get { return _pintSternPm; }
            set
            {
                if (value.Equals(_pintSternPm)) return;
                _pintSternPm = value;
                RaisePropertyChanged(() => PintSternPm);
            }
        }

        /// <summary>
        /// Derived purely from Is202107 and marked XmlIgnore, so it is never serialized and raises
        /// no change event of its own.
        /// </summary>
        [XmlIgnore]
        public string PintSternPmCaption
        {
            get
            {
                // When Is202107 is true the value is labelled as an allowable pressure, otherwise
                // as a maximum pressure.
                return Is202107 ? "Allowable surface pressure, bushing" : "Max. surface pressure, bushing";
            }
        }
        public double PintSternP
        {
            get { return _pintSternP; }
            set
            {
                if (value.Equals(_pintSternP)) return;
                _pintSternP = value;
                RaisePropertyChanged(() => PintSternP);
            }
        }
        public string PintSternDbExpression
        {
            get { return PintSternDb.Expression; }
            set { PintSternDb.Expression = value; }
        }
        public double PintSternK
        {
            get { return _pintSternK; }
            set
            {
                if (value.Equals(_pintSternK)) return;
                _pintSternK = value;
                RaisePropertyChanged(() => PintSternK);
            }
        }
        public double PintSternREH
        {
            get { return _pintSternREH; }
            set
            {
                if (value.Equals(_pintSternREH)) return;
                _pintSternREH = value;
                RaisePropertyChanged(() => PintSternREH);
            }
        }
        public string PintSternOption
        {
            get { return _pintSternOption; }
            set
            {
                if (value == _pintSternOption) return;
                _pintSternOption = value;
                RaisePropertyChanged(() => PintSternOption);
            }
        }
        public int PintSteOptionTag
        {
            get { return _pintSteOptionTag; }
            set
            {
                if (value.Equals(_pintSteOptionTag)) return;
                _pintSteOptionTag = value;
                RaisePropertyChanged(() => PintSteOptionTag);
            }
        }
        public string PintSternYield
        {
            get { return _pintSternYield; }
            set
            {
                if (value == _pintSternYield) return;
                _pintSternYield = value;
                RaisePropertyChanged(() => PintSternYield);
            }
        }
        #endregion
#region Bearing
        /// <summary>
        /// The getter ignores the stored field and computes K from BearingSternREH through
        /// RudderRulesInterface.GetMaterialK on every read, so the bearing K shown in the material
        /// list follows the bearing yield value.
        /// </summary>
        public double BearingSternK
        {
            get { return RudderRulesInterface.GetMaterialK(BearingSternREH); }
            set
            {
                if (value.Equals(_bearingSternK)) return;
                _bearingSternK = value;
                RaisePropertyChanged(() => BearingSternK);
            }
        }
        public double BearingSternREH
        {
            get { return _bearingSternREH; }
            set
            {
                if (value.Equals(_bearingSternREH)) return;
                _bearingSternREH = value;
                RaisePropertyChanged(() => BearingSternREH);
            }
        }
        public string BearingSternOption
        {
            get { return _bearingSternOption; }
            set
            {
                if (value == _bearingSternOption) return;
                _bearingSternOption = value;
                RaisePropertyChanged(() => BearingSternOption);
            }
        }
        public int BeaSternOptionTag
        {
            get { return _beaSternOptionTag; }
            set
            {
                if (value.Equals(_beaSternOptionTag)) return;
                _beaSternOptionTag = value;
                RaisePropertyChanged(() => BeaSternOptionTag);
            }
        }
        public string BearingSternYield
        {
            get { return _bearingSternYield; }
            set
            {
                if (value == _bearingSternYield) return;
                _bearingSternYield = value;
                RaisePropertyChanged(() => BearingSternYield);
            }
        }
        #endregion

        /// <summary>
        /// Adds a two-row material table under the key RudderData%SternBearingMaterialList. One
        /// rudder-stock-style formatting rule applies to both rows: the REH and K data elements
        /// decide between their format strings and plain ToString().
        /// </summary>
        public void CreateSternBearingMaterialList(Dictionary<string, object> uTableList)
        {
            RudderDataElement rdK = new RudderDataElement(this, "K");
            RudderDataElement rdREH = new RudderDataElement(this, "REH");

            // Create the Amts to List.
            List<CMaterialData> cmdList = new List<CMaterialData> {
              new CMaterialData
              {
                // The pintle row comes first and the bearing row second. Its item labels come from
                // the Resources strings RH_Pintle and RH_Bearing rather than from literals.
                Item = Resources.RH_Pintle,
                Material = PintSternYield,
                Descr = PintSternOption,
                ReH = rdREH.PropertyDecimals == null
                  ? PintSternREH.ToString()
                  : String.Format(rdREH.StringFormat, PintSternREH),
                k = rdK.PropertyDecimals == null
                  ? PintSternK.ToString()
                  : String.Format(rdK.StringFormat, PintSternK)
              },
              new CMaterialData()
              {
                Item = Resources.RH_Bearing,
                Material = BearingSternYield,
                Descr = BearingSternOption,
                ReH = rdREH.PropertyDecimals == null
                  ? BearingSternREH.ToString()
                  : String.Format(rdREH.StringFormat, BearingSternREH),
                k = rdK.PropertyDecimals == null
                  ? BearingSternK.ToString()
                  : String.Format(rdK.StringFormat, BearingSternK)
              }
            };

            // Adds to the caller's dictionary, so a second call with the same dictionary throws
            // ArgumentException.
            uTableList.Add("RudderData%SternBearingMaterialList", cmdList);
        }

        /// <summary>
        /// A print flag for the stern pintle section with the same change-guarded setter as the
        /// values around it.
        /// </summary>
        public bool PintSternOk2Print
        {
            get { return _pintSternOk2Print; }
            set
            {
                if (value.Equals(_pintSternOk2Print)) return;
                _pintSternOk2Print = value;
                RaisePropertyChanged(() => PintSternOk2Print);
            }
        }
        /// <summary>
        /// The PintSternReq properties and PintSternDp below are plain stored values that only
        /// change through their setters. None of the calculations shown in this file writes them.
        /// </summary>
        public double PintSternReqAb
        {
            get { return _pintSternReqAb; }
            set
            {
                if (value.Equals(_pintSternReqAb)) return;
                _pintSternReqAb = value;
                RaisePropertyChanged(() => PintSternReqAb);
            }
        }
        public double PintSternReqF
        {
            get { return _pintSternReqF; }
            set
            {
                if (value.Equals(_pintSternReqF)) return;
                _pintSternReqF = value;
                RaisePropertyChanged(() => PintSternReqF);
            }
        }
        public double PintSternReqClearance
        {
            get { return _pintSternReqClearance; }
            set
            {
                if (value.Equals(_pintSternReqClearance)) return;
                _pintSternReqClearance = value;
                RaisePropertyChanged(() => PintSternReqClearance);
            }
        }
        public double PintSternReqTv
        {
            get { return _pintSternReqTv; }
            set
            {
                if (value.Equals(_pintSternReqTv)) return;
                _pintSternReqTv = value;
                RaisePropertyChanged(() => PintSternReqTv);
            }
        }
        public double PintSternReqTgr
        {
            get { return _pintSternReqTgr; }
            set
            {
                if (value.Equals(_pintSternReqTgr)) return;
                _pintSternReqTgr = value;
                RaisePropertyChanged(() => PintSternReqTgr);
            }
        }
        public double PintSternDp
        {
            get { return _pintSternDp; }
            set
            {
                if (value.Equals(_pintSternDp)) return;
                _pintSternDp = value;
                RaisePropertyChanged(() => PintSternDp);
            }
        }
#endregion Stern Pintle Bearing
#region Stock Properties
        /// <summary>
        /// Held as a long. It uses the same Equals guard, so only a real change of count raises
        /// PropertyChanged.
        /// </summary>
        public long StockNoSections
        {
            get { return _stockNoSections; }
            set
            {
                if (value.Equals(_stockNoSections)) return;
                _stockNoSections = value;
                RaisePropertyChanged(() => StockNoSections);
            }
        }
        public double StockMbUpper
        {
            get { return _stockMbUpper; }
            set
            {
                if (value.Equals(_stockMbUpper)) return;
                _stockMbUpper = value;
                RaisePropertyChanged(() => StockMbUpper);
            }
        }
        public double StockMbNeck
        {
            get { return _stockMbNeck; }
            set
            {
                if (value.Equals(_stockMbNeck)) return;
                _stockMbNeck = value;
                RaisePropertyChanged(() => StockMbNeck);
            }
        }
        public double StockMbCoupling
        {
            get { return _stockMbCoupling; }
            set
            {
                if (value.Equals(_stockMbCoupling)) return;
                _stockMbCoupling = value;
                RaisePropertyChanged(() => StockMbCoupling);
            }
        }
        public bool StockMbInputFlag
        {
            get { return _stockMbInputFlag; }
            set
            {
                if (value.Equals(_stockMbInputFlag)) return;
                _stockMbInputFlag = value;
                RaisePropertyChanged(() => StockMbInputFlag);
            }
        }
        public double StockK
        {
            get { return _stockK; }
            set
            {
                if (value.Equals(_stockK)) return;
                _stockK = value;
                RaisePropertyChanged(() => StockK);
            }
        }
        public double StockREH
        {
            get { return _stockREH; }
            set
            {
                if (value.Equals(_stockREH)) return;
                _stockREH = value;
                RaisePropertyChanged(() => StockREH);
            }
        }
        public string StockYield
        {
            get { return _stockYield; }
            set
            {
                if (value == _stockYield) return;
                _stockYield = value;
                RaisePropertyChanged(() => StockYield);
            }
        }
        public string StockOption
        {
            get { return _stockOption; }
            set
            {
                if (value == _stockOption) return;
                _stockOption = value;
                RaisePropertyChanged(() => StockOption);
            }
        }
        public int StockOptionTag
        {
            get { return _stockOptionTag; }
            set
            {
                if (value.Equals(_stockOptionTag)) return;
                _stockOptionTag = value;
                RaisePropertyChanged(() => StockOptionTag);
            }
        }
        /// <summary>
        /// Adds a one-row material table built from the Stock properties under the key
        /// RudderData%StockMaterialList. It uses the same Rudder Stock item label as
        /// CreateShaftMaterialList, but a different dictionary key, so both tables can be added to
        /// the same dictionary.
        /// </summary>
        public void CreateStockMaterialList(Dictionary<string, object> uTableList)
        {
            RudderDataElement rdK = new RudderDataElement(this, "K");
            RudderDataElement rdREH = new RudderDataElement(this, "REH");

            // Create the Amts to List.
            CMaterialData cmd = new CMaterialData()
            {
                Item = "Rudder Stock",
                Material = StockYield,
                Descr = StockOption,
                ReH = rdREH.PropertyDecimals == null ? StockREH.ToString() : String.Format(rdREH.StringFormat, StockREH),
                k = rdK.PropertyDecimals == null ? StockK.ToString() : String.Format(rdK.StringFormat, StockK)
            };

            List<CMaterialData> cmdList = new List<CMaterialData> { cmd };
            uTableList.Add("RudderData%StockMaterialList", cmdList);
        }
#region Stock Model Properties
        /// <summary>
        /// The StockRv properties hold values and switches for the rudder stock model. Each one
        /// raises PropertyChanged only when its value actually changes.
        /// </summary>
        public double StockRvRadial
        {
            get { return _stockRvRadial; }
            set
            {
                if (value.Equals(_stockRvRadial)) return;
                _stockRvRadial = value;
                RaisePropertyChanged(() => StockRvRadial);
            }
        }
        public double StockRvNet
        {
            get { return _stockRvNet; }
            set
            {
                if (value.Equals(_stockRvNet)) return;
                _stockRvNet = value;
                RaisePropertyChanged(() => StockRvNet);
            }
        }
        public double StockRvActuator
        {
            get { return _stockRvActuator; }
            set
            {
                if (value.Equals(_stockRvActuator)) return;
                _stockRvActuator = value;
                RaisePropertyChanged(() => StockRvActuator);
            }
        }
        public bool StockRvRotaryVane
        {
            get { return _stockRvRotaryVane; }
            set
            {
                if (value.Equals(_stockRvRotaryVane)) return;
                _stockRvRotaryVane = value;
                RaisePropertyChanged(() => StockRvRotaryVane);
            }
        }
        public bool StockRvUseRules
        {
            get { return _stockRvUseRules; }
            set
            {
                if (value.Equals(_stockRvUseRules)) return;
                _stockRvUseRules = value;
                RaisePropertyChanged(() => StockRvUseRules);
            }
        }
#endregion Stock Model Properties

#region Graph Properties
        /// <summary>
        /// Rudder Stock Graph List
        /// </summary>
        [XmlIgnore]
        public RelationalList<RudderStockGraphEntry> RudderStockGraph
        {
            // Created on first read and reused, with this object as owner and the name
            // RudderStockGraph. XmlIgnore keeps XmlSerializer from writing it.
            get { return _rudderStockGraph ?? (_rudderStockGraph = new RelationalList<RudderStockGraphEntry>(this, "RudderStockGraph", true)); }
        }
#endregion Graph Properties
#region Scantling List Properties
        /// <summary>
        /// Stock scantlings (5.5) list.
        /// </summary>
        public RelationalList<StockEntry> StockList
        {
            // Created lazily like the graph list, under the name StockList. It carries no
            // XmlIgnore, so unlike RudderStockGraph it remains visible to XmlSerializer.
            get { return _stockList ?? (_stockList = new RelationalList<StockEntry>(this, "StockList", true)); }
        }

#endregion Scantling List Properties
#endregion Stock Properties
    }
}
