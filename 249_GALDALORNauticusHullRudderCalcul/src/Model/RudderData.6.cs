/*
 * The partial RudderData class turns its property list into pipe-delimited report lines.
 * Table-valued properties are either expanded record by record through reflection or handed to the
 * caller in a dictionary. It also exposes read-only flags that build a fresh model over this
 * instance to ask whether that model is enabled, and helpers that remove or toggle entries of the
 * property list. It has a loader that copies ice class, speed, rule length and draught from the
 * workspace's ship data, and many scalar and expression properties. Scalar setters return early on
 * an equal value, so SetValue is only reached on a real change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

using System.Xml.Serialization;


using static GALDALOR.Commons.GenericDataControl.DataEntry;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public partial class RudderData : GenericDataBaseModel
    {
        /// <summary>
        /// Walks _rudderPropertyList in order and chooses per item. Thirteen RelationalList element
        /// types are treated as tables. When iDumpTableAsString is true they are written inline as
        /// a count line plus one line per record property; otherwise the list object is put into
        /// uTableList. Every other item, including one whose value is null, goes through
        /// GetDumpLine. With iDumpTableAsString false, uTableList must be non-null and must not
        /// already hold the same key, or Add throws.
        /// </summary>
        public string[] RudderDataDump(bool iDumpTableAsString = true, Dictionary<string, object> uTableList = null)
        {
            // Each appended line ends in '\n', so the final Split yields one entry per line plus a
            // trailing empty entry. An empty list still returns a one-element array holding an
            // empty string.
            string DumpLine = string.Empty;
            for (int i = 0; i < _rudderPropertyList.Count; i++)
            {
                RudderDataElement item = _rudderPropertyList[i];
                // The checks use exact generic types, so a RelationalList of any element type not
                // named here is dumped as a single scalar line through its ToString.
                if (item.PropertyValue is RelationalList<CrossSectionDataHorn> ||
                    item.PropertyValue is RelationalList<StockEntry> ||
                    item.PropertyValue is RelationalList<RudderStockGraphEntry> ||
                    item.PropertyValue is RelationalList<SolePieceGraphEntry> ||
                    item.PropertyValue is RelationalList<SolePieceEntry> ||
                    item.PropertyValue is RelationalList<BladeConnectionsGraphEntry> ||
                    item.PropertyValue is RelationalList<BladeConnectionsEntry> ||
                    item.PropertyValue is RelationalList<GeometryRudder> ||
                    item.PropertyValue is RelationalList<GeometryHorn> ||
                    item.PropertyValue is RelationalList<BendingEntry> ||
                    item.PropertyValue is RelationalList<BendingGraphEntry> ||
                    item.PropertyValue is RelationalList<HornEntry> ||
                    item.PropertyValue is RelationalList<HornGraphEntry> 
                    )
                {
                    if (iDumpTableAsString)
                    {
                        IList RelationalListAsIList = item.PropertyValue as IList;
                        // The header keeps GetDumpLine's six-column layout with the count in the
                        // value slot. A three-record BendingList with Applicable true gives
                        // "RudderData%BendingList%RecordCount|||3||True".
                        DumpLine += "RudderData%" + item.PropertyName + "%RecordCount|||" + RelationalListAsIList.Count + "||"+ item.Applicable + "\n";

                        // Record lines follow their header immediately, so a reader can use the
                        // count to know how many records belong to this table.
                        for (int TableEntry = 0; TableEntry < RelationalListAsIList.Count; TableEntry++)
                        {

                            object TableRecord = RelationalListAsIList[TableEntry];
                            // Both public and non-public instance properties are listed, but the
                            // lookup on the next line uses GetProperty(name) with default binding,
                            // which finds only public ones. A non-public property therefore yields
                            // a null value.
                            PropertyInfo[] CrossSectionDataProperties = TableRecord.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                            foreach (PropertyInfo prInf in CrossSectionDataProperties)
                            {
                                // The key carries the table name and the record index, for example
                                // "RudderData%BendingList[2]%Position" for the third record.
                                string PropertyNameWithKeyAndIndexer = "RudderData%" + item.PropertyName + "[" + TableEntry.ToString() + "]%" + prInf.Name;
                                object oval = TableRecord.GetType().GetProperty(prInf.Name)?.GetValue(TableRecord);

                                // A resource-backed DataEntry keyed by the record property's name
                                // supplies the caption, symbol and unit written into the line.
                                DataEntry dataEntry10 = new DataEntry(Properties.Resources.ResourceManager, prInf.Name, null);

                                // Only string, LengthParameter and bool values get an explicit
                                // PropertyType here. Values of any other type, and null values,
                                // leave whatever type the DataEntry constructor set.
                                if (oval is string)
                                    dataEntry10.PropertyType = EPropertyType.Text;
                                else if (oval is LengthParameter)
                                    dataEntry10.PropertyType = EPropertyType.LengthParameter;
                                else if (oval is bool)
                                    dataEntry10.PropertyType = EPropertyType.Boolean;

                                // Record lines end in a trailing pipe with no Applicable column:
                                // key|caption|symbol|value|unit|. Unlike GetDumpLine's output,
                                // newlines inside these fields are not replaced, so such a value
                                // spreads over two entries of the returned array.
                                string tableLine = PropertyNameWithKeyAndIndexer + "|" + dataEntry10.Caption?.ToString() + "|" + dataEntry10.Symbol?.ToString() + "|";
                                // The displayed value comes from the shared view-model formatter,
                                // using the entry's PropertyType and the record instance.
                                tableLine += GenericBaseViewModel<RudderBaseModel>.GetDataEntryValue(dataEntry10, TableRecord) + "|";
                                tableLine += dataEntry10.PropertyUnit?.ToString() + "|";
                                DumpLine += tableLine + '\n';
                            }
                        }

                    }
                    else
                    {
                        // The list itself, not a copy made here, is stored under
                        // "RudderData%<name>" so the caller can render it as a table.
                        string ValueReference = "RudderData%" + item.PropertyName;
                        uTableList.Add(ValueReference, item.PropertyValue);
                    }
                }
                else
                {
                    // Scalar and expression items produce exactly one line each, because
                    // GetDumpLine flattens embedded newlines.
                    DumpLine += GetDumpLine(item) + '\n';
                }
            }
            return DumpLine.Split('\n');
        }

        /// <summary>
        /// Builds key|caption|symbol|value|unit|applicable for one element. The value is parsed as
        /// a double only to detect very large magnitudes. A failed parse leaves prop at 0, so text
        /// values, null values and ordinary numbers print their ToString unchanged. Both the parse
        /// and the ToString use the current culture.
        /// </summary>
        private string GetDumpLine(RudderDataElement element)
        {
            string s = null;

            double prop;
            double.TryParse(element.PropertyValue?.ToString(), out prop);
            // Only large positive values are masked: 1e99 prints as "NaN", while 5e98 is also
            // above 1e98 and prints "NaN", but -1e99 prints as is.
            if (prop > 1e98)
                s = "NaN";
            else
                s = element.PropertyValue?.ToString();

            // The whole line has '\n' replaced by spaces, so a multi-line caption or value cannot
            // break the one-line-per-element layout that RudderDataDump relies on.
            return ("RudderData%" + element.PropertyName + "|" + element.Caption?.ToString() + "|" + element.Symbol?.ToString() + "|"
                                     + s + "|" + element.PropertyUnit?.ToString() + "|" + element.Applicable).Replace('\n', ' ');
        }

        /// <summary>
        /// Each of these flags builds a new model object around this RudderData and returns its
        /// IsEnabled result on every read. Nothing is cached, so the flag always reflects the
        /// current data, and XmlIgnore keeps the computed value out of serialized XML.
        /// </summary>
        [XmlIgnore]
        public bool ConnectionsWithSolidPartsModelIsEnabled
        {
            get
            {
                return new ConnectionsWithSolidPartsModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool HeelPintleBearingModelIsEnabled
        {
            get
            {
                return new HeelPintleBearingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool HeelPintleCouplingModelIsEnabled
        {
            get
            {
                return new HeelPintleCouplingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool HorizontalFlangeCouplingModelIsEnabled
        {
            get
            {
                return new HorizontalFlangeCouplingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool HornPintleBearingModelIsEnabled
        {
            get
            {
                return new HornPintleBearingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool HornPintleCouplingModelIsEnabled
        {
            get
            {
                return new HornPintleCouplingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool NeckBearingModelIsEnabled
        {
            get
            {
                return new NeckBearingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RudderBendingModelIsEnabled
        {
            get
            {
                return new RudderBendingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RudderBladeConnectionsModelIsEnabled
        {
            get
            {
                return new RudderBladeConnectionsModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RudderBladePlatingModelIsEnabled
        {
            get
            {
                return new RudderBladePlatingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RudderDesignModelIsEnabled
        {
            get
            {
                return new RudderDesignModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RudderHornModelIsEnabled
        {
            get
            {
                return new RudderHornModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RudderPlatingGeneralModelIsEnabled
        {
            get
            {
                return new RudderPlatingGeneralModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RudderShaftModelIsEnabled
        {
            get
            {
                return new RudderShaftModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RudderStockModelIsEnabled
        {
            get
            {
                return new RudderStockModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RudderStockToRudderCouplingModelIsEnabled
        {
            get
            {
                return new RudderStockToRudderCouplingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RudderTrunkModelIsEnabled
        {
            get
            {
                return new RudderTrunkModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool RulesInfoModelIsEnabled
        {
            get
            {
                return new RulesInfoModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool SolePieceModelIsEnabled
        {
            get
            {
                return new SolePieceModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool SternPintleBearingModelIsEnabled
        {
            get
            {
                return new SternPintleBearingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool SternPintleCouplingModelIsEnabled
        {
            get
            {
                return new SternPintleCouplingModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool SummaryInputDesignLoadsModelIsEnabled
        {
            get
            {
                return new SummaryInputDesignLoadsModel(this).IsEnabled();
            }
        }

        [XmlIgnore]
        public bool UpperBearingModelIsEnabled
        {
            get
            {
                return new UpperBearingModel(this).IsEnabled();
            }
        }

        /// <summary>
        /// Removal works through a probe element built from the name, and it succeeds only when the
        /// list's equality matching finds a stored element equal to that probe. List.Remove takes
        /// out the first match only. The method returns false when the list is null, when the probe
        /// has no PropertyName, or when nothing matched.
        /// </summary>
        public bool RemovePropertyListElement(string ElementName)
        {
            if (_rudderPropertyList == null)
                return false;

            bool retval = false;
            RudderDataElement ele = new RudderDataElement(this, ElementName);

            if (ele.PropertyName != null)
            {
                retval = _rudderPropertyList.Remove(ele);

                // The list-changed notification is raised only when an element was actually
                // removed.
                if (retval)
                    RaisePropertyChanged("RudderPropertyList");
            }

            return retval;
        }

        /// <summary>
        /// Returns false rather than throwing when the name is not in the list, because First
        /// throws and the catch swallows it. Any exception from the Applicable setters is swallowed
        /// the same way.
        /// </summary>
        public bool SetListElementApplicable(string ElementName, bool Applicable)
        {
            if (_rudderPropertyList == null)
                return false;

            try
            {
                var element = _rudderPropertyList.First(item => item.PropertyName == ElementName);
                element.Applicable = Applicable;

                // LengthParameter and BoolParameter elements have a companion entry named
                // "<name>Expression" that must follow the same Applicable state. If that companion
                // is missing, First throws after the main element has already been changed, and
                // the method returns false with that change kept.
                if (element.PropertyType == typeof(LengthParameter) || element.PropertyType == typeof(BoolParameter))
                {
                    var expele = _rudderPropertyList.First(item => item.PropertyName == ElementName + "Expression");
                    expele.Applicable = Applicable;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads ship data inside an InitializationScope. It throws NullReferenceException when the
        /// current workspace is not a PluginWorkspace or holds no ShipData child. The found child
        /// only gates the call: values are read from GetShipData().
        /// </summary>
        public void GetCsisData()
        {
           using (new InitializationScope(false, false))
           {
               var workspace =
                ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as
                    PluginWorkspace;

               if (workspace == null)
               {
                   throw new NullReferenceException("Workspace not found.");
               }

               var LoadedshipData = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();


               if(LoadedshipData == null)
                    throw new NullReferenceException("Ship Data not found in Workspace");
            
                // IceStrengthening is reset first, so it stays "none" when the ship data carries
                // no CSIS block.
                IceStrengthening = "none";

               ShipData.Plugin.Model.ShipData shipData = GetShipData();
                if (shipData.CsisShipData != null)
                {
                    // The raw code string is overwritten a few lines later by the enum display
                    // name. IceCode keeps the numeric code.
                    IceStrengthening = shipData.CsisShipData.CVesselClassNotationsAttr.mIceCode.ToString();
                    ShipData.Plugin.Model.Enums.IceType ice = (ShipData.Plugin.Model.Enums.IceType)shipData.CsisShipData.CVesselClassNotationsAttr.mIceCode;
                    IceCode = shipData.CsisShipData.CVesselClassNotationsAttr.mIceCode;
                    IceStrengthening = ice.ToName();
                    // Keeps only the text before the first space, so a name such as "AB CD"
                    // becomes "AB". A name with no space (index -1) or with a leading space (index
                    // 0) is kept whole.
                    int i = IceStrengthening.IndexOf(" ");
                    if (i > 0)
                        IceStrengthening = IceStrengthening.Substring(0, i);

                    // Speed is taken from ship data only while VForward is effectively unset
                    // (below 0.001, including zero and negatives), so a value the user entered is
                    // preserved.
                    if (VForward < 0.001)
                    {
                        VForward = shipData.CsisShipData.CVesselShipDataAttr.mV;
                    }

                    // Rule length and draught, unlike speed, are overwritten on every call
                    // whenever CSIS data is present.
                    ScantLen = shipData.CsisShipData.CVesselPrincipleDataAttr.mLrule;
                    TSC = shipData.CsisShipData.CVesselPrincipleDataAttr.mT;
                }
           }
        }

        /// <summary>
        /// Expression properties like this one forward straight to the wrapped parameter's
        /// Expression with no equality check. The parameter object must already exist, or get and
        /// set throw.
        /// </summary>
        public string HMaxExpression
        {
            get
            {
                return HMax.Expression;
            }
            set
            {
                HMax.Expression = value;
            }
        }

        public string HMinExpression
        {
            get
            {
                return HMin.Expression;
            }
            set
            {
                HMin.Expression = value;
            }
        }

        /// <summary>
        /// The early return uses double.Equals, which, unlike ==, treats NaN as equal to NaN, so
        /// assigning NaN over NaN is also skipped.
        /// </summary>
        public double MbMax
        {
            get
            {
                return _mbMax;
            }
            set
            {
                if (value.Equals(_mbMax))
                    return;

                SetValue(ref _mbMax, value);
            }
        }

        public double MCR1
        {
            get
            {
                return _mCR1;
            }
            set
            {
                if (value.Equals(_mCR1))
                    return;

                SetValue(ref _mCR1, value);
            }
        }

        public double MCR2
        {
            get
            {
                return _mCR2;
            }
            set
            {
                if (value.Equals(_mCR2))
                    return;

                SetValue(ref _mCR2, value);
            }
        }

        public double CR1
        {
            get
            {
                return _cR1;
            }
            set
            {
                if (value.Equals(_cR1))
                    return;

                SetValue(ref _cR1, value);
            }
        }

        public double CR2
        {
            get
            {
                return _cR2;
            }
            set
            {
                if (value.Equals(_cR2))
                    return;

                SetValue(ref _cR2, value);
            }
        }

        public string HMbMaxExpression
        {
            get
            {
                return HMbMax.Expression;
            }
            set
            {
                HMbMax.Expression = value;
            }
        }

        public double ASub
        {
            get
            {
                return _aSub;
            }
            set
            {
                if (value.Equals(_aSub))
                    return;

                SetValue(ref _aSub, value);
            }
        }

        public double B1_
        {
            get
            {
                return _B1_;
            }
            set
            {
                if (value.Equals(_B1_))
                    return;

                SetValue(ref _B1_, value);
            }
        }

        public double B_
        {
            get
            {
                return _B_;
            }
            set
            {
                if (value.Equals(_B_))
                    return;

                SetValue(ref _B_, value);
            }
        }

        public double BUpper
        {
            get
            {
                return _BUpper;
            }
            set
            {
                if (value.Equals(_BUpper))
                    return;

                // From here on, setters pass a property lambda to SetValue, whereas the setters
                // above use the two-argument overload.
                SetValue(ref _BUpper, value, () => BUpper);
            }
        }

        public double BNeck
        {
            get
            {
                return _BNeck;
            }
            set
            {
                if (value.Equals(_BNeck))
                    return;

                SetValue(ref _BNeck, value, () => BNeck);
            }
        }

        public double BHorn
        {
            get
            {
                return _BHorn;
            }
            set
            {
                if (value.Equals(_BHorn))
                    return;

                SetValue(ref _BHorn, value, () => BHorn);
            }
        }

        public double BStern
        {
            get
            {
                return _BStern;
            }
            set
            {
                if (value.Equals(_BStern))
                    return;

                SetValue(ref _BStern, value, () => BStern);
            }
        }

        public double BHeel
        {
            get
            {
                return _BHeel;
            }
            set
            {
                if (value.Equals(_BHeel))
                    return;

                SetValue(ref _BHeel, value, () => BHeel);
            }
        }

        public string LCoGASubExpression
        {
            get
            {
                return LCoGASub.Expression;
            }
            set
            {
                LCoGASub.Expression = value;
            }
        }

        /// <summary>
        /// The graph list is created on first read, bound to this instance under the name
        /// "BendingGraph", and XmlIgnore keeps it out of serialization. It has no setter, so
        /// callers always share the same instance.
        /// </summary>
        [XmlIgnore]
        public RelationalList<RudderData.BendingGraphEntry> BendingGraph
        {
            get
            {
                if (_bendingGraph == null)
                {
                    _bendingGraph = new RelationalList<RudderData.BendingGraphEntry>(this, "BendingGraph", true);
                }

                return _bendingGraph;
            }
        }

        /// <summary>
        /// Created lazily like BendingGraph, but without XmlIgnore, so the bending records are part
        /// of the serialized data.
        /// </summary>
        public RelationalList<RudderData.BendingEntry> BendingList
        {
            get
            {
                if (_bendingList == null)
                {
                    _bendingList = new RelationalList<RudderData.BendingEntry>(this, "BendingList", true);
                }

                return _bendingList;
            }
        }

        public string BladePlatingSmallestWidthExpression
        {
            get
            {
                return BladePlatingSmallestWidth.Expression;
            }
            set
            {
                BladePlatingSmallestWidth.Expression = value;
            }
        }

        public string BladePlatingGreatestWidthExpression
        {
            get
            {
                return BladePlatingGreatestWidth.Expression;
            }
            set
            {
                BladePlatingGreatestWidth.Expression = value;
            }
        }

        [XmlIgnore]
        public string BladePlatingMinThickExpression
        {
            get
            {
                return BladePlatingMinThick.Expression;
            }
            set
            {
                BladePlatingMinThick.Expression = value;
            }
        }

        /// <summary>
        /// Stored as a long, so the equality check and SetValue work on integer values.
        /// </summary>
        public long Solid_NoSections
        {
            get
            {
                return _solid_NoSections;
            }
            set
            {
                if (value.Equals(_solid_NoSections))
                    return;

                SetValue(ref _solid_NoSections, value, () => Solid_NoSections);
            }
        }

        /// <summary>
        /// Recomputed on every read from BladePlatingREH through the rules interface, so changing
        /// REH changes this value immediately. Assignments are discarded, so a value set from
        /// outside never overrides the computed one.
        /// </summary>
        public double BladePlatingF1
        {
            get
            {
                return RudderRulesInterface.GetMaterialKch3(BladePlatingREH);
            }
            set
            {

            }
        }

        public double BladePlatingREH
        {
            get
            {
                return _bladePlatingREH;
            }
            set
            {
                if (value.Equals(_bladePlatingREH))
                    return;

                SetValue(ref _bladePlatingREH, value, () => BladePlatingREH);
            }
        }

        public string BladePlatingYield
        {
            get
            {
                return _bladePlatingYield;
            }
            set
            {
                // String setters compare with ==, so a null value over a null field is skipped
                // too.
                if (value == _bladePlatingYield)
                    return;

                SetValue(ref _bladePlatingYield, value, () => BladePlatingYield);
            }
        }

        public string BladePlatingOption 
        {
            get
            {
                return _bladePlatingOption;
            }
            set
            {
                if (value == _bladePlatingOption)
                    return;

                SetValue(ref _bladePlatingOption, value, () => BladePlatingOption);
            }
        }

        /// <summary>
        /// Adds a one-row material table under "RudderData%PlatingMaterialList". Add throws if the
        /// key is already present, so call it once per dictionary. The probe elements "REH" and "K"
        /// only supply number formats: when an element has PropertyDecimals, its StringFormat is
        /// applied; otherwise plain ToString is used.
        /// </summary>
        public void CreatePlatingMaterialList(Dictionary<string, object> uTableList)
        {
            RudderDataElement elk  =  new RudderDataElement(this,"K");
            RudderDataElement elREH = new RudderDataElement(this,"REH");

            CMaterialData data = new CMaterialData()
            {
                Item = "Rudder plating",
                Material = BladePlatingYield,
                Descr = BladePlatingOption,
                ReH = elREH.PropertyDecimals!=null? string.Format(elREH.StringFormat, BladePlatingREH): BladePlatingREH.ToString(),
                k = elk.PropertyDecimals!=null? string.Format(elk.StringFormat, BladePlatingF1) : BladePlatingF1.ToString()
            };

            var List = new List<CMaterialData>{ data };
            uTableList.Add("RudderData%PlatingMaterialList", List);
        }

        public string Solid_plate_tStockExpression
        {
            get
            {
                return Solid_plate_tStock.Expression;
            }
            set
            {
                Solid_plate_tStock.Expression = value;
            }
        }

        public string Solid_plate_tPintleExpression
        {
            get
            {
                return Solid_plate_tPintle.Expression;
            }
            set
            {
                Solid_plate_tPintle.Expression = value;
            }
        }

        public bool StockSolid_Opening
        {
            get
            {
                return _stockSolid_Opening;
            }
            set
            {
                if (value.Equals(_stockSolid_Opening))
                    return;

                SetValue(ref _stockSolid_Opening, value, () => StockSolid_Opening);
            }
        }

        public string StockSolid_HEExpression
        {
            get
            {
                return StockSolid_HE.Expression;
            }
            set
            {
                StockSolid_HE.Expression = value;
            }
        }

        /// <summary>
        /// The BC_ expression wrappers carry XmlIgnore, while the BCS_ wrappers further down do not
        /// and are serialized.
        /// </summary>
        [XmlIgnore]
        public string BC_MinThickplateExpression
        {
            get
            {
                return BC_MinThickplate.Expression;
            }
            set
            {
                BC_MinThickplate.Expression = value;
            }
        }

        [XmlIgnore]
        public string BC_MinThickSidePlateExpression
        {
            get
            {
                return BC_MinThickSidePlate.Expression;
            }
            set
            {
                BC_MinThickSidePlate.Expression = value;
            }
        }

        [XmlIgnore]
        public string BC_MinThickWebExpression
        {
            get
            {
                return BC_MinThickWeb.Expression;
            }
            set
            {
                BC_MinThickWeb.Expression = value;
            }
        }

        public string StockSolid_SHExpression
        {
            get
            {
                return StockSolid_SH.Expression;
            }
            set
            {
                StockSolid_SH.Expression = value;
            }
        }

        public string StockSolid_SVExpression
        {
            get
            {
                return StockSolid_SV.Expression;
            }
            set
            {
                StockSolid_SV.Expression = value;
            }
        }

        public string StockSolid_dcExpression
        {
            get
            {
                return StockSolid_dc.Expression;
            }
            set
            {
                StockSolid_dc.Expression = value;
            }
        }

        public bool PintleSolid_Opening
        {
            get
            {
                return _pintleSolid_Opening;
            }
            set
            {
                if (value.Equals(_pintleSolid_Opening))
                    return;

                SetValue(ref _pintleSolid_Opening, value, () => PintleSolid_Opening);
            }
        }

        public string PintleSolid_HEExpression
        {
            get
            {
                return PintleSolid_HE.Expression;
            }
            set
            {
                PintleSolid_HE.Expression = value;
            }
        }

        public string BCS_MinThickplateExpression
        {
            get
            {
                return BCS_MinThickplate.Expression;
            }
            set
            {
                BCS_MinThickplate.Expression = value;
            }
        }

        public string BCS_MinThickSidePlateExpression
        {
            get
            {
                return BCS_MinThickSidePlate.Expression;
            }
            set
            {
                BCS_MinThickSidePlate.Expression = value;
            }
        }

        public string BCS_MinThickWebExpression
        {
            get
            {
                return BCS_MinThickWeb.Expression;
            }
            set
            {
                BCS_MinThickWeb.Expression = value;
            }
        }

        public string PintleSolid_SHExpression
        {
            get
            {
                return PintleSolid_SH.Expression;
            }
            set
            {
                PintleSolid_SH.Expression = value;
            }
        }

        public string PintleSolid_SVExpression
        {
            get
            {
                return PintleSolid_SV.Expression;
            }
            set
            {
                PintleSolid_SV.Expression = value;
            }
        }

        public string PintleSolid_dpExpression
        {
            get
            {
                return PintleSolid_dp.Expression;
            }
            set
            {
                PintleSolid_dp.Expression = value;
            }
        }


        /// <summary>
        /// Unlike BladePlatingF1, this factor is stored and settable, not derived from
        /// PlatingSolidREH.
        /// </summary>
        public double PlatingSolidF1
        {
            get
            {
                return _platingSolidF1;
            }
            set
            {
                if (value.Equals(_platingSolidF1))
                    return;

                SetValue(ref _platingSolidF1, value, () => PlatingSolidF1);
            }
        }

        public double PlatingSolidREH
        {
            get
            {
                return _platingSolidREH;
            }
            set
            {
                if (value.Equals(_platingSolidREH))
                    return;

                SetValue(ref _platingSolidREH, value, () => PlatingSolidREH);
            }
        }

        public string PlatingSolidYield
        {
            get
            {
                return _platingSolidYield;
            }
            set
            {
                if (value == _platingSolidYield)
                    return;

                SetValue(ref _platingSolidYield, value, () => PlatingSolidYield);
            }
        }

        public string PlatingSolidOption
        {
            get
            {
                return _platingSolidOption;
            }
            set
            {
                if (value == _platingSolidOption)
                    return;

                SetValue(ref _platingSolidOption, value, () => PlatingSolidOption);
            }
        }

        /// <summary>
        /// Also stored rather than computed, so it must be set explicitly whenever StockSolidREH
        /// changes.
        /// </summary>
        public double StockSolidF1
        {
            get
            {
                return _stockSolidF1;
            }
            set
            {
                if (value.Equals(_stockSolidF1))
                    return;

                SetValue(ref _stockSolidF1, value, () => StockSolidF1);
            }
        }

        public double StockSolidREH
        {
            get
            {
                return _stockSolidREH;
            }
            set
            {
                if (value.Equals(_stockSolidREH))
                    return;

                SetValue(ref _stockSolidREH, value, () => StockSolidREH);
            }
        }
    }
}
