/*
 * Builds and maintains the property grid for one RulesS11ASigPermModel: input, result and
 * rule-message groups of DataEntry items bound by path to RulesData members. DoInit regenerates
 * these groups before calling the base DoInit, and the finished list is stored in
 * RulesData.ActualItemList. The Insert helpers turn the read-only and auto-refresh booleans into
 * the string flags DataEntry takes, and lay out two-column rows through DataColumn.
 * DoPropertyChanged reacts only to SelectedEntry by calling Refresh. When RulesData.Refresh
 * reports a change, DoRefresh raises PropertyList and, if validation is enabled, matches errors.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Windows.Data;
using System.Resources;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// Init, PropertyList, RulesData, thisModel and the other members used here without being
    /// declared come from the RulesBaseViewModel chain, typed to RulesS11ASigPermModel.
    /// </summary>
    public class RulesS11ASigPermViewModel : RulesBaseViewModel<RulesS11ASigPermModel>
    {
        /// <summary>
        /// The last accepted selection from the grid; it is null until something is chosen, which
        /// the getter reports as DependencyProperty.UnsetValue.
        /// </summary>
        private object _selectedEntry;

        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Selections of any other type are ignored, and the current model stays in place.
            if (selMessage.Selected is RulesS11ASigPermModel)
            {
                Init(selMessage.Selected as RulesS11ASigPermModel);
            }
        }

        protected override void DoInit()
        {
            // RulesData.ActualItemList is reassigned here on both paths of GeneratePropertyList
            // before base.DoInit runs.
            GeneratePropertyList();
            base.DoInit();
        }

        protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a SelectedEntry change triggers a refresh; all other property names are ignored
            // here.
            if (e.PropertyName == "SelectedEntry")
            {
                this.Refresh(e.PropertyName);
            }
        }

        protected override void DoRefresh(string propertyName)
        {
            // RulesData.Refresh decides whether anything changed; when it returns false, neither
            // the PropertyList notification nor validation happens.
            if (RulesData.Refresh(thisModel, propertyName))
            {
                RaisePropertyChanged("PropertyList");
                // Error matching runs only while RulesData.IsPerformValidation is set, and only
                // for the refreshed property name.
                if (RulesData.IsPerformValidation)
                {
                    base.ErrorMatching(this.RulesData, propertyName);
                }
            }
        }
        /// <summary>
        /// Function to insert a single property entry
        /// </summary>
        /// <param name="iResourceManager">"Name of the Resource file (RessourceManager)"</param>
        /// <param name="iName">Name of the property (resource entry)</param>
        /// <param name="uItemGroup">Item to whose ItemsCollection the entry will be added</param>
        /// <param name="iType">Type of the property</param>
        /// <param name="iReadOnly">(optional) Flag, whther the property shall be read-only</param>
        /// <param name="iAutoRefresh">(optional) Flag, whether a change of the property triggers a refresh of the model</param>
        public void InsertProperty(System.Resources.ResourceManager iResourceManager, string iName, ref ItemGroup uItemGroup, DataEntry.EPropertyType iType, bool iReadOnly = false, bool iAutoRefresh = true)
        {
            // DataEntry takes its flags as the strings "true" and "false", so the booleans are
            // mapped here, starting from "false" for both.
            var readOnlyFlag = "false";
            var autoRefreshFlag = "false";
            if (iReadOnly)
            {
                readOnlyFlag = "true";
            }

            // Auto-refresh is only granted to editable entries. With iReadOnly true and
            // iAutoRefresh true, the result is IsReadOnly "true" and no auto-refresh, while the
            // defaults (false, true) give "false" and "true".
            if (iAutoRefresh && !iReadOnly)
            {
                autoRefreshFlag = "true";
            }

            // Only this branch assigns AutoPropertyChangeRefresh; the other branch leaves it at
            // whatever DataEntry holds by default.
            if (autoRefreshFlag == "true")
            {
                // Example: mS11AIy is inserted with the defaults, so it lands here with IsReadOnly
                // "false" and AutoPropertyChangeRefresh "true". The read-only xdL entry falls
                // through to the second branch.
                var i = new DataEntry(iResourceManager, iName)
                {
                    PropertyType = iType,
                    IsReadOnly = readOnlyFlag,
                    AutoPropertyChangeRefresh = autoRefreshFlag
                };
                // The group arrives by ref but is never reassigned, so the entry goes straight
                // into the caller's group.
                uItemGroup.ItemsCollection.Add(i);
                return;
            }
            var j = new DataEntry(iResourceManager, iName)
            {
                PropertyType = iType,
                IsReadOnly = readOnlyFlag
            };
            uItemGroup.ItemsCollection.Add(j);
        }

        /// <summary>
        /// Function to insert a 2 Row-Field Header (labels above 2 columns of entries)
        /// </summary>
        /// <param name="iResourceManager">"Name of the Resource file (RessourceManager)"</param>
        /// <param name="iName0">Name of the 1st Column Header</param>
        /// <param name="iName1">Name of the 2nd Column Header</param>
        /// <param name="uItemGroup">Item to whose ItemsCollection the entry will be added</param>
        public void Insert2FieldHeader(ResourceManager iResourceManager, string iName0, string iName1, ref ItemGroup uItemGroup)
        {
            // The unnamed Button entry that declares two data columns is added ahead of the two
            // Notice labels, which take columns 0 and 1 in that order.
            var items = new DataEntry("")
            {
                PropertyType = DataEntry.EPropertyType.Button,
                NumberOfDataColumns = 2
            };
            // All three entries are appended to the same ItemsCollection, one after another.
            uItemGroup.ItemsCollection.Add(items);

            items = new DataEntry(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, iName0)
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                DataColumn = 0
            };
            uItemGroup.ItemsCollection.Add(items);

            items = new DataEntry(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, iName1)
            {
                PropertyType = DataEntry.EPropertyType.Notice,
                DataColumn = 1
            };
            uItemGroup.ItemsCollection.Add(items);
        }
        /// <summary>
        /// Function to insert singular 2 Row-Field Property (labels aside 2 columns of entries)
        /// </summary>
        /// <param name="iResourceManager">"Name of the Resource file (RessourceManager)"</param>
        /// <param name="iName0">Name of the 1st Column Header</param>
        /// <param name="iName1">Name of the 2nd Column Header</param>
        /// <param name="uItemGroup">Item to whose ItemsCollection the entry will be added</param>
        /// <param name="iType">Type of the property</param>
        /// <param name="iReadOnly">(optional) Flag, whther the property shall be read-only</param>
        /// <param name="iAutoRefresh">(optional) Flag, whether a change of the property triggers a refresh of the model</param>
        public void Insert2FieldProperty(ResourceManager iResourceManager, string iName0, string iName1, ref ItemGroup uItemGroup, DataEntry.EPropertyType iType, bool iReadOnly = false, bool iAutoRefresh = true)
        {
            // The flag mapping matches InsertProperty: read-only forces auto-refresh off, and both
            // column entries share the same type and flags.
            var readOnlyFlag = "false";
            var autoRefreshFlag = "false";
            if (iReadOnly)
            {
                readOnlyFlag = "true";
            }

            if (iAutoRefresh && !iReadOnly)
            {
                autoRefreshFlag = "true";
            }

            if (autoRefreshFlag == "true")
            {
                var i = new DataEntry(iResourceManager, iName0)
                {
                    PropertyType = iType,
                    IsReadOnly = readOnlyFlag,
                    AutoPropertyChangeRefresh = autoRefreshFlag,
                    DataColumn = 0
                };
                uItemGroup.ItemsCollection.Add(i);
                // The same variable is reused for the column-1 entry, which differs from column 0
                // only in its name and DataColumn.
                i = new DataEntry(iResourceManager, iName1)
                {
                    PropertyType = iType,
                    IsReadOnly = readOnlyFlag,
                    AutoPropertyChangeRefresh = autoRefreshFlag,
                    DataColumn = 1
                };
                uItemGroup.ItemsCollection.Add(i);
                return;
            }
            // Every call in GeneratePropertyList passes iReadOnly true, so all two-column rows
            // built here come through this branch without auto-refresh.
            var j = new DataEntry(iResourceManager, iName0)
            {
                PropertyType = iType,
                IsReadOnly = readOnlyFlag,
                DataColumn = 0
            };
            uItemGroup.ItemsCollection.Add(j);
            j = new DataEntry(iResourceManager, iName1)
            {
                PropertyType = iType,
                IsReadOnly = readOnlyFlag,
                DataColumn = 1
            };
            uItemGroup.ItemsCollection.Add(j);
        }

        protected override bool GeneratePropertyList()
        {

            // When the base step reports false, no groups are added here, but
            // RulesData.ActualItemList is still reassigned from CreateItemList before returning
            // false.
            if (!base.GeneratePropertyList())
            {
                RulesData.ActualItemList = CreateItemList();
                // DoInit ignores this result; it matters only to callers that check it.
                return false;
            }

            //Input section
            var itemGroup_Input = new ItemGroup
            {
                GroupHeader = GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager.GetString("GH_Input")
            };
            /* x pos */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mXPos", ref itemGroup_Input, DataEntry.EPropertyType.Numeric);
            /* xdL */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mXdL", ref itemGroup_Input, DataEntry.EPropertyType.Text, true, false);
            /* S11AIy */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11AIy", ref itemGroup_Input, DataEntry.EPropertyType.Text);
            /* S11AN */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11AN", ref itemGroup_Input, DataEntry.EPropertyType.Text);
            /* LoadCenterZ */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mLoadCenterZ", ref itemGroup_Input, DataEntry.EPropertyType.Text);
            /* S11AReH */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mReH", ref itemGroup_Input, DataEntry.EPropertyType.Text);
            /* S11Aqv */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11Aqv", ref itemGroup_Input, DataEntry.EPropertyType.Text);
            /* Atoff */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11Atoff", ref itemGroup_Input, DataEntry.EPropertyType.Text);
            /* MSW hog */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mMSWhog", ref itemGroup_Input, DataEntry.EPropertyType.Text);
            /* MSW sag */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mMSWsag", ref itemGroup_Input, DataEntry.EPropertyType.Text);
            /* QSW pos */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mQSWpos", ref itemGroup_Input, DataEntry.EPropertyType.Text);
            /* QSW neg */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mQSWneg", ref itemGroup_Input, DataEntry.EPropertyType.Text);


            // The input group is complete here. Only the x position is Numeric, and the xdL entry
            // is read-only without auto-refresh. Every other input is editable Text inserted with
            // auto-refresh on.
            PropertyList.Add(itemGroup_Input);

            //Output section
            var itemGroup_Output = new ItemGroup
            {
                GroupHeader = GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager.GetString("GH_Result")
            };
            /* "Results S11A1" header text */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "", ref itemGroup_Output, DataEntry.EPropertyType.Title, true, false);
            /* S11ASighg */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11ASighg", ref itemGroup_Output, DataEntry.EPropertyType.Text, true, false);
            /* S11ATauhg */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11ATauhg", ref itemGroup_Output, DataEntry.EPropertyType.Text, true, false);
            /* "Bending Stresses in hogging and sagging" header text */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "", ref itemGroup_Output, DataEntry.EPropertyType.Title, true, false);
            /* S11ASighg hog/sag */
            Insert2FieldHeader(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "TX_HogMax", "TX_SagMin", ref itemGroup_Output);
            /* S11ASighg hog1 sag1*/
            Insert2FieldProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11ASighghog", "RulesData.mS11ASighgsag", ref itemGroup_Output, DataEntry.EPropertyType.Text, true, false);
            /* S11ATauhg hog2 sag2*/
            Insert2FieldProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11ATauhgpos", "RulesData.mS11ATauhgneg", ref itemGroup_Output, DataEntry.EPropertyType.Text, true, false);
            /* "Reference Stresses" header text */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "", ref itemGroup_Output, DataEntry.EPropertyType.Title, true, false);
            /* S11ASigeq hog/sag */
            Insert2FieldProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11ASigeqhog", "RulesData.mS11ASigeqsag", ref itemGroup_Output, DataEntry.EPropertyType.Text, true, false);
            /* S11ASigead_perm hog/sag */
            Insert2FieldProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11ASigpermhog", "RulesData.mS11ASigpermsag", ref itemGroup_Output, DataEntry.EPropertyType.Text, true, false);
            /* "Reference Stresses" header text */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "", ref itemGroup_Output, DataEntry.EPropertyType.Title, true, false);
            /* S11ATaueq pos/neg */
            Insert2FieldProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11ATaueqpos", "RulesData.mS11ATaueqneg", ref itemGroup_Output, DataEntry.EPropertyType.Text, true, false);
            /* S11ATauad_perm pos/neg */
            Insert2FieldProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.mS11ATaupermpos", "RulesData.mS11ATaupermneg", ref itemGroup_Output, DataEntry.EPropertyType.Text, true, false);
            /* "WVS" header text */
            InsertProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "", ref itemGroup_Output, DataEntry.EPropertyType.Title, true, false);
            /* WV hog/sag */
            Insert2FieldProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.MWVS11Ahog", "RulesData.MWVS11Asag", ref itemGroup_Output, DataEntry.EPropertyType.Text, true, false);
            /* QS pos/neg */
            Insert2FieldProperty(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.QWVS11Apos", "RulesData.QWVS11Aneg", ref itemGroup_Output, DataEntry.EPropertyType.Text, true, false);
            // Every result entry inserted through InsertProperty or Insert2FieldProperty is
            // read-only without auto-refresh. As their RulesData paths show, the two-column rows
            // pair hog with sag or pos with neg members.
            PropertyList.Add(itemGroup_Output);


            //Section with Rule Message
            var itemGropuMessage = new ItemGroup
            {
                GroupHeader = GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager.GetString("GH_RuleInfo")
            };
            // The rule messages appear as a read-only Comment entry bound to
            // RulesData.RuleMessages. It is built directly rather than through InsertProperty, so
            // AutoPropertyChangeRefresh is not set.
            var items = new DataEntry(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager, "RulesData.RuleMessages")
            {
                PropertyType = DataEntry.EPropertyType.Comment,
                IsReadOnly = "true"
            };
            itemGropuMessage.ItemsCollection.Add(items);
            // The message group is added last of the three, after the inputs and results.
            PropertyList.Add(itemGropuMessage);

            // This is assigned only after the input, result and rule-information groups have all
            // been added to PropertyList, and the method then reports success.
            RulesData.ActualItemList = CreateItemList();

            return true;
        }

        /// <summary>
        /// This constructor does no initialisation, so the instance has no model until Init is
        /// called, for example from DoSelectionChanged.
        /// </summary>
        public RulesS11ASigPermViewModel()
        {
        }

        public RulesS11ASigPermViewModel(RulesS11ASigPermModel model)
        {
            // Init runs with the given model right away, so construction and initialisation happen
            // together.
            Init(model);
        }
        public object SelectedEntry
        {
            get
            {
                // A null selection is returned as DependencyProperty.UnsetValue, which WPF treats
                // as the absence of a value rather than as a null selection.
                return _selectedEntry ?? DependencyProperty.UnsetValue;
            }

            set
            {
                // The comparison is by reference, since both operands are typed object.
                if (_selectedEntry != value)
                {
                    // Guard against the setter being called with the new-item placeholder while the CollectionView is refreshing.
                    if (value != CollectionView.NewItemPlaceholder)
                    {
                        // Only values other than the placeholder are stored; the placeholder
                        // leaves the previous selection in place.
                        _selectedEntry = value;
                    }
                }
                // The notification is raised even when the value was unchanged or rejected, so a
                // bound target that showed the placeholder re-reads the kept selection.
                RaisePropertyChanged("SelectedEntry");
            }
        }
    }
}
