/*
 * Holds part of the rudder data model: change-notifying properties for the cone-coupling key
 * material, push-up and surface-pressure results and rule text, plus the refresh hooks that turn
 * the message log into rule, error, warning, debug and variable lists. RefreshPre creates and
 * empties those lists, calls GetCsisData and GeneratePropertyList, and refreshes geometry and base
 * data only on a full refresh. RefreshPost then passes messageLog to RuleSplitMessages, clears it
 * and joins the lists into RuleMessages. Error messages are matched against ActualItemList to find
 * the affected properties and build missing-entry rows. Rule references are parsed by
 * SplitRuleLink and turned into a title through the gCh14_Dest_Title table.
 */
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using GALDALOR.Common;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public partial class RudderData : GenericDataBaseModel
    {
        /// <summary>
        /// Material grade name for the cone key, shown in the key row of the coupling material
        /// table. Like every setter here, it returns early on an equal value so SetValue is not
        /// called for a no-op assignment.
        /// </summary>
        public string ConeKeyYield0
        {
            get { return _coneKeyYield0; }
            set { if (value == _coneKeyYield0) return; SetValue(ref _coneKeyYield0, value, () => ConeKeyYield0); }
        }
        /// <summary>
        /// Descriptive option text for the cone key, used as Descr in the key row of the coupling
        /// material table.
        /// </summary>
        public string ConeKeyOption0
        {
            get { return _coneKeyOption0; }
            set { if (value == _coneKeyOption0) return; SetValue(ref _coneKeyOption0, value, () => ConeKeyOption0); }
        }
        /// <summary>
        /// Integer tag paired with the cone key option; equality is checked with Equals before
        /// SetValue is called.
        /// </summary>
        public int ConeKeyOptionTag0
        {
            get { return _coneKeyOptionTag0; }
            set { if (value.Equals(_coneKeyOptionTag0)) return; SetValue(ref _coneKeyOptionTag0, value, () => ConeKeyOptionTag0); }
        }

        /// <summary>
        /// Builds the stock-to-rudder coupling material table and adds it to uTableList under one
        /// fixed key. Rows are stock/pintle, then hub, then key, and the key row is added only when
        /// ConeKeyed0 is true. Each ReH and k value is formatted with the element's StringFormat
        /// when PropertyDecimals is set, otherwise with plain ToString. Dictionary.Add throws
        /// ArgumentException if the key is already present, so this must run once per uTableList.
        /// </summary>
        public void CreateRudderStockToRudderCouplingMaterialList(Dictionary<string, Object> uTableList)
        {
            // Element descriptors supply the display format for the k and ReH columns; their
            // format is looked up by the names "K" and "REH".
            RudderDataElement k = new RudderDataElement(this, "K");
            RudderDataElement ReH = new RudderDataElement(this, "REH");
            CMaterialData cm;
            List<CMaterialData> lcm;
            cm = new CMaterialData() { Item = Properties.Resources.RH_StockPintle, Material = StockPintleYield0, Descr = StockPintleOpt0, ReH = ReH.PropertyDecimals != null ? string.Format(ReH.StringFormat, StockPintleREH0) : StockPintleREH0.ToString(), k = k.PropertyDecimals != null ? string.Format(k.StringFormat, StockPintleK0) : StockPintleK0.ToString() };
            lcm = new List<CMaterialData> { cm };
            cm = new CMaterialData() { Item = Properties.Resources.RH_Hub, Material = HubYield0, Descr = HubOption0, ReH = ReH.PropertyDecimals != null ? string.Format(ReH.StringFormat, HubREH0) : HubREH0.ToString(), k = k.PropertyDecimals != null ? string.Format(k.StringFormat, HubK0) : HubK0.ToString() };
            lcm.Add(cm);
            // Keyed cones get a third row for the key material; otherwise the table has only two
            // rows.
            if (ConeKeyed0)
            {
                cm = new CMaterialData() { Item = Properties.Resources.RH_Key, Material = ConeKeyYield0, Descr = ConeKeyOption0, ReH = ReH.PropertyDecimals != null ? string.Format(ReH.StringFormat, ConeKeyREH0) : ConeKeyREH0.ToString(), k = k.PropertyDecimals != null ? string.Format(k.StringFormat, ConeKeyK0) : ConeKeyK0.ToString() };
                lcm.Add(cm);
            }
            uTableList.Add("RudderData%RudderStockToRudderCouplingMaterialList", lcm);
        }

        /// <summary>
        /// Whether the cone coupling is keyed. The setter keeps this flag opposite to
        /// ConeOilInjection0.
        /// </summary>
        public bool ConeKeyed0
        {
            get { return _coneKeyed0; }
            set { if (value.Equals(_coneKeyed0)) return; SetValue(ref _coneKeyed0, value, () => ConeKeyed0);

                // After the change, if keyed and oil injection hold the same value, oil injection
                // is set to the negation. For example, setting keyed to true while oil injection
                // is true sets oil injection to false. Setting keyed to false while oil injection
                // is false sets oil injection to true.
                if (_coneKeyed0 == _coneOilInjection0) ConeOilInjection0 = !_coneKeyed0;
            }
        }


        /// <summary>
        /// XmlIgnore keeps this and the other marked result values out of XML serialization, so
        /// they exist only in memory until the next calculation fills them.
        /// </summary>
        [XmlIgnore]
        public double QF0
        {
            get { return _qF0; }
            set { if (value.Equals(_qF0)) return; SetValue(ref _qF0, value, () => QF0); }
        }
        [XmlIgnore]
        public double Mb0
        {
            get { return _mb0; }
            set { if (value.Equals(_mb0)) return; SetValue(ref _mb0, value, () => Mb0); }
        }
        [XmlIgnore]
        public double QFPushUp0
        {
            get { return _qFPushUp0; }
            set { if (value.Equals(_qFPushUp0)) return; SetValue(ref _qFPushUp0, value, () => QFPushUp0); }
        }
        /// <summary>
        /// Unlike the surrounding results, Dta has no XmlIgnore and is therefore written and read
        /// with the XML data.
        /// </summary>
        public double Dta
        {
            get { return _dta; }
            set { if (value.Equals(_dta)) return; SetValue(ref _dta, value, () => Dta); }
        }
        [XmlIgnore]
        public double DtQF0
        {
            get { return _dtQF0; }
            set { if (value.Equals(_dtQF0)) return; SetValue(ref _dtQF0, value, () => DtQF0); }
        }
        [XmlIgnore]
        public double Dt41
        {
            get { return _dt41; }
            set { if (value.Equals(_dt41)) return; SetValue(ref _dt41, value, () => Dt41); }
        }
        [XmlIgnore]
        public double PushUpLengthReq0
        {
            get { return _pushUpLengthReq0; }
            set { if (value.Equals(_pushUpLengthReq0)) return; SetValue(ref _pushUpLengthReq0, value, () => PushUpLengthReq0); }
        }
        [XmlIgnore]
        public double PushUpLengthAllowed0
        {
            get { return _pushUpLengthAllowed0; }
            set { if (value.Equals(_pushUpLengthAllowed0)) return; SetValue(ref _pushUpLengthAllowed0, value, () => PushUpLengthAllowed0); }
        }
        [XmlIgnore]
        public double SurfPresReq0
        {
            get { return _surfPresReq0; }
            set { if (value.Equals(_surfPresReq0)) return; SetValue(ref _surfPresReq0, value, () => SurfPresReq0); }
        }
        [XmlIgnore]
        public double SurfPresAllowed0
        {
            get { return _surfPresAllowed0; }
            set { if (value.Equals(_surfPresAllowed0)) return; SetValue(ref _surfPresAllowed0, value, () => SurfPresAllowed0); }
        }
        [XmlIgnore]
        public double EstPushForce0
        {
            get { return _estPushForce0; }
            set { if (value.Equals(_estPushForce0)) return; SetValue(ref _estPushForce0, value, () => EstPushForce0); }
        }
        [XmlIgnore]
        public double KeyAs
        {
            get { return _keyAs; }
            set { if (value.Equals(_keyAs)) return; SetValue(ref _keyAs, value, () => KeyAs); }
        }
        [XmlIgnore]
        public double KeyAk
        {
            get { return _keyAk; }
            set { if (value.Equals(_keyAk)) return; SetValue(ref _keyAk, value, () => KeyAk); }
        }
        [XmlIgnore]
        public double SlugdgReq0
        {
            get { return _slugdgReq0; }
            set { if (value.Equals(_slugdgReq0)) return; SetValue(ref _slugdgReq0, value, () => SlugdgReq0); }
        }
        [XmlIgnore]
        public double SlughnReq0
        {
            get { return _slughnReq0; }
            set { if (value.Equals(_slughnReq0)) return; SetValue(ref _slughnReq0, value, () => SlughnReq0); }
        }
        [XmlIgnore]
        public double SlugdnReq0
        {
            get { return _slugdnReq0; }
            set { if (value.Equals(_slugdnReq0)) return; SetValue(ref _slugdnReq0, value, () => SlugdnReq0); }
        }

        /// <summary>
        /// Exposes the expression text of the Dist_a value object; both get and set pass straight
        /// through to Dist_a.Expression without change notification here.
        /// </summary>
        public string Dist_aExpression
        {
            get { return Dist_a.Expression; }
            set
            {
                Dist_a.Expression = value;
            }
        }

        /// <summary>
        /// Pass-through to the expression text of Dist_b, the same way as Dist_aExpression.
        /// </summary>
        public string Dist_bExpression
        {
            get { return Dist_b.Expression; }
            set
            {
                Dist_b.Expression = value;
            }
        }

        /// <summary>
        /// Pass-through to the expression text of Length_l.
        /// </summary>
        public string Length_lExpression
        {
            get { return Length_l.Expression; }
            set
            {
                Length_l.Expression = value;
            }
        }

        /// <summary>
        /// Requirement text for the length ratio; it is held as a string, while the actual ratio
        /// LtToDs0 is a double.
        /// </summary>
        [XmlIgnore]
        public string LtToDsReq0
        {
            get { return _ltToDsReq0; }
            set { if (value == _ltToDsReq0) return; SetValue(ref _ltToDsReq0, value, () => LtToDsReq0); }
        }
        [XmlIgnore]
        public double LtToDs0
        {
            get { return _ltToDs0; }
            set { if (value.Equals(_ltToDs0)) return; SetValue(ref _ltToDs0, value, () => LtToDs0); }
        }
        [XmlIgnore]
        public string DToDsReq0
        {
            get { return _dToDsReq0; }
            set { if (value == _dToDsReq0) return; SetValue(ref _dToDsReq0, value, () => DToDsReq0); }
        }
        [XmlIgnore]
        public double DToDs0
        {
            get { return _dToDs0; }
            set { if (value.Equals(_dToDs0)) return; SetValue(ref _dToDs0, value, () => DToDs0); }
        }
        [XmlIgnore]
        public string ConeTaperReq0
        {
            get { return _coneTaperReq0; }
            set { if (value == _coneTaperReq0) return; SetValue(ref _coneTaperReq0, value, () => ConeTaperReq0); }
        }

        /// <summary>
        /// Actual cone taper, held as text like its requirement ConeTaperReq0.
        /// </summary>
        [XmlIgnore]
        public string ConeTaper0
        {
            get { return _coneTaper0; }
            set { if (value == _coneTaper0) return; SetValue(ref _coneTaper0, value, () => ConeTaper0); }
        }

        /// <summary>
        /// Renames entries in messageLog: every message whose Text equals iType and whose
        /// Description equals iOldName gets iNewName as Description. Messages that do not match are
        /// left unchanged.
        /// </summary>
        private void MessageLogReplaceName(string iType, string iOldName, string iNewName)
        {
            foreach (Message m in messageLog)
            {
                if (m.Text.Equals(iType) && m.Description == iOldName)
                {
                    m.Description = iNewName;
                }
            }
        }

        /// <summary>
        /// Parses a space-separated rule reference into rulebook id, chapter, section, appendix and
        /// subsection. For example, "Pt.3 Ch.14 Sec.1 [3.2.1]" gives the Pt3 rulebook id, chapter
        /// 14, section 1, appendix -1 and subsection "3_2_1". Numbers that are absent or unparsable
        /// stay -1, and strings that are absent stay empty.
        /// </summary>
        private static void SplitRuleLink(string iLink
                                          , out string oRuleBook
                                          , out int oChapter
                                          , out int oSection
                                          , out int oAppendix
                                          , out string oSubSection)
        {
            string[] linkElements = iLink.Split(new char[] { ' ' });
            int chapNo = -1;
            int sectionNo = -1;
            string subChapterId = "";

            // Out parameters get their defaults first, so every early exit below still returns -1
            // for the numbers and empty strings for the text.
            oRuleBook = "";
            oChapter = -1;
            oSection = -1;
            oAppendix = -1;
            oSubSection = "";

            if (linkElements.Length > 0)
            {
                // Only the three part prefixes "Pt.3", "Pt.5" and "Pt.6" are recognised. Any other
                // first token leaves oRuleBook empty, which skips all further parsing.
                if (linkElements[0] == "Pt.3")
                {
                    oRuleBook = "MELVENIX-RU-SHIP-Pt3";
                }
                else if (linkElements[0] == "Pt.5")
                {
                    oRuleBook = "MELVENIX-RU-SHIP-Pt5";
                }
                else if (linkElements[0] == "Pt.6")
                {
                    oRuleBook = "MELVENIX-RU-SHIP-Pt6";
                }
            }

            if (oRuleBook.Length > 0)
            {
                // Find chapter number
                if (linkElements.Length > 1)
                {
                    if (linkElements[1].IndexOf("Ch.") == 0)
                    {
                        // "Ch.14" splits into ["Ch", "14"]. A token with more dots, such as
                        // "Ch.14.1", gives three parts and leaves chapNo at -1.
                        string[] linkElementParts = linkElements[1].Split(new char[] { '.' });
                        if (linkElementParts.Length == 2)
                        {
                            if (!int.TryParse(linkElementParts[1], out chapNo))
                            {
                                chapNo = -1;
                            }
                        }
                    }
                }

                // Find section number
                if (linkElements.Length > 2)
                {
                    // The third token is read either as a section ("Sec.n") or as an appendix
                    // ("App.A" or "App.B"). It cannot match both prefixes at once.
                    if (linkElements[2].IndexOf("Sec.") == 0)
                    {
                        string[] linkElementParts = linkElements[2].Split(new char[] { '.' });
                        if (linkElementParts.Length == 2)
                        {
                            if (!int.TryParse(linkElementParts[1], out sectionNo))
                            {
                                sectionNo = -1;
                            }
                        }
                    }
                }

                // Find Appendix reference
                if (linkElements.Length > 2)
                {
                    if (linkElements[2].IndexOf("App.") == 0)
                    {
                        string[] linkElementParts = linkElements[2].Split(new char[] { '.' });
                        if (linkElementParts.Length == 2)
                        {
                            // Appendix letters map to numbers: A gives 1 and B gives 2. Any other
                            // letter gives -1.
                            if (linkElementParts[1] == "A")
                            {
                                oAppendix = 1;
                            }
                            else if (linkElementParts[1] == "B")
                            {
                                oAppendix = 2;
                            }
                            else
                            {
                                oAppendix = -1;
                            }
                        }
                    }
                }

                // Find subsection number
                if (linkElements.Length > 3)
                {
                    // The subsection must be the fourth token, start with '[' and contain ']'. The
                    // text between the brackets has its dots turned into underscores, so "[3.2.1]"
                    // becomes "3_2_1".
                    if (linkElements[3].IndexOf("[") == 0 && linkElements[3].IndexOf("]") > 0)
                    {
                        int lindex = linkElements[3].IndexOf("[");
                        int rindex = linkElements[3].IndexOf("]");
                        subChapterId = linkElements[3].Substring(lindex + 1, rindex - lindex - 1);
                        if (subChapterId.Length > 0) subChapterId = subChapterId.Replace(".", "_");
                    }
                }
            }
            // Chapter, section and subsection are copied out at the end. A rulebook that was not
            // recognised therefore still yields -1, -1 and an empty subsection.
            oChapter = chapNo;
            oSection = sectionNo;
            oSubSection = subChapterId;
        }

        /// <summary>
        /// Turns a rule reference into its title through gCh14_Dest_Title. Returns an empty string
        /// when no key can be built or no row matches.
        /// </summary>
        private static string GetRuleLinkText(string iLink)
        {
            string samsterRef = "";
            string ruleBook;
            string chapNoFrmt = "";

            int chapNo = -1;
            int sectionNo = -1;
            int appendixNo = -1;
            string subChapterId = "";

            SplitRuleLink(iLink, out ruleBook, out chapNo, out sectionNo, out appendixNo, out subChapterId);

            //Format chapter and section numbers
            if (chapNo > 0)
            {
                if (chapNo < 10)
                {
                    chapNoFrmt = string.Format("C0{0:0}", chapNo, sectionNo, subChapterId);
                }
                else
                {
                    chapNoFrmt = string.Format("C{0:0}", chapNo, sectionNo, subChapterId);
                }
            }
            // A positive section takes precedence over an appendix. For "Pt.3 Ch.14 App.A" the
            // section is -1, so the appendix branch builds "C14A01_" with an empty subsection.
            if (sectionNo > 0)
            {
                if (sectionNo < 10)
                {
                    samsterRef = string.Format("{0}S0{1:0}_{2}", chapNoFrmt, sectionNo, subChapterId);
                }
                else
                {
                    samsterRef = string.Format("{0}S{1:00}_{2}", chapNoFrmt, sectionNo, subChapterId);
                }
            }
            else if (appendixNo > 0)
            {
                if (sectionNo < 10)
                {
                    samsterRef = string.Format("{0}A0{1:0}_{2}", chapNoFrmt, appendixNo, subChapterId);
                }
                else
                {
                    samsterRef = string.Format("{0}A{1:00}_{2}", chapNoFrmt, sectionNo, subChapterId);
                }
            }

            // Scans column 0 of the two-column table for the key. Length / 2 is the row count, and
            // the scan starts at row 1, so row 0 is never matched. The first matching row's column
            // 1 is returned.
            for (int goRE = 1; goRE < gCh14_Dest_Title.Length / 2; goRE++)
            {
                if (samsterRef == gCh14_Dest_Title[goRE, 0])
                {
                    return gCh14_Dest_Title[goRE, 1];
                }
            }
            return "";
        }

        /// <summary>
        /// Rule entries gathered from RULE messages by RuleSplitMessages. RefreshPre creates the
        /// collection if it is null.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<RulesEntry> RulesEntryList
        {
            get { return _rulesEntryList; }
            set { _rulesEntryList = value; }
        }

        /// <summary>
        /// Builds the error text block. It starts with "ERROR:\n", and each line holds the entry's
        /// Text followed by the caption of the element named by that Text.
        /// </summary>
        public string RulesErrListToString()
        {
            string errMsgTxt;
            RudderDataElement errEl = new RudderDataElement(this, "ConePullCoeff0");
            errMsgTxt = "ERROR:\n";
            foreach (RulesErrEntry e in RulesErrList)
            {
                errMsgTxt += e.Text;
                errMsgTxt += "     : ";
                errEl = new RudderDataElement(this, e.Text);
                errMsgTxt += errEl.Caption;
                errMsgTxt += "\n";
            }
            return errMsgTxt;
        }

        /// <summary>
        /// Builds the warning text block: "WARNING:\n" followed by each warning's Text on its own
        /// line.
        /// </summary>
        public string RulesWngListToString()
        {
            string wngMsgTxt;
            wngMsgTxt = "WARNING:\n";
            foreach (RulesWngEntry e in RulesWngList)
            {
                wngMsgTxt += e.Text;
                wngMsgTxt += "\n";
            }
            return wngMsgTxt;
        }

        // Extended methods from DataBase
        protected override void ResetLists()
        {
            // The base reset runs first, then messageLog and the rule and error lists are emptied.
            // RulesEntryList must already exist here, which RefreshPre ensures before calling
            // this.
            base.ResetLists();
            messageLog.Clear();
            RulesEntryList.Clear();
            RulesErrorList.Clear();
        }

        protected override void RefreshPre(bool iRefreshAll)
        {
            base.RefreshPre(iRefreshAll);
            // Must come before ResetLists, which calls Clear on RulesEntryList.
            if (RulesEntryList == null) RulesEntryList = new ObservableCollection<RulesEntry>();
            ResetLists();

            // The stock bending-moment input flag is forced on for every rudder type except 4 and
            // 5. For those two types it keeps its current value.
            if (RudderType != 4 && RudderType != 5) StockMbInputFlag = true;

            // CSIS data and the property list are loaded on every refresh. Geometry and base data
            // are recalculated only when a full refresh is requested.
            GetCsisData();
            GeneratePropertyList();
            if (iRefreshAll)
            {
                RefreshGeometryData();
                RefreshBaseData();
            }
        }

        protected override void RefreshPost()
        {
            // The base post-refresh runs first, then the collected messages are sorted into the
            // rule lists. messageLog is cleared afterwards, so each refresh starts with an empty
            // log.
            base.RefreshPost();
            RuleSplitMessages(messageLog);
            messageLog.Clear();

            // RuleMessages joins the warnings, errors, debug entries and variables in that order,
            // with a blank line after each of the first three blocks.
            string iWngListMsg = RulesWngListToString();
            iWngListMsg += "\n";
            iWngListMsg += RulesErrListToString();
            iWngListMsg += "\n";
            iWngListMsg += RulesDbgListToString();
            iWngListMsg += "\n";
            RuleMessages = iWngListMsg;
            RuleMessages += RulesVarListToString();
            // Change notices are raised for the three bound lists because they were refilled in
            // place.
            RaisePropertyChanged(() => RulesEntryList);
            RaisePropertyChanged(() => RulesMissingEntryList);
            RaisePropertyChanged(() => RulesErrorList);
        }

        /// <summary>
        /// Sorts each message by its Text. ERROR messages record errors, the related properties and
        /// missing-entry rows. RULE messages record rules and their variables. WNG messages record
        /// warnings, and DBG messages record debug entries. Messages with any other Text are
        /// ignored. All the lists are cleared at the start, so they reflect only iMessageLog.
        /// </summary>
        public void RuleSplitMessages(MessageLog iMessageLog)
        {
            string[] sArr = { ";" };
            RulesEntryList.Clear();
            RulesMissingEntryList.Clear();
            RulesErrorList.Clear();
            RulesWngList.Clear();
            RulesDbgList.Clear();
            RulesVarList.Clear();
            foreach (Message m in iMessageLog)
            {
                if (m.Text.Equals("ERROR"))
                {
                    string iLink = "";
                    RulesErrEntry tmpErrEntry = new RulesErrEntry("", m.Description);
                    // Errors with the same description are handled only once, judged by
                    // RulesErrList.Contains.
                    if (!RulesErrList.Contains(tmpErrEntry))
                    {
                        RulesErrList.Add(tmpErrEntry);
                        string iErr = m.Description;
                        // A '%' in the description marks an indexed property. Each index 0 to 3 is
                        // tried, and every variant found in ActualItemList is added. For example,
                        // "Foo%" is tested as "Foo0;" through "Foo3;", and a hit adds
                        // "RudderData.Foo0".
                        if (iErr.IndexOf("%") >= 0)
                        {
                            iLink = iErr.Replace("%", "0;");
                            if (ActualItemList.IndexOf(iLink) >= 0)
                            {
                                iLink = iLink.Replace(";", "");
                                RulesErrorList.Add("RudderData." + iLink);
                            }
                            iLink = iErr.Replace("%", "1;");
                            if (ActualItemList.IndexOf(iLink) >= 0)
                            {
                                iLink = iLink.Replace(";", "");
                                RulesErrorList.Add("RudderData." + iLink);
                            }
                            iLink = iErr.Replace("%", "2;");
                            if (ActualItemList.IndexOf(iLink) >= 0)
                            {
                                iLink = iLink.Replace(";", "");
                                RulesErrorList.Add("RudderData." + iLink);
                            }
                            iLink = iErr.Replace("%", "3;");
                            if (ActualItemList.IndexOf(iLink) >= 0)
                            {
                                iLink = iLink.Replace(";", "");
                                RulesErrorList.Add("RudderData." + iLink);
                            }
                        }
                        else
                        {
                            // Without '%', the code first looks for an alias entry
                            // ";Desc->Target;" and links the error to Target. For example, with
                            // ";Foo->Bar;" the text after the ';' is "Foo->Bar;...". The "->" is
                            // at index 3 and ';' at 8, so ds is 5 and the link is the 3 characters
                            // "Bar".
                            iErr = ";" + m.Description + "->";
                            if (ActualItemList.IndexOf(iErr) >= 0)
                            {
                                iErr = ActualItemList.Substring(ActualItemList.IndexOf(iErr) + 1);
                                int lastIndex = iErr.IndexOf("->");
                                int ds = Math.Max(iErr.IndexOf(";") - lastIndex, 2);
                                iLink = iErr.Substring(lastIndex + 2, ds - 2);
                                RulesErrorList.Add("RudderData." + iLink);
                            }
                            else
                            {
                                // Falls back to an exact entry ";Desc;", linking the error to the
                                // described property itself.
                                iErr = ";" + m.Description + ";";
                                if (ActualItemList.IndexOf(iErr) >= 0)
                                {
                                    RulesErrorList.Add("RudderData." + m.Description);
                                    iLink = m.Description;
                                }
                            }
                            if (iLink == "")
                            {
                                // These two names get a missing-entry row even when ActualItemList
                                // does not list them.
                                if (m.Description == "Corner" || m.Description == "GeometryRudderList")
                                {
                                    iLink = m.Description;
                                }
                            }
                            if (iLink != "")
                            {
                                // A missing-entry row is built for the linked property. Reading
                                // the property value may throw, and any exception is swallowed so
                                // the row is still added with an empty value.
                                RudderDataElement propElement = new RudderDataElement(this, iLink);
                                object iValue = null;
                                try
                                {
                                    if (propElement.PropertyName != null)
                                    {
                                        iValue = propElement.PropertyValue;
                                    }
                                }
                                catch
                                {
                                    iValue = null;
                                }
                                string iValueTxt = "";
                                if (iValue == null) iValueTxt = "";
                                else if (iValue is double)
                                {
                                    // Doubles use the element's StringFormat when it has one,
                                    // otherwise three decimals, so 1.5 becomes "1.500". Ints and
                                    // strings are shown as they are, and any other type shows as
                                    // empty.
                                    if (propElement.StringFormat != null) iValueTxt = string.Format(propElement.StringFormat, Convert.ToDouble(iValue));
                                    else iValueTxt = $"{Convert.ToDouble(iValue):0.000}";
                                }
                                else if (iValue is int)
                                {
                                    iValueTxt = Convert.ToInt32(iValue).ToString();
                                }
                                else if (iValue is string)
                                {
                                    iValueTxt = (iValue as string).ToString();
                                }
                                string iCaption = "";
                                // The caption falls back from Caption to Tooltip and then to the
                                // property name itself. This keeps every row labelled; a literal
                                // "null" string is also treated as missing.
                                if (propElement.Caption != null)
                                {
                                    iCaption = propElement.Caption.ToString();
                                }
                                if (iCaption == "" && propElement.Tooltip != null)
                                {
                                    iCaption = propElement.Tooltip.ToString();
                                }
                                if ((iCaption == null) || (iCaption == "") || (iCaption == "null"))
                                {
                                    iCaption = iLink;
                                }
                                string iSymbol = "";
                                if (propElement.Symbol != null)
                                {
                                    iSymbol = propElement.Symbol.ToString();
                                }
                                string iUnit = "";
                                if (propElement.PropertyUnit != null)
                                {
                                    iUnit = $"{propElement.PropertyUnit.ToString()}";
                                }
                                RulesMissingEntryList.Add(new RulesMissingEntry()
                                {
                                    MRCaption = iCaption,
                                    MRSymbol = iSymbol,
                                    MRUnit = iUnit,
                                    MRProperty = iLink,
                                    MRValue = iValueTxt
                                });
                            }
                        }
                    }
                }
                else if (m.Text.Equals("RULE"))
                {
                    // A RULE description is a ';'-separated list: the first item names the rule
                    // and each later item is a variable, recorded together with that rule name.
                    string[] arrStr = m.Description.Split(sArr, StringSplitOptions.None);
                    RulesEntry tmpEntry = new RulesEntry("", arrStr[0], "");
                    if (!RulesEntryList.Contains(tmpEntry))
                    {
                        RulesEntryList.Add(tmpEntry);
                    }
                    for (int i = 1; i < arrStr.Length; i++)
                    {
                        RulesVarEntry tmpVarEntry = new RulesVarEntry(arrStr[i], arrStr[0]);
                        if (!RulesVarList.Contains(tmpVarEntry))
                        {
                            RulesVarList.Add(tmpVarEntry);
                        }
                    }
                }
                else if (m.Text.Equals("WNG"))
                {
                    RulesWngEntry tmpWngEntry = new RulesWngEntry(m.Text, m.Description);
                    if (!RulesWngList.Contains(tmpWngEntry))
                    {
                        RulesWngList.Add(tmpWngEntry);
                    }
                }
                else if (m.Text.Equals("DBG"))
                {
                    // Debug entries are added without any duplicate check, unlike the other kinds.
                    RulesDbgList.Add(new RulesDbgEntry(m.Text, "", m.Description, ""));
                }
                // else unknown text
            }
        }


        /// <summary>
        /// Reads the rule edition from the first ShipData child of the current workspace. Throws
        /// NullReferenceException when the workspace is not a PluginWorkspace or has no ShipData.
        /// Returns 0 when the ship data has no CsisShipData.
        /// </summary>
        public int GetRuleEdition()
        {
            // Get hold of ship data
            CompositeConcept p = (CompositeConcept)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (p == null) throw new NullReferenceException("Workspace not found.");
            ShipData.Plugin.Model.ShipData sd = p.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (sd == null) throw new NullReferenceException("Ship Data not found in Workspace");
            if (sd.CsisShipData!=null)
            {
                return sd.CsisShipData.RuleEdition;
            }
            return 0;
        }

        /// <summary>
        /// Computes sole-piece values from iB1, ik and iX. For example, B1 = 100, k = 1 and X = 2
        /// give Mb = 200, Zz = 2.5, Zy = 1.25 and As = 100 / 48, about 2.083.
        /// </summary>
        private void GetSolePieceValues(double iB1, double ik, double iX
            , out double oMb, out double oZz, out double oZy, out double oAs)
        {
            oMb = iB1 * iX; 
            oZz = iB1 * iX * ik / 80.0; // section modulus
            // Zy is always half of Zz.
            oZy = 0.5 * oZz;
            oAs = iB1 * ik / 48;
        }
        
        }
}
