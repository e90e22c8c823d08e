/*
 * Base view model for window calculation views. It exposes the model's WindowData and keeps it in
 * step with a list of named rule sets. Each rule set stores the whole workspace as a serialized
 * string. When the selected rule set changes, the current workspace is saved into the previously
 * selected entry, and the new entry's string is deserialized and copied into WindowData. A toolbar
 * built with the property list offers a rule set combo box plus Create, Delete and Sort buttons,
 * whose click handler edits RuleSetEntryList and reloads the workspace from the chosen entry.
 * SetThisModel must assign WindowData before DoInit, because DoInit subscribes to its change
 * events without a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Interface;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Properties;
using GALDALOR.Nauticus.Hull.WindowsCalculationsPlugin.Model;
using Microsoft.VisualBasic;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels
{
    public abstract class WindowBaseViewModel<VM> : GenericBaseViewModel<VM>,
                                                    IGenericToolbarBaseViewModel,
                                                    IWindowBaseViewModel
    {
        #region Instance

        /// <summary>
        /// Assigned from the model in SetThisModel. DoInit, DoRefresh, the dump and the toolbar
        /// handler all dereference it without a null check.
        /// </summary>
        public WindowData WindowData { get; set; }

        [XmlIgnore]
        public ObservableCollection<string> RulesErrorList
        {
            get
            {
                // Returns null until WindowData has been assigned.
                return WindowData?.RulesErrorList;
            }
        }

        [XmlIgnore]
        public ObservableCollection<GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel.RulesMissingEntry> RulesMissingEntryList
        {
            get
            {
                return WindowData?.RulesMissingEntryList;
            }
        }

        #endregion


        #region Constructor


        protected WindowBaseViewModel()
	    {
            TopTitle = "Window calculation according ...";
        }


        #endregion


        #region Protected Methods

        protected override void SetThisModel(VM model)
        {
            base.SetThisModel(model);

            // A model that is not a WindowBaseModel leaves WindowData unchanged, so any earlier
            // value is kept.
            if (thisModel is WindowBaseModel single)
            {
                WindowData = single.WindowData;
            }
        }

        /// <summary>
        /// Gives the base class the model's WindowData rather than the model itself, or null when
        /// there is no WindowBaseModel.
        /// </summary>
        protected override GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel GetModel()
        {
            if (thisModel != null)
            {
                if (thisModel is WindowBaseModel single)
                {
                    return single.WindowData;
                }
            }

            return null;
        }

        public override void UnsubscribeRulesDataProperyChange()
        {
            WindowData.PropertyChanged -= ModelDataPropertyChanged;
        }

        protected override void DoInit()
        {
            // Removing the handler before adding it keeps it attached exactly once, even when
            // DoInit runs more than once.
            WindowData.PropertyChanged -= ModelDataPropertyChanged;
            WindowData.PropertyChanged += ModelDataPropertyChanged;

            base.DoInit();
            ModelDataAutoPropertyChangedRefresh();

            (thisModel as WindowData)?.GetCsisData();

            DoInitPost();
        }

        protected override void ModelDataAutoPropertyChangedRefresh()
        {
            base.ModelDataAutoPropertyChangedRefresh();
        }

        protected override void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of rule set selection goes through Refresh so that DoRefresh can swap the
            // workspace. Every other property is left to the base handling.
            if (e.PropertyName == "RuleSetEntry")
            {
                Refresh(e.PropertyName);
            }
            else
            {
                base.ModelDataPropertyChanged(sender, e);
            }
        }

        protected override string PropertyName4Transform()
        {
            // This prefix matches the binding paths used by the toolbar entries, such as
            // WindowData.ComboRuleSetEntry.
            return "WindowData.";
        }

        protected override void OnPropertyChangedAll()
        {
            base.OnPropertyChangedAll();

            // Raises notifications for the rule set properties in addition to those raised by the
            // base.
            RaisePropertyChanged(() => WindowData);
            RaisePropertyChanged(() => WindowData.RuleSetEntry);
            RaisePropertyChanged(() => WindowData.RuleSetEntryList);
        }

        protected override void DoRefresh(string propertyName)
        {
            // Only a real change of selection swaps data. Reselecting the old entry falls through
            // to the base refresh.
            if (propertyName == "RuleSetEntry"
                && !WindowData.RuleSetEntry.Equals(WindowData.GetOldRuleSetEntry()))
            {
                // The workspace's current item must be a WindowPart, or the cast throws.
                WindowPart plugin = (WindowPart)WindowData.GetWorkspace().CurrentItem;
                // Example: with entries Default, A, B and the selection moving from A to B, old is
                // 1, so the workspace is saved into A before B is loaded from index 2.
                var old = WindowData.RuleSetEntryList.IndexOf(WindowData.GetOldRuleSetEntry());

                // Save current information to old item before change dataset to new item
                WindowData.RuleSetEntryList.ElementAt(old).DataSet = plugin.WorkSpace2DataSetString();

                var index = WindowData.RuleSetEntryList.IndexOf(WindowData.RuleSetEntry);

                // Deserialize child dataset
                Stream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(WindowData.RuleSetEntryList[index].DataSet);
                writer.Flush();
                // The stream is rewound after flushing so the deserializer reads the string from
                // its start.
                stream.Seek(0, SeekOrigin.Begin);
                WindowPart deserializedChild =
                    (WindowPart)ServiceContainer.Current.Resolve<IConceptCategorySerializationService>()
                        .Deserialize(typeof(WindowPart), stream);

                // Set workspace
                WindowData.SetRulesData(deserializedChild.WindowDataChild,
                    new[]
                    {
                        "RuleSetEntry",
                        "RuleSetEntryList", 
                        "ActualItemList"
                    });

                // Update UI
                WindowData.SetComboRuleSetEntryWithoutRuleSetEntry(null);
                // Setting null first and then the current entry forces a real change, so the combo
                // box shows the reloaded selection.
                WindowData.SetComboRuleSetEntryWithoutRuleSetEntry(WindowData.RuleSetEntry);
                UpdateModelViewDependingOnData();
                RaisePropertyChanged("WindowData");
            }
            else
            {
                base.DoRefresh(propertyName);
            }
        }

        /// <summary>
        ///     Generates the property list and adds the rule set toolbar
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // The toolbar is built only when the base property list was generated.
            if (!base.GeneratePropertyList())
            {
                return false;
            }

            CreateToolbarList();

            return true;
        }

        /// <summary>
        /// Works like GeneratePropertyList but does not add the rule set toolbar.
        /// </summary>
        protected bool GeneratePropertyListProperties()
        {
            if (!base.GeneratePropertyList())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one toolbar group whose entries bind by path into WindowData. The combo uses each
        /// entry's Name as both its value and its display text, and each button's enabled state is
        /// bound to a WindowData flag.
        /// </summary>
        private void CreateToolbarList()
        {
            //Toolbar
            var item = new ToolbarItemGroup();

            // Rule Set list
            var dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.ComboRuleSetEntry") 
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "WindowData.RuleSetEntryList",
                ComboBoxSelectedValuePath = "Name",
                ComboBoxDisplayMemberPath = "Name",
                Tooltip = "Description",
                TooltipKind = DataEntry.ETooltipKind.TextBinding,
                AutoPropertyChangeRefresh = "ComboRuleSetEntry",
                IsEnabled = "WindowData.IsRuleSetChange"
            };

            item.ItemsCollection.Add(dataEntry);

            // Rule Set toolbar button
            dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.tCreate")
            {
                PropertyType = DataEntry.EPropertyType.Button,
                Tooltip = "Create a new Rule Set",
                IsEnabled = "WindowData.IsRuleSetCreate"
            };
            item.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.tDelete")
            {
                PropertyType = DataEntry.EPropertyType.Button,
                Tooltip = "Delete an existing Rule Set",
                IsEnabled = "WindowData.IsRuleSetDelete"
            };
            item.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.tSort")
            {
                PropertyType = DataEntry.EPropertyType.Button,
                Tooltip = "Sort Rule Sets by name",
                IsEnabled = "WindowData.IsRuleSetSort"
            };
            item.ItemsCollection.Add(dataEntry);

            ToolbarPropertyList.Add(item);
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Writes the four rule list strings from WindowData, each on its own line.
        /// </summary>
        public override void DumpIndividualData(StreamWriter iDumpFile)
        {
            iDumpFile.WriteLine(WindowData.RulesListToString());
            iDumpFile.WriteLine(WindowData.RulesWngListToString());
            iDumpFile.WriteLine(WindowData.RulesErrListToString());
            iDumpFile.WriteLine(WindowData.RulesDbgListToString());
        }

        public void ToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                // The button's displayed content chooses the action, so it must read exactly
                // Create, Delete or Sort.
                string senderResult = button.Content.ToString();

                WindowPart plugin = (WindowPart)WindowData.GetWorkspace().CurrentItem;

                if (senderResult == "Create")
                {
                    // The workspace is saved into the selected entry first, so the new entry
                    // starts as a copy of it.
                    WindowData.RuleSetEntry.DataSet = plugin.WorkSpace2DataSetString();

                    // Proposes the first free default name, counting up from the list size. For
                    // example, with three entries it tries Rule Set 3, then Rule Set 4 if that
                    // name is taken.
                    var index = WindowData.RuleSetEntryList.Count;

                    string name;
                    do
                    {
                        name = @"Rule Set " + index;
                        index++;
                    } while (WindowData.RuleSetEntryList.Where(item => item.Name == name).Count() > 0);

                    // InputBox returns an empty string on cancel, which leaves the list unchanged.
                    name = Interaction.InputBox("Set data set name", "Set data set name", name);
                    var exist = WindowData.RuleSetEntryList.Where(item => item.Name == name).Count() > 0;
                    if ((name != "") && !exist)
                    {
                        WindowData.RuleSetEntryList.Add(new RuleSetEntry
                        {
                            Name = name,
                            Description = name,
                            DataSet = string.Copy(WindowData.RuleSetEntry.DataSet)
                        });
                        // Selects the newly added last entry without triggering DoRefresh, since
                        // the workspace was already saved above.
                        WindowData.SetRuleSetEntryWithoutRefresh(WindowData.RuleSetEntryList[WindowData.RuleSetEntryList.Count - 1]);
                    }
                    else if (name != "")
                    {
                        // An existing name selects that entry instead of adding a duplicate.
                        foreach (var item in WindowData.RuleSetEntryList)
                        {
                            if (item.Name == name)
                            {
                                WindowData.SetRuleSetEntryWithoutRefresh(item);
                            }
                        }
                    }

                    // Loads the selected entry's data set into the workspace by its list position.
                    var oldOrderRuleSetEntryList = WindowData.RuleSetEntryList.IndexOf(WindowData.RuleSetEntry);
                    plugin.DataSetString2Workspace(WindowData, oldOrderRuleSetEntryList);
                    RaisePropertyChanged("WindowData");
                }
                else if (senderResult == "Delete")
                {
                    var old = WindowData.RuleSetEntry.Name;
                    // The entry named Default is never deleted.
                    if ((old != "Default") && (MessageBox.Show(@"Delete data set " + old + @"?", "Delete data set", MessageBoxButton.OKCancel) == MessageBoxResult.OK))
                    {
                        foreach (var item in WindowData.RuleSetEntryList)
                        {
                            if (item.Name == old)
                            {
                                // The selection moves to the first entry before removal, so the
                                // deleted entry is not left selected. The break ends the loop
                                // because the collection has just changed.
                                WindowData.RuleSetEntry = WindowData.RuleSetEntryList[0];
                                WindowData.RuleSetEntryList.Remove(item);
                                break;
                            }
                        }
                        plugin.DataSetString2Workspace(WindowData, 0);
                        RaisePropertyChanged("RulesData");
                    }
                }
                else if (senderResult == "Sort")
                {
                    var reorder = new List<RuleSetEntry>();

                    // Saves the workspace into the current entry before the selection is reset to
                    // the first entry below.
                    WindowData.RuleSetEntry.DataSet = plugin.WorkSpace2DataSetString();

                    // Sorts every name except Default and puts entry 0 back in front, so reorder
                    // holds the target order with the first entry kept first.
                    reorder = WindowData.RuleSetEntryList
                                .OrderBy(item => item.Name)
                                .Where(n => n.Name != "Default")
                                .ToList();
                    reorder.Insert(0, WindowData.RuleSetEntryList[0]);

                    var i = reorder.Count() - 1;
                    var j = -1;
                    // Walks from the end, moving each out-of-place entry to its target index and
                    // stepping back only once position i matches. For example, Default, C, A, B
                    // becomes Default, C, B, A, then Default, A, C, B, then Default, A, B, C.
                    while (i >= 0)
                    {
                        if (WindowData.RuleSetEntryList[i] != reorder[i])
                        {
                            j = reorder.IndexOf(WindowData.RuleSetEntryList[i]);
                            // Move keeps the same entry objects and raises move notifications for
                            // bound views.
                            WindowData.RuleSetEntryList.Move(i, j);
                        }
                        else
                        {
                            i--;
                        }
                    }
                    // After sorting, the selection and the workspace are reset to the first entry.
                    WindowData.RuleSetEntry = WindowData.RuleSetEntryList[0];
                    plugin.DataSetString2Workspace(WindowData, 0);
                    RaisePropertyChanged("RulesData");
                }
            }
        }
        #endregion
    }
}
