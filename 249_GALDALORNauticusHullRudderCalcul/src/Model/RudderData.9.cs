/*
 * Holds the cone-coupling, flange-coupling and rudder-horn inputs and results of RudderData. Each
 * stored property uses the same setter pattern: it returns at once when the new value equals its
 * backing field, and otherwise passes the field, the value and a lambda naming the property to the
 * base class's SetValue. The ...Expression properties keep no field of their own; they pass text
 * straight through to the Expression of companion members such as FlangeDr or HornHeight.
 * CreateHorizontalFlangeCouplingMaterialList and CreateHornMaterialList read the material
 * properties, format the numbers through RudderDataElement settings and add the rows to a
 * caller-supplied table dictionary under fixed keys. XmlSerializer skips properties marked
 * XmlIgnore, so their values are neither written out nor read back with the rest.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    /// <summary>
    /// Class for holding the input and result data for rudder.
    /// </summary>
    public partial class RudderData : GenericDataBaseModel
    {
        #region Cone Coupling

        /// <summary>
        /// Taper on diameter (1:x)
        /// </summary>
        [XmlIgnore]
        public double ConeDp3
        {
            // Because of XmlIgnore, this value is not restored when the object is read back
            // through XmlSerializer; it holds whatever was last assigned to the field.
            get { return _coneDp3; }
            set
            {
                // double.Equals, unlike ==, treats NaN as equal to NaN, so assigning NaN over NaN
                // also returns here; assigning 8.0 over a stored 8.0 stops before SetValue is
                // called.
                if (value.Equals(_coneDp3))
                {
                    return;
                }
                // The lambda names ConeDp3 to SetValue without a string literal, so the property
                // name reaches SetValue together with the field and new value.
                SetValue(ref _coneDp3, value, () => ConeDp3);
            }
        }

        /// <summary>
        /// Required taper (1:8-1:12 or similar)
        /// </summary>
        public string ConeTaperReq3
        {
            get { return _coneTaperReq3; }
            set
            {
                // Strings compare with ==, an ordinal value comparison: null over null or the same
                // text returns here, while "Steel" over "steel" counts as a change and goes on to
                // SetValue.
                if (value == _coneTaperReq3)
                {
                    return;
                }
                SetValue(ref _coneTaperReq3, value, () => ConeTaperReq3);
            }
        }

        /// <summary>
        /// Selected taper (1:x)
        /// </summary>
        public string ConeTaper3
        {
            get { return _coneTaper3; }
            set
            {
                // The taper is kept as text, so no numeric range is checked; any string, including
                // null or empty, reaches SetValue whenever it differs from the stored one.
                if (value == _coneTaper3)
                {
                    return;
                }
                SetValue(ref _coneTaper3, value, () => ConeTaper3);
            }
        }

        /// <summary>
        /// Material factor.
        /// </summary>
        public double BoltsK
        {
            get { return _boltsK; }
            set
            {
                if (value.Equals(_boltsK))
                {
                    return;
                }
                // BoltsK is stored exactly as assigned and is not derived from BoltsREH here,
                // unlike BearingHornK, whose getter computes its factor.
                SetValue(ref _boltsK, value, () => BoltsK);
            }
        }

        /// <summary>
        /// Yield strength [] N/mm^2
        /// </summary>
        public double BoltsREH
        {
            get { return _boltsREH; }
            set
            {
                if (value.Equals(_boltsREH))
                {
                    return;
                }
                // Supplies the ReH column of the coupling bolts row in the material table;
                // changing it does not touch BoltsK or BoltsYield.
                SetValue(ref _boltsREH, value, () => BoltsREH);
            }
        }

        /// <summary>
        /// Yield strength tag to look up in database.
        /// </summary>
        public string BoltsYield
        {
            get { return _boltsYield; }
            set
            {
                if (value == _boltsYield)
                {
                    return;
                }
                // This tag text becomes the Material column of the coupling bolts row built by
                // CreateHorizontalFlangeCouplingMaterialList.
                SetValue(ref _boltsYield, value, () => BoltsYield);
            }
        }

        /// <summary>
        /// User specified option with heat treat condition, type of material.
        /// </summary>
        public string BoltsOption
        {
            get { return _boltsOption; }
            set
            {
                if (value == _boltsOption)
                {
                    return;
                }
                // This text becomes the Descr column of the coupling bolts row in the material
                // table.
                SetValue(ref _boltsOption, value, () => BoltsOption);
            }
        }

        /// <summary>
        /// Keeps tract of what was selected last time for material type.
        /// </summary>
        public int BoltsOptionTag
        {
            get { return _boltsOptionTag; }
            set
            {
                if (value.Equals(_boltsOptionTag))
                {
                    return;
                }
                // An int compared by value, so assigning the same index again returns early and
                // SetValue is not called.
                SetValue(ref _boltsOptionTag, value, () => BoltsOptionTag);
            }
        }

        /// <summary>
        /// Flange yield Material factor.
        /// </summary>
        public double FlangeK
        {
            get { return _flangeK; }
            set
            {
                if (value.Equals(_flangeK))
                {
                    return;
                }
                // Supplies the k column of the rudder flange row, formatted with the "K" element's
                // format when that element has decimals set.
                SetValue(ref _flangeK, value, () => FlangeK);
            }
        }

        /// <summary>
        /// Flange yield stress
        /// </summary>
        public double FlangeREH
        {
            get { return _flangeREH; }
            set
            {
                if (value.Equals(_flangeREH))
                {
                    return;
                }
                // Supplies the ReH column of the rudder flange row in the material table.
                SetValue(ref _flangeREH, value, () => FlangeREH);
            }
        }

        /// <summary>
        /// Flange yield tag.
        /// </summary>
        public string FlangeYield
        {
            get { return _flangeYield; }
            set
            {
                if (value == _flangeYield)
                {
                    return;
                }
                // Shown as the Material column of the rudder flange row.
                SetValue(ref _flangeYield, value, () => FlangeYield);
            }
        }

        /// <summary>
        /// Selected option for flange material.
        /// </summary>
        public string FlangeOption
        {
            get { return _flangeOption; }
            set
            {
                if (value == _flangeOption)
                {
                    return;
                }
                SetValue(ref _flangeOption, value, () => FlangeOption);
            }
        }

        /// <summary>
        /// Store previously selected value for flange material to get k correctly.
        /// </summary>
        public int FlangeOptionTag
        {
            get { return _flangeOptionTag; }
            set
            {
                if (value.Equals(_flangeOptionTag))
                {
                    return;
                }
                SetValue(ref _flangeOptionTag, value, () => FlangeOptionTag);
            }
        }

        /// <summary>
        ///  Stock shaft material factor.
        /// </summary>
        public double StockShaftK
        {
            get { return _stockShaftK; }
            set
            {
                if (value.Equals(_stockShaftK))
                {
                    return;
                }
                // Supplies the k column of the first table row, the stock.
                SetValue(ref _stockShaftK, value, () => StockShaftK);
            }
        }

        /// <summary>
        /// Yield strength of the stock shaft material in [N/mm^2]
        /// </summary>
        public double StockShaftREH
        {
            get { return _stockShaftREH; }
            set
            {
                if (value.Equals(_stockShaftREH))
                {
                    return;
                }
                // Supplies the ReH column of the stock row; it is stored as assigned and not
                // recomputed from StockShaftYield here.
                SetValue(ref _stockShaftREH, value, () => StockShaftREH);
            }
        }

        /// <summary>
        /// Yield strength tag to be used to look up REH in database.
        /// </summary>
        public string StockShaftYield
        {
            get { return _stockShaftYield; }
            set
            {
                if (value == _stockShaftYield)
                {
                    return;
                }
                // Shown as the Material column of the stock row in the material table.
                SetValue(ref _stockShaftYield, value, () => StockShaftYield);
            }
        }

        /// <summary>
        /// Selected options for stock shaft material. Combo box selection in GUI.
        /// </summary>
        public string StockShaftOption
        {
            get { return _stockShaftOption; }
            set
            {
                if (value == _stockShaftOption)
                {
                    return;
                }
                // Shown as the Descr column of the stock row.
                SetValue(ref _stockShaftOption, value, () => StockShaftOption);
            }
        }

        /// <summary>
        /// Stores the field for the selected stock shaft, so that when we load up the input it will validate against the same shaft type.
        /// </summary>
        public int StockShaftOptionTag
        {
            get { return _stockShaftOptionTag; }
            set
            {
                if (value.Equals(_stockShaftOptionTag))
                {
                    return;
                }
                SetValue(ref _stockShaftOptionTag, value, () => StockShaftOptionTag);
            }
        }

        /// <summary>
        /// Creates the material-table for the report.
        /// </summary>
        public void CreateHorizontalFlangeCouplingMaterialList(Dictionary<string, object> uTableList)
        {
            // The element named "K" supplies PropertyDecimals and StringFormat for every k column
            // below, so all three rows share one number format.
            var k = new RudderDataElement(this, "K");
            // The element named "REH" does the same for every ReH column.
            var rEH = new RudderDataElement(this, "REH");

            // Rows are added in a fixed order: stock, rudder flange, coupling bolts. Their Item
            // labels come from Resources, so they follow the resource set in use.
            var materialList = new List<CMaterialData>
                {
                    new CMaterialData
                        {
                            // StringFormat is applied only when PropertyDecimals is non-null;
                            // otherwise double.ToString() runs under the current culture. If
                            // StringFormat were "{0:F1}", a ReH of 235 would print as "235.0",
                            // while the fallback prints "235".
                            Item = Resources.RH_Stock,
                            ReH = rEH.PropertyDecimals != null ? string.Format(rEH.StringFormat, StockShaftREH) : StockShaftREH.ToString(),
                            Material = StockShaftYield,
                            Descr = StockShaftOption,
                            k = k.PropertyDecimals != null ? string.Format(k.StringFormat, StockShaftK) : StockShaftK.ToString()
                        },
                    new CMaterialData
                        {
                            Item = Resources.RH_RudderFlange,
                            ReH = rEH.PropertyDecimals != null ? string.Format(rEH.StringFormat, FlangeREH) : FlangeREH.ToString(),
                            Material = FlangeYield,
                            Descr = FlangeOption,
                            k = k.PropertyDecimals != null ? string.Format(k.StringFormat, FlangeK) : FlangeK.ToString()
                        },
                    new CMaterialData
                        {
                            Item = Resources.RH_CouplingBolts,
                            ReH = rEH.PropertyDecimals != null ? string.Format(rEH.StringFormat, BoltsREH) : BoltsREH.ToString(),
                            Material = BoltsYield,
                            Descr = BoltsOption,
                            k = k.PropertyDecimals != null ? string.Format(k.StringFormat, BoltsK) : BoltsK.ToString()
                        }
                };

            // Dictionary.Add throws ArgumentException when this key is already present, so a
            // second call with the same dictionary fails; a null dictionary fails here only after
            // the list has been built.
            uTableList.Add("RudderData%HorizontalFlangeCouplingMaterialList", materialList);
        }
        #endregion

        #region Flange coupling

        /// <summary>
        /// Compared with ==, so assigning the same text, or null over null, returns without calling
        /// SetValue.
        /// </summary>
        public string FlangeIdText
        {
            get { return _flangeIdText; }
            set
            {
                if (value == _flangeIdText)
                {
                    return;
                }
                SetValue(ref _flangeIdText, value, () => FlangeIdText);
            }
        }

        /// <summary>
        /// There is no field here: the text is read from and written to FlangeDr.Expression, so
        /// this property makes no equality check and no SetValue call, and any change handling
        /// rests with FlangeDr.
        /// </summary>
        public string FlangeDrExpression
        {
            get { return FlangeDr.Expression; }
            set { FlangeDr.Expression = value; }
        }

        /// <summary>
        /// Same pass-through as FlangeDrExpression, to FlangeD.
        /// </summary>
        public string FlangeDExpression
        {
            get { return FlangeD.Expression; }
            set { FlangeD.Expression = value; }
        }

        /// <summary>
        /// Same pass-through, to FlangeFilletStock.Expression.
        /// </summary>
        public string FlangeFilletStockExpression
        {
            get { return FlangeFilletStock.Expression; }
            set { FlangeFilletStock.Expression = value; }
        }

        /// <summary>
        /// Same pass-through, to FlangeFilletRudder.Expression.
        /// </summary>
        public string FlangeFilletRudderExpression
        {
            get { return FlangeFilletRudder.Expression; }
            set { FlangeFilletRudder.Expression = value; }
        }

        /// <summary>
        /// Number of bolts.
        /// </summary>
        public int FlangeN
        {
            // The bolt count is stored as assigned; no lower bound is checked, so zero or a
            // negative count is kept like any other value.
            get { return _flangeN; }
            set
            {
                if (value.Equals(_flangeN))
                {
                    return;
                }
                SetValue(ref _flangeN, value, () => FlangeN);
            }
        }

        /// <summary>
        /// Same pass-through, to FlangeE.Expression.
        /// </summary>
        public string FlangeEExpression
        {
            get { return FlangeE.Expression; }
            set { FlangeE.Expression = value; }
        }

        /// <summary>
        /// Same pass-through, to FlangeA.Expression.
        /// </summary>
        public string FlangeAExpression
        {
            get { return FlangeA.Expression; }
            set { FlangeA.Expression = value; }
        }

        public double FlangeMb
        {
            // Unlike the minimum values that follow, this property has no XmlIgnore, so
            // XmlSerializer writes it and reads it back.
            get { return _flangeMb; }
            set
            {
                if (value.Equals(_flangeMb))
                {
                    return;
                }
                SetValue(ref _flangeMb, value, () => FlangeMb);
            }
        }

        /// <summary>
        /// Same pass-through, to FlangeDs.Expression.
        /// </summary>
        public string FlangeDsExpression
        {
            get { return FlangeDs.Expression; }
            set { FlangeDs.Expression = value; }
        }

        /// <summary>
        /// Minimum required stock flange thickness
        /// </summary>
        [XmlIgnore]
        public double StockFlangeTMin
        {
            // This and the other ...Min values in this region are marked XmlIgnore, so
            // XmlSerializer does not write them and does not restore them on load.
            get { return _stockFlangeTMin; }
            set
            {
                if (value.Equals(_stockFlangeTMin))
                {
                    return;
                }
                SetValue(ref _stockFlangeTMin, value, () => StockFlangeTMin);
            }
        }

        /// <summary>
        /// Minimum required rudder flange thickness
        /// </summary>
        [XmlIgnore]
        public double RudderFlangeTMin
        {
            get { return _rudderFlangeTMin; }
            set
            {
                if (value.Equals(_rudderFlangeTMin))
                {
                    return;
                }
                SetValue(ref _rudderFlangeTMin, value, () => RudderFlangeTMin);
            }
        }

        /// <summary>
        /// Minimum required number of bolts
        /// </summary>
        [XmlIgnore]
        public int BoltsNMin
        {
            // An int like FlangeN, compared by value in the setter.
            get { return _boltsNMin; }
            set
            {
                if (value.Equals(_boltsNMin))
                {
                    return;
                }
                SetValue(ref _boltsNMin, value, () => BoltsNMin);
            }
        }

        /// <summary>
        /// Minimum required bolt diameter
        /// </summary>
        [XmlIgnore]
        public double BoltsDMin
        {
            get { return _boltsDMin; }
            set
            {
                if (value.Equals(_boltsDMin))
                {
                    return;
                }
                SetValue(ref _boltsDMin, value, () => BoltsDMin);
            }
        }

        /// <summary>
        /// Minimum required outside width (A).
        /// </summary>
        [XmlIgnore]
        public double BoltsOutsideWidthMin
        {
            get { return _boltsOutsideWidthMin; }
            set
            {
                if (value.Equals(_boltsOutsideWidthMin))
                {
                    return;
                }
                SetValue(ref _boltsOutsideWidthMin, value, () => BoltsOutsideWidthMin);
            }
        }

        /// <summary>
        /// Minimum required stock flange root thickness
        /// </summary>
        [XmlIgnore]
        public double StockFlangeRootTMin
        {
            get { return _stockFlangeRootTMin; }
            set
            {
                if (value.Equals(_stockFlangeRootTMin))
                {
                    return;
                }
                SetValue(ref _stockFlangeRootTMin, value, () => StockFlangeRootTMin);
            }
        }

        /// <summary>
        /// Minimum required rudder flange root thickness
        /// </summary>
        [XmlIgnore]
        public double RudderFlangeRootTMin
        {
            get { return _rudderFlangeRootTMin; }
            set
            {
                if (value.Equals(_rudderFlangeRootTMin))
                {
                    return;
                }
                SetValue(ref _rudderFlangeRootTMin, value, () => RudderFlangeRootTMin);
            }
        }

        /// <summary>
        /// Minimum required fillett radius for stock flange
        /// </summary>
        [XmlIgnore]
        public double FilletStockRfMin
        {
            get { return _filletStockRfMin; }
            set
            {
                if (value.Equals(_filletStockRfMin))
                {
                    return;
                }
                SetValue(ref _filletStockRfMin, value, () => FilletStockRfMin);
            }
        }

        /// <summary>
        /// Minimum required fillett radius for rudder flange
        /// </summary>
        [XmlIgnore]
        public double FilletRudderRfMin
        {
            get { return _filletRudderRfMin; }
            set
            {
                if (value.Equals(_filletRudderRfMin))
                {
                    return;
                }
                SetValue(ref _filletRudderRfMin, value, () => FilletRudderRfMin);
            }
        }
        #endregion

        #region Horn
        /// <summary>
        /// Selected yield for the horn.
        /// </summary>
        public string HornYield
        {
            // Shown as the Material column of the single row built by CreateHornMaterialList.
            get { return _hornYield; }
            set
            {
                if (value == _hornYield)
                {
                    return;
                }
                SetValue(ref _hornYield, value, () => HornYield);
            }
        }

        /// <summary>
        /// Material factor used for horn.
        /// </summary>
        public double HornF1
        {
            // CreateHornMaterialList puts this value in the k column, formatted with the "K"
            // element's format.
            get { return _hornF1; }
            set
            {
                if (value.Equals(_hornF1))
                {
                    return;
                }
                SetValue(ref _hornF1, value, () => HornF1);
            }
        }

        /// <summary>
        /// Yield strength for horn.
        /// </summary>
        public double HornREH
        {
            // Supplies the ReH column of the horn row.
            get { return _hornREH; }
            set
            {
                if (value.Equals(_hornREH))
                {
                    return;
                }
                SetValue(ref _hornREH, value, () => HornREH);
            }
        }

        /// <summary>
        /// Keeps track of what option was selected last time, so we load the correct property combo.
        /// </summary>
        public int HornOptionTag
        {
            get { return _hornOptionTag; }
            set
            {
                if (value.Equals(_hornOptionTag))
                {
                    return;
                }
                SetValue(ref _hornOptionTag, value, () => HornOptionTag);
            }
        }

        /// <summary>
        /// Selected property of horn.
        /// </summary>
        public string HornOption
        {
            get { return _hornOption; }
            set
            {
                if (value == _hornOption)
                {
                    return;
                }
                SetValue(ref _hornOption, value, () => HornOption);
            }
        }

        /// <summary>
        /// Creates the material-table for the report.
        /// </summary>
        public void CreateHornMaterialList(Dictionary<string, object> uTableList)
        {
            // Uses the same format lookup as the flange coupling table, but the horn table holds
            // only one row.
            var k = new RudderDataElement(this, "K");
            var rEH = new RudderDataElement(this, "REH");

            var materialList = new List<CMaterialData>
                {
                    new CMaterialData
                        {
                            // This Item label is a fixed English literal, while the flange
                            // coupling rows take theirs from Resources.
                            Item = "Rudder horn",
                            ReH = rEH.PropertyDecimals != null ? string.Format(rEH.StringFormat, HornREH) : HornREH.ToString(),
                            Material = HornYield,
                            Descr = HornOption,
                            k = k.PropertyDecimals != null ? string.Format(k.StringFormat, HornF1) : HornF1.ToString()
                        }
                };

            // The key differs from the flange coupling one, so both tables can share a dictionary;
            // calling this twice on the same dictionary throws ArgumentException from
            // Dictionary.Add.
            uTableList.Add("RudderData%HornMaterialList", materialList);
        }

        public string HornHeightExpression
        {
            // Pass-through to HornHeight.Expression, with no field or equality check of its own.
            get { return HornHeight.Expression; }
            set { HornHeight.Expression = value; }
        }

        /// <summary>
        /// If the Rudder horn div. by forged or cast sections is arpplicable.
        /// </summary>
        public bool B1AccordingRules
        {
            get { return _b1AccordingRules; }
            set
            {
                if (value.Equals(_b1AccordingRules))
                {
                    return;
                }
                SetValue(ref _b1AccordingRules, value, () => B1AccordingRules);
                // B1AccordingRulesInverse has no field and is computed from this flag, so its
                // change is also announced here, after SetValue; without this call, anything
                // watching the inverse would keep showing the old value.
                RaisePropertyChanged("B1AccordingRulesInverse");
            }
        }

        /// <summary>
        /// Read-only and computed, for example false gives true; XmlIgnore keeps it out of
        /// serialization, since it only mirrors B1AccordingRules.
        /// </summary>
        [XmlIgnore]
        public bool B1AccordingRulesInverse
        {
            get { return !B1AccordingRules; }
        }

        /// <summary>
        /// Horn dimension used if forged and cast sections are not used.
        /// </summary>
        public double HornB1
        {
            get { return _hornB1; }
            set
            {
                if (value.Equals(_hornB1))
                {
                    return;
                }
                SetValue(ref _hornB1, value, () => HornB1);
            }
        }

        /// <summary>
        /// Horn dimension used when forged and cast sections are not used.
        /// </summary>
        public double HornB2
        {
            get { return _hornB2; }
            set
            {
                if (value.Equals(_hornB2))
                {
                    return;
                }
                SetValue(ref _hornB2, value, () => HornB2);
            }
        }

        /// <summary>
        /// Horn dimension when forged and cast sections are used.
        /// </summary>
        public double HornB1Calc
        {
            get { return _hornB1Calc; }
            set
            {
                if (value.Equals(_hornB1Calc))
                {
                    return;
                }
                SetValue(ref _hornB1Calc, value, () => HornB1Calc);
            }
        }

        /// <summary>
        /// Modulus.
        /// </summary>
        public double HornModulus
        {
            get { return _hornModulus; }
            set
            {
                if (value.Equals(_hornModulus))
                {
                    return;
                }
                SetValue(ref _hornModulus, value, () => HornModulus);
            }
        }

        /// <summary>
        /// If 2-conjugate section is used when calculating section modulus.
        /// </summary>
        public bool HornIs2Conjugate
        {
            get { return _hornIs2Conjugate; }
            set
            {
                if (value.Equals(_hornIs2Conjugate))
                {
                    return;
                }
                SetValue(ref _hornIs2Conjugate, value, () => HornIs2Conjugate);
            }
        }

        public string HornIs2ConjugateString
        {
            // Turns the flag into text on every read: "X" when true and an empty string when
            // false. There is no setter.
            get { return HornIs2Conjugate ? "X" : string.Empty; }
        }

        /// <summary>
        /// If Butt welded joint at base
        /// </summary>
        public bool HornWeldedButJointCondition
        {
            get { return _hornWeldedButJointCondition; }
            set
            {
                if (value.Equals(_hornWeldedButJointCondition))
                {
                    return;
                }
                SetValue(ref _hornWeldedButJointCondition, value, () => HornWeldedButJointCondition);
            }
        }

        public string HornWeldedButJointConditionString
        {
            // Same text form as HornIs2ConjugateString: "X" when HornWeldedButJointCondition is
            // true, otherwise an empty string.
            get { return HornWeldedButJointCondition ? "X" : string.Empty; }
        }

        public string HornLambdaExpression
        {
            // Pass-through to HornLambda.Expression.
            get { return HornLambda.Expression; }
            set { HornLambda.Expression = value; }
        }

        public double HornShear
        {
            get { return _hornShear; }
            set
            {
                if (value.Equals(_hornShear))
                {
                    return;
                }
                SetValue(ref _hornShear, value, () => HornShear);
            }
        }

        /// <summary>
        /// Horn dimension t.
        /// </summary>
        public double HornT
        {
            get { return _hornT; }
            set
            {
                if (value.Equals(_hornT))
                {
                    return;
                }
                SetValue(ref _hornT, value, () => HornT);
            }
        }

        /// <summary>
        /// Horn dimension Zx.
        /// </summary>
        public double HornZx
        {
            get { return _hornZx; }
            set
            {
                if (value.Equals(_hornZx))
                {
                    return;
                }
                SetValue(ref _hornZx, value, () => HornZx);
            }
        }

        public RelationalList<HornEntry> HornList
        {
            // The list is created on first read, with this object as owner and "HornList" as its
            // name; later reads return the same instance, and with no setter the list object
            // itself is never replaced.
            get { return _hornList ?? (_hornList = new RelationalList<HornEntry>(this, "HornList", true)); }
        }

        [XmlIgnore]
        public RelationalList<HornGraphEntry> HornListGraph
        {
            // Built with the same lazy pattern as HornList but marked XmlIgnore, so its entries
            // are not serialized.
            get { return _hornListGraph ?? (_hornListGraph = new RelationalList<HornGraphEntry>(this, "HornListGraph", true)); }
        }

        /// <summary>
        /// Max. surface pressure
        /// </summary>
        public double PintHornPm
        {
            get { return _pintHornPm; }
            set
            {
                if (value.Equals(_pintHornPm))
                {
                    return;
                }
                SetValue(ref _pintHornPm, value, () => PintHornPm);
            }
        }

        [XmlIgnore]
        public string PintHornPmCaption
        {
            // The label depends on Is202107: true gives "Allowable surface pressure, bushing" and
            // false gives "Max. surface pressure, bushing". PintHornPm holds the value in both
            // cases.
            get { return Is202107 ? "Allowable surface pressure, bushing" : "Max. surface pressure, bushing"; }
        }

        /// <summary>
        /// Surface pressure
        /// </summary>
        public double PintHornP
        {
            get { return _pintHornP; }
            set
            {
                if (value.Equals(_pintHornP))
                {
                    return;
                }
                SetValue(ref _pintHornP, value, () => PintHornP);
            }
        }

        public string PintHornDbExpression
        {
            get { return PintHornDb.Expression; }
            // Pass-through to PintHornDb.Expression.
            set { PintHornDb.Expression = value; }
        }

        /// <summary>
        /// Yield stress of bearing material.
        /// </summary>
        public double PintHornREH
        {
            get { return _pintHornREH; }
            set
            {
                if (value.Equals(_pintHornREH))
                {
                    return;
                }
                SetValue(ref _pintHornREH, value, () => PintHornREH);
            }
        }

        /// <summary>
        /// Material factor.
        /// </summary>
        public double PintHornK
        {
            // Stored as assigned, unlike BearingHornK, which is computed from its yield strength
            // on each read.
            get { return _pintHornK; }
            set
            {
                if (value.Equals(_pintHornK))
                {
                    return;
                }
                SetValue(ref _pintHornK, value, () => PintHornK);
            }
        }

        /// <summary>
        /// Store selected value for Pintle material.
        /// </summary>
        public string PintHornOption
        {
            get { return _pintHornOption; }
            set
            {
                if (value == _pintHornOption)
                {
                    return;
                }
                SetValue(ref _pintHornOption, value, () => PintHornOption);
            }
        }

        /// <summary>
        /// Store previously selected option for pintle material to save when loading a page.
        /// </summary>
        public int PintHornOptionTag
        {
            get { return _pintHornOptionTag; }
            set
            {
                if (value.Equals(_pintHornOptionTag))
                {
                    return;
                }
                SetValue(ref _pintHornOptionTag, value, () => PintHornOptionTag);
            }
        }

        /// <summary>
        /// Store tag for yield.
        /// </summary>
        public string PintHornYield
        {
            get { return _pintHornYield; }
            set
            {
                if (value == _pintHornYield)
                {
                    return;
                }
                SetValue(ref _pintHornYield, value, () => PintHornYield);
            }
        }

        /// <summary>
        /// Yield strength of bearing material
        /// </summary>
        public double BearingHornREH
        {
            // Changing this value changes what BearingHornK returns, because that getter
            // recomputes from it.
            get { return _bearingHornREH; }
            set
            {
                if (value.Equals(_bearingHornREH))
                {
                    return;
                }
                SetValue(ref _bearingHornREH, value, () => BearingHornREH);
            }
        }

        /// <summary>
        /// Material factor
        /// </summary>
        public double BearingHornK
        {
            // Each read derives the factor from BearingHornREH through
            // RudderRulesInterface.GetMaterialK, so the value returned follows BearingHornREH and
            // not the backing field.
            get { return RudderRulesInterface.GetMaterialK(BearingHornREH); }
            set
            {
                // The comparison is against the stored field _bearingHornK, not against the
                // computed value the getter returns.
                if (value.Equals(_bearingHornK))
                {
                    return;
                }
                SetValue(ref _bearingHornK, value, () => BearingHornK);
            }
        }

        /// <summary>
        /// Store selected value for bearing material.
        /// </summary>
        public string BearingHornOption
        {
            get { return _bearingHornOption; }
            set
            {
                if (value == _bearingHornOption)
                {
                    return;
                }
                SetValue(ref _bearingHornOption, value, () => BearingHornOption);
            }
        }

        /// <summary>
        /// Store previously selected option for Bearing material.
        /// </summary>
        public int BeaHornOptionTag
        {
            // The name BeaHornOptionTag is used as it stands, and XmlSerializer uses a property's
            // name as its default element name.
            get { return _beaHornOptionTag; }
            set
            {
                if (value.Equals(_beaHornOptionTag))
                {
                    return;
                }
                SetValue(ref _beaHornOptionTag, value, () => BeaHornOptionTag);
            }
        }

        /// <summary>
        /// Store tag for yield.
        /// </summary>
        public string BearingHornYield
        {
            get { return _bearingHornYield; }
            set
            {
                if (value == _bearingHornYield)
                {
                    return;
                }
                SetValue(ref _bearingHornYield, value, () => BearingHornYield);
            }
        }
        #endregion
    }
}
