/*
 * Builds the rules-information page of a rudder calculation, shows its rule results, missing
 * entries and design-load summary, and opens the matching rule book PDF at a bookmark. A selection
 * message leads to RudderData.RulesInfoModel, and the property grid is rebuilt before Init loads
 * that model. A model property change calls Refresh, and DoRefresh then re-raises the rules
 * collections and PropertyList so the grid rebinds. CallRuleBook turns a rule reference such as
 * "Pt.3 Ch.14 Sec.1 [3.2.1]" into a PDF file name and bookmark, then hands both to HandlePdf.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml.Serialization;
using ActiproSoftware.Windows.Controls.Charts.Palettes;
using GALDALOR.Commons.GenericDataControl;
using static GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using static GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model.RudderData;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using static GALDALOR.Nauticus.ShipData.Plugin.Model.Materials;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    /// <summary>
    /// View model for RulesInfoModel; the grid entries it builds bind by name to the properties in
    /// the region at the end of the class.
    /// </summary>
    class RulesInfoViewModel : RudderBaseViewModel<RulesInfoModel>
    {
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // The cast yields null when the selected item is not a RudderPart, so the grid is
            // still rebuilt but no model is loaded.
            RulesInfoModel selected = (selMessage.Item as RudderPart)?.RudderDataChild.RulesInfoModel;

            // Update propertygrid
            GeneratePropertyList();
   
            if (selected != null)
            {
                // Update must be done last otherwise some <ADD ITEM> mechanism checks won't work
                this.Init(selected);
            }
        }

        /// <summary>
        /// Changes to this view model's own properties need no reaction here; only model changes,
        /// handled below, lead to a refresh.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // DoRefresh below ignores the name and re-raises the same fixed set of properties.
            Refresh(e.PropertyName); // Refresh with above property name
        }

 
        protected override bool GeneratePropertyList()
        {
            // The title is set before the base check, so it is updated even when the base declines
            // to build the list.
            TopTitle = GetRulesInfoViewTitle();

            // When the base returns false, none of the three groups is added and false is passed
            // on.
            if (!base.GeneratePropertyList()) return false;

            /// Create ItemGroup - Rule results
            var lItemGroup1 = new ItemGroup() { GroupHeader = Resources.GH_RuleResults };

            // A read-only, two-column table; the count of two matches the Text and LinkText column
            // entries added right after it.
            var dataEntry = new DataEntry(Resources.ResourceManager, "RulesEntryList", null)
            { NumberOfChilds = 2, PropertyType = DataEntry.EPropertyType.Table, TableIsInteractive = false, ShowTopTitle = false };
            lItemGroup1.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "Text", null) { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 200 };
            lItemGroup1.ItemsCollection.Add(dataEntry);

            // The link column lets a rule reference be shown as a hyperlink, which can be passed
            // to CallRuleBook.
            dataEntry = new DataEntry(Resources.ResourceManager, "LinkText", null) { PropertyType = DataEntry.EPropertyType.Hyperlink };
            lItemGroup1.ItemsCollection.Add(dataEntry);

            PropertyList.Add(lItemGroup1);
            /// Create ItemGroup - Missing rule entries
            var lItemGroup1b = new ItemGroup() { GroupHeader = Resources.GH_MissingRulesEntries };

            // Five-column table for missing inputs; its columns are the caption, symbol, value,
            // unit and property entries that follow.
            dataEntry = new DataEntry(Resources.ResourceManager, "RulesMissingEntryList", null)
            { NumberOfChilds = 5, PropertyType = DataEntry.EPropertyType.Table, TableIsInteractive = false, ShowTopTitle = false };
            lItemGroup1b.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "MRCaption", null) { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 200 };
            lItemGroup1b.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "MRSymbol", null) { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 60 };
            lItemGroup1b.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "MRValue", null) { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 80 };
            lItemGroup1b.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "MRUnit", null) { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 60 };
            lItemGroup1b.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "MRProperty", null) { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true" };
            lItemGroup1b.ItemsCollection.Add(dataEntry);

            PropertyList.Add(lItemGroup1b);

            /// Create ItemGroup - Summary
            var lItemGroup2 = new ItemGroup() { GroupHeader = Resources.GH_Summary };

            // The summary group hosts a whole user control rather than bound fields, sized to 450
            // units high.
            var id = new SummaryInputDesignLoadsView();
            id.Height = 450;
            dataEntry = new DataEntry(id);
            lItemGroup2.ItemsCollection.Add(dataEntry);

            PropertyList.Add(lItemGroup2);
            return true;
        }

        /// <summary>
        /// Every refresh re-raises all four names, whatever property changed, so the grid and both
        /// tables rebind together.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            RaisePropertyChanged("RulesInfo");
            RaisePropertyChanged("RulesEntryList");
            RaisePropertyChanged("RulesMissingEntryList");
            RaisePropertyChanged("PropertyList");
        }
    
        public RulesInfoViewModel()
        {
        }
       
        /// <summary>
        /// Loads the model straight away, unlike the parameterless constructor, which waits for a
        /// selection message.
        /// </summary>
        public RulesInfoViewModel(RulesInfoModel model)
        {
            Init(model);
        }

        /// <summary>
        /// Only "Pt.3" maps to a real PDF; "Pt.5" and "Pt.6" give a message text as the name, and
        /// any other part gives an empty name and the final "Failed to open pdf." warning. The -1
        /// values mean "not found", and all later tests check for values above zero.
        /// </summary>
        public void CallRuleBook(string iPath, string iRuleSection)
        {
            string[] part;
            string pdf_name = "";
            int ch_no = -1;
            int sec_no = -1;
            int app_no = -1;
            string bookmark = "";
            string pdf_bookmark = "";
            // Tokens are separated by single spaces: part, chapter, section or appendix, then a
            // bracketed bookmark.
            part = iRuleSection.Split(' ');
            if (part.Length > 0)
            {
                if (part[0] == "Pt.3")
                {
                    pdf_name = "MELVENIX-RU-SHIP-Pt3";
                }
                else if (part[0] == "Pt.5")
                {
                    pdf_name = "rule book MELVENIX-RU-SHIP-Pt5 not available yet";
                }
                else if (part[0] == "Pt.6")
                {
                    pdf_name = "rule book MELVENIX-RU-SHIP-Pt6 not available yet";
                }
            }
            if (pdf_name.Length > 0)
            {
                if (part.Length > 1)
                {
                    // The token must start with "Ch." and split into exactly two pieces; "Ch.14"
                    // gives 14, while "Ch.14.2" or "Ch.x" leaves -1.
                    if (part[1].IndexOf("Ch.") == 0)
                    {
                        string[] subpart;
                        subpart = part[1].Split('.');
                        if (subpart.Length == 2)
                        {
                            if (int.TryParse(subpart[1], out ch_no))
                            {
                            }
                            else
                            {
                                ch_no = -1;
                            }
                        }
                    }
                }
                if (part.Length > 2)
                {
                    // Parsed like the chapter: "Sec.1" gives 1; a third dot or a non-number leaves
                    // -1.
                    if (part[2].IndexOf("Sec.") == 0)
                    {
                        string[] subpart;
                        subpart = part[2].Split('.');
                        if (subpart.Length == 2)
                        {
                            if (int.TryParse(subpart[1], out sec_no))
                            {
                            }
                            else
                            {
                                sec_no = -1;
                            }
                        }
                    }
                    else if (part[2].IndexOf("App.") == 0)
                    {
                        // Appendix letters map to numbers, "App.A" to 1 and "App.B" to 2; any
                        // other letter stays -1.
                        string[] subpart;
                        subpart = part[2].Split('.');
                        if (subpart.Length == 2)
                        {
                            if (subpart[1] == "A")
                            {
                                app_no = 1;
                            }
                            else if (subpart[1] == "B")
                            {
                                app_no = 2;
                            }
                            else
                            {
                                app_no = -1;
                            }
                        }
                    }
                }
                if (part.Length > 3)
                {
                    // Requires the token to start with "[" and contain "]"; without them the
                    // bookmark stays empty and the result ends in "_", as in "..._C14_S1_".
                    if (part[3].IndexOf("[") == 0 && part[3].IndexOf("]") > 0)
                    {
                        int ind, ind2;
                        ind = part[3].IndexOf("[");
                        ind2 = part[3].IndexOf("]");
                        // Takes the text between the brackets, so "[3.2.1]" gives "3.2.1".
                        bookmark = part[3].Substring(ind + 1, ind2 - ind - 1);
                        int ind3, ind4;
                        // A table or figure reference is turned into a short "T" or "F" bookmark
                        // when a number follows it.
                        ind3 = bookmark.IndexOf(".Tab");
                        ind4 = bookmark.IndexOf(".Fig");
                        if (ind3 >= 0 || ind4 >= 0)
                        {
                            int ind_no = -1;
                            // Splitting on the last letter of "Tab" or "Fig" leaves the number as
                            // the second piece: "3.2.Tab4" splits on 'b' into "3.2.Ta" and "4",
                            // giving "T4"; "3.2.Fig2" splits on 'g', giving "F2".
                            char delimiter = 'b';
                            if (ind4 >= 0)
                            {
                                delimiter = 'g';
                            }
                            string[] subsubpart;
                            subsubpart = bookmark.Split(delimiter);
                            // Any extra 'b' or 'g' in the bookmark, or text after the number, such
                            // as "Table4", gives more pieces or a failed parse, leaving ind_no at
                            // -1.
                            if (subsubpart.Length == 2)
                            {
                                if (int.TryParse(subsubpart[1], out ind_no))
                                {
                                }
                                else
                                {
                                    ind_no = -1;
                                }
                            }
                            if (ind_no > 0)
                            {
                                if (ind3 >= 0) bookmark = string.Format("T{0:0}", ind_no);
                                if (ind4 >= 0) bookmark = string.Format("F{0:0}", ind_no);
                            }
                            else
                            {
                                // Without a usable number, the text before ".Tab" or ".Fig" is
                                // kept, so "3.2.Table4" becomes "3.2" and then "3_2".
                                bookmark = bookmark.Substring(0, ind4 >= 0 ? ind4 : ind3);
                            }
                        }
                        if (bookmark.Length > 0)
                        {
                            // Dots become underscores to match the bookmark naming, so "3.2.1"
                            // turns into "3_2_1".
                            bookmark = bookmark.Replace(".", "_");
                        }
                    }
                }

                // A section takes precedence over an appendix; the result looks like
                // "MELVENIX-RU-SHIP-Pt3_C14_S1_3_2_1".
                if (ch_no > 0 && sec_no > 0)
                {
                    string pdf_bookmark_pattern = "{0}_C{1:0}_S{2:0}_{3}";
                    pdf_bookmark = string.Format(pdf_bookmark_pattern, pdf_name, ch_no, sec_no, bookmark);
                }
                else if (ch_no > 0 && app_no > 0)
                {
                    // Appendix form, for example "Ch.14 App.B [2.1]" giving "<pdf
                    // name>_C14_A2_2_1".
                    string pdf_bookmark_pattern = "{0}_C{1:0}_A{2:0}_{3}";
                    pdf_bookmark = string.Format(pdf_bookmark_pattern, pdf_name, ch_no, app_no, bookmark);
                }
            }
            // For Pt.5 and Pt.6 the bookmark begins with the message text held in pdf_name, so
            // "not avail" is found after index 0 and that message is shown instead of opening a
            // file.
            if (pdf_bookmark.Length > 0 && pdf_bookmark.IndexOf("not avail") > 0)
            {
                MessageBox.Show(pdf_name, "pdf not availble", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (pdf_bookmark.Length > 0)
            {
                long pageNumber = 0;
                // The PDF is looked up in the Manuals folder under iPath, for example
                // "<iPath>\Manuals\<pdf name>.pdf".
                if (HandlePdf.OpenPdfAndJumpToBookmark(iPath+@"\Manuals\" + pdf_name + ".pdf", pdf_bookmark, out pageNumber) == false)
                {
                    MessageBox.Show("Failed to open Help.", "Failed to open Help", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else
            {
                // Reached when the part is unknown or the chapter together with a section or
                // appendix could not be parsed.
                MessageBox.Show("Failed to open pdf.", "no rule book and/or bookmark set", MessageBoxButton.OK, MessageBoxImage.Warning);
            }



        }

        #region RudderModel properties

        /// <summary>
        /// Excluded from XML serialization; the data lives in RudderData, and these properties only
        /// forward to it for grid binding.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<RudderData.RulesEntry> RulesEntryList
        {
            // Reads give null while no RudderData is loaded, which leaves the bound table empty.
            get { return RudderData?.RulesEntryList; }
            set { RudderData.RulesEntryList = value; }
        }

        [XmlIgnore]
        public ObservableCollection<RulesMissingEntry> RulesMissingEntryList
        {
            get { return RudderData?.RulesMissingEntryList; }
            set { RudderData.RulesMissingEntryList = value; }
        }
        [XmlIgnore]
        public string RulesInfo
        {
            get { return RudderData?.RulesInfo; }
            set { RudderData.RulesInfo = value; }
        }


        #endregion
    }
}
