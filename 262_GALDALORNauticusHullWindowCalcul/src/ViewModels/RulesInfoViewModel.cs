/*
 * Presents rule-check output for the selected window part. A selection message supplies the part's
 * RulesInfoModel, and the title is picked from the selected object's text. The property list lays
 * out three read-only tables (rule entries with hyperlinks, missing rule entries, a general ship
 * data summary) whose keys match pass-through properties over WindowData. Every model data change
 * calls Refresh, which re-announces those properties. CallRuleBook turns a rule reference into a
 * PDF name and bookmark and opens it. The static AddGeneralShipDataToList lets other view models,
 * such as ExampleViewModel, insert or replace one formatted summary row.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Commons.PresentationCore.Extensions;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels
{
    class RulesInfoViewModel : WindowBaseViewModel<RulesInfoModel>
    {
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // If the selection item is not a WindowPart, newModel is null, Init is skipped and the
            // title stays as it was.
            var newModel = (selMessage.Item as WindowPart)?.WindowDataChild.RulesInfoModel;
            // The list is rebuilt before the null check, so it is regenerated on every selection,
            // even one without a rules model.
            GeneratePropertyList();
            if (newModel != null)
            {
                Init(newModel);
                // "RuYacht" is tested before "RuNaval", so text containing both gets the yacht
                // title; any other text gets the generic title.
                if (selMessage.Selected.ToString().Contains("RuYacht"))
                    TopTitle = @"Rules calculation according MELVENIX GL YACHT rules";
                else if (selMessage.Selected.ToString().Contains("RuNaval"))
                    TopTitle = @"Rules calculation according MELVENIX GL NAVAL rules";
                else
                    TopTitle = @"Rules calculation according ...";
            }
        }

        protected override bool IsThisModelEqual2SelectedModel()
        {
            // Always true, whichever model is selected.
            return true;
        }

        /// <summary>
        /// Empty on purpose: changes to this view model's own properties trigger nothing, and
        /// refreshes come from model data changes instead.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        protected override void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every model data change refreshes, passing on the changed property name.
            Refresh(e.PropertyName);
        }

        protected override bool GeneratePropertyList()
        {
            // If property setup fails, no groups are added and false is returned.
            if (!GeneratePropertyListProperties())
                return false;
            var new_group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_Result") };
            // Each table entry is followed by its column entries, and NumberOfChilds equals that
            // column count. It is two here (Text and a LinkText hyperlink) and five in both tables
            // below; keep them equal when changing columns.
            var newItem = new DataEntry(Resources.ResourceManager, @"RulesEntryList")
            {
                NumberOfChilds = 2, PropertyType = DataEntry.EPropertyType.Table, TableIsInteractive = false
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"Text")
            {
                PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 200
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"LinkText")
                { PropertyType = DataEntry.EPropertyType.Hyperlink};
                
            new_group.ItemsCollection.Add(newItem);
            PropertyList.Add(new_group);

            // This header is a literal string, not a resource lookup like the other two groups.
            new_group = new ItemGroup { GroupHeader = @"Missing Rules entries" };
            newItem = new DataEntry(Resources.ResourceManager, @"RulesMissingEntryList")
            {
                NumberOfChilds = 5, PropertyType = DataEntry.EPropertyType.Table, TableIsInteractive = false
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"MRCaption")
            {
                PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 200
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"MRSymbol")
            {
                PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 60
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"MRValue")
            {
                PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true",
                TableColumnWidth = 80
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"MRUnit")
            {
                PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 60
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"MRProperty")
                { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true" };
            new_group.ItemsCollection.Add(newItem);
            PropertyList.Add(new_group);

            new_group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_SummaryGeneralShipData") };
            // Same five columns as the missing-entries table, since both hold RulesMissingEntry
            // rows; AddGeneralShipDataToList fills this one.
            newItem = new DataEntry(Resources.ResourceManager, @"RulesGeneralShipDataList")
            {
                NumberOfChilds = 5, PropertyType = DataEntry.EPropertyType.Table, TableIsInteractive = false
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"MRCaption")
            {
                PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 200
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"MRSymbol")
            {
                PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 60
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"MRValue")
            {
                PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true",
                TableColumnWidth = 80
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"MRUnit")
            {
                PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 60
            };
            new_group.ItemsCollection.Add(newItem);
            newItem = new DataEntry(Resources.ResourceManager, @"MRProperty")
                { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true" };
            new_group.ItemsCollection.Add(newItem);
            PropertyList.Add(new_group);
            return true;
        }

        protected override void DoRefresh(string propertyName)
        {
            // base.DoRefresh is not called here. The method only re-announces the pass-through
            // properties and the list, so bound tables re-read WindowData.
            RaisePropertyChanged(()=> RulesInfo);
            RaisePropertyChanged(()=> RulesEntryList);
            RaisePropertyChanged(()=> RulesGeneralShipDataList);
            RaisePropertyChanged(()=> RulesMissingEntryList);
            RaisePropertyChanged(()=> PropertyList);
        }

        /// <summary>
        /// Performs no Init; a model arrives through DoSelectionChanged.
        /// </summary>
        public RulesInfoViewModel()
        {
            
        }

        public RulesInfoViewModel(RulesInfoModel model)
        {
            Init(model);
        }

        /// <summary>
        /// Opens the rule book PDF at a bookmark taken from a reference such as "Pt.3 Ch.4 Sec.2
        /// [3.1.Tab2]". For that reference the bookmark is "MELVENIX-RU-SHIP-Pt3_C4_S2_T2".
        /// </summary>
        public void CallRuleBook(string iPath, string iRuleSection)
        {
            // Tokens are read by position: part, chapter, then section or appendix, then bracketed
            // location. A doubled or missing space shifts every later token.
            string[] splitRuleSection = iRuleSection.Split(' ');

            string doc = "";
            string destination = "";
            // -1 marks "not parsed"; the destination formats below need values above zero.
            int chapter = -1;
            int section = -1;
            int application = -1;
            string fig = "";
            string location = "";

            if (splitRuleSection.Length > 0)
            {
                // Only these four part tokens are recognised. Pt.5 and Pt.6 store a notice text
                // instead of a file name, caught by the "not avail" check below. Any other first
                // token, including an empty reference, leaves doc empty and skips all parsing.
                if (splitRuleSection[0] == "Pt.3")
                    doc = @"MELVENIX-RU-SHIP-Pt3";
                else if (splitRuleSection[0] == "Pt.5")
                    doc = @"rule book MELVENIX-RU-SHIP-Pt5 not available yet";
                else if (splitRuleSection[0] == "Pt.6")
                    doc = @"rule book MELVENIX-RU-SHIP-Pt6 not available yet";
                else if (splitRuleSection[0] == "RUYACHT_Pt.3")
                    doc = @"MELVENIX-RU-YACHT-Pt3";
            }
            if (doc.Length > 0)
            {
                // The token must start with "Ch." and split into exactly two parts: "Ch.4" gives
                // 4, while "Ch.4.1" or "Ch.x" leaves -1.
                if ((splitRuleSection.Length > 1) && (splitRuleSection[1].IndexOf(@"Ch.") == 0))
                {
                    string[] splitCh = splitRuleSection[1].Split('.');
                    if (splitCh.Length == 2)
                        if (!Int32.TryParse(splitCh[1], out chapter)) { chapter = -1; }
                }
                if ((splitRuleSection.Length > 2) && (splitRuleSection[2].IndexOf(@"Sec.") == 0))
                {
                    string[] splitSec = splitRuleSection[2].Split('.');
                    if (splitSec.Length == 2)
                        if (!Int32.TryParse(splitSec[1], out section)) { section = -1; }
                }
                else if ((splitRuleSection.Length > 2) && (splitRuleSection[2].IndexOf(@"App.") == 0))
                {
                    string[] splitApp = splitRuleSection[2].Split('.');
                    if (splitApp.Length == 2)
                    {
                        // Appendix letters map A to 1 and B to 2; any other letter leaves -1.
                        if (splitApp[1] == @"A")
                            application = 1;
                        else if (splitApp[1] == @"B")
                            application = 2;
                        else
                            application = -1;
                    }
                }
                if ((splitRuleSection.Length > 3) && (splitRuleSection[3].IndexOf(@"[") == 0))
                {
                    // The location is the text between the first '[' and the first ']', so "[3.1]"
                    // gives "3.1".
                    int begin_location = splitRuleSection[3].IndexOf(@"[");
                    int end_location = splitRuleSection[3].IndexOf(@"]");
                    location = splitRuleSection[3].Substring(begin_location + 1, end_location - begin_location - 1);
                    int t = location.IndexOf(@".Tab");
                    int f = location.IndexOf(@".Fig");
                    if ((t >= 0) || (f >= 0))
                    {
                        int tableOrFigureNo = -1;
                        // The split character is the last letter of "Tab" or "Fig", so "3.1.Tab2"
                        // splits on 'b' into "3.1.Ta" and "2". Any other 'b' or 'g' in the
                        // location yields more than two parts, and the number stays -1.
                        char splitw = 'b';
                        if (f >= 0) splitw = 'g';
                        string[] splitT = location.Split(splitw);
                        if (splitT.Length == 2)
                            if (!Int32.TryParse(splitT[1], out tableOrFigureNo)) { tableOrFigureNo = -1; }
                        // A number above zero reduces the location to T or F plus that number
                        // ("Fig3" gives "F3"). If both markers occur, the figure form is written
                        // last. Without a number the marker and everything after it are cut:
                        // "3.1.Tab" becomes "3.1".
                        if (tableOrFigureNo > 0)
                        {
                            if (t >= 0) location = string.Format(@"T{0:0}", tableOrFigureNo);
                            if (f >= 0) location = string.Format(@"F{0:0}", tableOrFigureNo);
                        }
                        else
                        {
                            location = location.Substring(0, f >= 0 ? f : t);
                        }
                    }
                    // Remaining dots become underscores: "3.1" becomes "3_1".
                    if (location.Length > 0)
                        location = location.Replace(@".", @"_");
                }
                // "Pt.3 Ch.4 Sec.2 [3.1]" gives "MELVENIX-RU-SHIP-Pt3_C4_S2_3_1", and without a
                // location it is "..._C4_S2". "Pt.3 Ch.4 App.B [2.3]" gives "..._C4_A2_2_3". Any
                // other combination leaves destination empty.
                if ((chapter > 0) && (section > 0) && (location != ""))
                    destination = string.Format(@"{0}_C{1:0}_S{2:0}_{3}",
                        doc, chapter, section, location);
                else if ((chapter > 0) && (section > 0))
                    destination = string.Format(@"{0}_C{1:0}_S{2:0}", doc, chapter, section);
                else if ((chapter > 0) && (application > 0))
                    destination = string.Format(@"{0}_C{1:0}_A{2:0}_{3}",
                        doc, chapter, application, location);
            }
            // For Pt.5 and Pt.6, doc begins "rule book ", so "not avail" is found past index 0 and
            // the notice is shown instead of opening a file.
            if ((destination.Length > 0) && (destination.IndexOf(@"not avail") > 0))
            {
               MessageBox.Show(doc, @"pdf not availble", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (destination.Length > 0)
            {
                long destinationPageNumber = 0;
                // The file is expected at iPath\Manuals\<doc>.pdf, and a false return shows a
                // warning.
                if (!HandlePdf.OpenPdfAndJumpToBookmark(iPath + @"\Manuals\" + doc + @".pdf", destination, out destinationPageNumber))
                {
                    MessageBox.Show(@"Failed to open Help.", @"Failed to open Help", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {                
                // With no destination, naval applicable rules get the test-version note; a null
                // anywhere in the chain falls to the generic message.
                if (WindowData?.GetShipData()?.ApplicableRules?.IsNavals ?? false)
                {
                    MessageBox.Show("No rule pdf document available for this version.\nRefer to delivered hand-out.", "RuNaval test version. ", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    MessageBox.Show(@"Failed to open pdf.", @"no rule book and/or bookmark set", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        public static void AddGeneralShipDataToList(WindowData iRulesData, string iGeneralShipDataName, object iValue)
        {
            // Caption, symbol and unit come from the resource entry for the given name, each
            // becoming empty when missing.
            GALDALOR.Commons.GenericDataControl.Helpers.ResourceEntry resourceEntry =
                new GALDALOR.Commons.GenericDataControl.Helpers.ResourceEntry(Resources.ResourceManager,
                    iGeneralShipDataName);

            string unit = resourceEntry.PropertyUnit != null ? resourceEntry.PropertyUnit.ToString() : "";
            string caption = resourceEntry.Caption != null ? resourceEntry.Caption.ToString() : "";
            string symbol = resourceEntry.Symbol != null ? resourceEntry.Symbol.ToString() : "";
            string value = "";   // precision taken care of
            int foundIndex = -1;
            // Rows are matched by caption, and the loop never stops early, so when several rows
            // share a caption the last one is replaced.
            foreach (GenericDataBaseModel.RulesMissingEntry gd in iRulesData.RulesGeneralShipDataList)
            {
                if (gd.MRCaption == caption)
                    foundIndex = iRulesData.RulesGeneralShipDataList.IndexOf(gd);
            }

            // Doubles with a decimals setting use fixed-point format in the current culture: 2
            // decimals turn 123.456 into "123.46". Other doubles use default ToString. Booleans
            // become "Yes" or "No", and any other value uses ToString.
            if (iValue is double)
            {
                if (resourceEntry.PropertyDecimals != null)
                {
                    double numerical_value = Convert.ToDouble(iValue);
                    value = numerical_value.ToString(@"F" + resourceEntry.PropertyDecimals.ToString());
                }
                else
                    value = iValue.ToString();
            }
            else
            {
                if (iValue is Boolean)
                {
                    value = Convert.ToBoolean(iValue) ? "Yes" : "No";
                }
                else
                    value = iValue.ToString();
            }
            // A fresh row is built on every call; MRProperty is left unset.
            GenericDataBaseModel.RulesMissingEntry newItem = new GenericDataBaseModel.RulesMissingEntry()
            {
                MRCaption = caption,
                MRSymbol = symbol,
                MRUnit = unit,
                MRValue = value
            };            

            // A new caption is appended, while a known one is replaced at its existing position.
            if (foundIndex == -1)
                iRulesData.RulesGeneralShipDataList.Add(newItem);
            else
                iRulesData.RulesGeneralShipDataList[foundIndex] = newItem;
        }

        #region Properties

        /// <summary>
        /// These pass-throughs share their names with the DataEntry keys in GeneratePropertyList
        /// and are excluded from XML serialization.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<WindowData.RulesEntry> RulesEntryList
        {
            // Reads return null while WindowData is missing; writes go straight to WindowData.
            get => WindowData != null ? WindowData.RulesEntryList : null;
            set => WindowData.RulesEntryList = value;
        }

        [XmlIgnore]
        public ObservableCollection<GenericDataBaseModel.RulesMissingEntry> RulesMissingEntryList
        {
            // Reads return null while WindowData is missing; writes go straight to WindowData.
            get => WindowData != null ? WindowData.RulesMissingEntryList : null;
            set => WindowData.RulesMissingEntryList = value;
        }

        [XmlIgnore]
        public ObservableCollection<GenericDataBaseModel.RulesMissingEntry> RulesGeneralShipDataList {
            // Reads return null while WindowData is missing; writes go straight to WindowData.
            get => WindowData != null ? WindowData.RulesGeneralShipDataList : null;
            set => WindowData.RulesGeneralShipDataList = value;
        }

        [XmlIgnore]
        public string RulesInfo
        {
            // Reads return null while WindowData is missing; writes go straight to WindowData.
            get => WindowData != null ? WindowData.RulesInfo : null;
            set => WindowData.RulesInfo = value;
        }
        #endregion

    }
}
