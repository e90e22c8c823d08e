/*
 * Generic base view model for the rules pages. It takes RulesData from the model, subscribes to
 * its property changes and hands RulesData to the generic base as the object that is bound. It
 * also builds a toolbar that switches, creates, deletes and sorts rule sets. Each rule set stores
 * its whole workspace as a serialized string. On a switch, the current workspace is saved into the
 * old entry, and the new entry's string is deserialized back into RulesData. The toolbar handlers
 * follow the same save-then-reload order before selecting an entry.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Commons.GenericDataControl.Interface;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// VM is the model type passed to Init. Only models that are RulesBaseModel supply RulesData.
    /// </summary>
    public abstract class RulesBaseViewModel<VM> :
        GenericBaseViewModel<VM>, IGenericToolbarBaseViewModel, IRulesBaseViewModel
    {
        public RulesData RulesData
        {
            get; set;
        }

        /// <summary>
        /// Returns null while no RulesData is set, so bindings see an empty source rather than an
        /// exception.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<String> RulesErrorList
        {
            get
            {
                return RulesData?.RulesErrorList;
            }
        }

        [XmlIgnore]
        public ObservableCollection<GenericDataBaseModel.RulesMissingEntry> RulesMissingEntryList
        {
            get
            {
                return RulesData?.RulesMissingEntryList;
            }
        }

        protected RulesBaseViewModel(){
            TopTitle = "Rules calculation according OBBEBEX rules, July 2018";
        }
        /// <summary>
        /// The base stores the model first. After that, RulesData is taken from it only when it is
        /// a RulesBaseModel. Otherwise RulesData keeps its previous value.
        /// </summary>
        protected override void SetThisModel(VM model)
        {
            base.SetThisModel(model);
            
            RulesBaseModel rulesBaseModel = thisModel as RulesBaseModel;
            if (rulesBaseModel != null)
            {
                RulesData = rulesBaseModel.RulesData;
            }
        }
        /// <summary>
        /// Returns the model's RulesData rather than the model itself, so the generic base binds
        /// against RulesData. Returns null when there is no model or the model is not a
        /// RulesBaseModel.
        /// </summary>
        protected override GenericDataBaseModel GetModel()
        {
            if (thisModel != null)
            {
                RulesBaseModel rulesBaseModel = thisModel as RulesBaseModel;
                if (rulesBaseModel != null)
                    return (rulesBaseModel.RulesData);
            }
                    
            return null;
        }

        /// <summary>
        /// Needs RulesData to be set. With a null RulesData this throws.
        /// </summary>
        public override void UnsubscribeRulesDataProperyChange()
        {
            RulesData.PropertyChanged -= ModelDataPropertyChanged;
        }

        protected override void DoInit()
        {
            // Removing the handler before adding it keeps one subscription even when DoInit runs
            // more than once. Removing a handler that is not attached does nothing.
            RulesData.PropertyChanged -= ModelDataPropertyChanged;
            RulesData.PropertyChanged += ModelDataPropertyChanged;
            base.DoInit();

            // The composite material tables are filled before the auto refresh below, so refreshed
            // properties can use them.
            OnInitCompositeMaterial();

            ModelDataAutoPropertyChangedRefresh();
            (thisModel as RulesData)?.GetCsisData();
            
            DoInitPost();
        }
        protected override void ModelDataAutoPropertyChangedRefresh()
        {
            base.ModelDataAutoPropertyChangedRefresh();
        }

        protected override void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of RuleSetEntry goes to Refresh, so DoRefresh can swap the whole workspace.
            // All other properties take the base path.
            if (e.PropertyName == "RuleSetEntry")
            {
                Refresh(e.PropertyName);
                return;
            }

            base.ModelDataPropertyChanged(sender, e);
        }
        protected override string PropertyName4Transform()
        {
            // This prefix matches the binding paths used for the toolbar entries, for example
            // RulesData.ComboRuleSetEntry.
            return "RulesData.";
        }
        protected override void OnPropertyChangedAll()
        {
            base.OnPropertyChangedAll();
            RaisePropertyChanged("RulesData");
            RaisePropertyChanged("RuleSetEntry");
            RaisePropertyChanged("RuleSetEntryList");
        }
        protected override void DoRefresh(string propertyName)
        {
            // Runs only when the selected entry differs from the previous one. The old entry must
            // still be in the list, because an index of -1 makes ElementAt throw.
            if ( propertyName == "RuleSetEntry" && !RulesData.RuleSetEntry.Equals(RulesData.GetOldRuleSetEntry()))
            {
                RulesPart rulesRoot = (RulesPart)RulesData.GetWorkspace().CurrentItem;

                // Save previous rule set in current Rule Set List
                int oldRuleSetEntryIndx = RulesData.RuleSetEntryList.IndexOf(RulesData.GetOldRuleSetEntry());
                RulesData.RuleSetEntryList.ElementAt(oldRuleSetEntryIndx).DataSet = rulesRoot.WorkSpace2DataSetString();

                // Restore new rule set
                int ruleSetEntryIndx = RulesData.RuleSetEntryList.IndexOf(RulesData.RuleSetEntry);
                // The stored string is written into a memory stream. Flush pushes the buffered
                // text into the stream, and Seek rewinds it so the deserializer reads from the
                // start. Without these two steps the stream would read as empty or cut short.
                Stream memoryStream = new MemoryStream();
                StreamWriter memoryWriter = new StreamWriter(memoryStream);
                memoryWriter.Write(RulesData.RuleSetEntryList[ruleSetEntryIndx].DataSet);
                memoryWriter.Flush();
                memoryStream.Seek(0, SeekOrigin.Begin);            
                RulesPart newRulesRoot = (RulesPart)ServiceContainer.Current.Resolve<IConceptCategorySerializationService>().Deserialize(typeof(RulesPart), memoryStream);
                // Copies the deserialized data into RulesData but leaves out the three named
                // properties, so the current selection, the entry list and the actual item list
                // survive the swap.
                RulesData.SetRulesData(newRulesRoot.RulesDataChild, new string[] { "RuleSetEntry", "RuleSetEntryList", "ActualItemList" });
                RulesData.SetComboRuleSetEntryWithoutRuleSetEntry(null);
                RulesData.SetComboRuleSetEntryWithoutRuleSetEntry(RulesData.RuleSetEntry);
                UpdateModelViewDependingOnData();
                RaisePropertyChanged("RulesData");
                return;
            }
            base.DoRefresh(propertyName);
       }
        /// <summary>
        /// Adds the rule-set toolbar once the base property list has been built successfully. A
        /// failure in the base skips the toolbar.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            if (!base.GeneratePropertyList())
                return false;

            CreateToolbarList();

            return true;
        }

        /// <summary>
        /// Calls the base list directly and not this class's override, so a subclass gets the
        /// property list without a rule-set toolbar.
        /// </summary>
        protected bool GeneratePropertyListProperties()
        {
            if (!base.GeneratePropertyList())
                return false;

            return true;
        }

        /// <summary>
        /// Builds one toolbar group. It holds a combo that lists rule sets, using Name as both
        /// value and display text, followed by Create, Delete and Sort buttons. Each control is
        /// enabled by its own RulesData flag.
        /// </summary>
        private void CreateToolbarList()
        {
            DataEntry item;
            ToolbarItemGroup comboGroup = new ToolbarItemGroup();
                item = new DataEntry(Properties.Resources.ResourceManager, "RulesData.ComboRuleSetEntry")
                {
                    PropertyType = DataEntry.EPropertyType.ComboBox,
                    ComboBoxItemsSource = "RulesData.RuleSetEntryList",
                    ComboBoxSelectedValuePath = "Name",
                    ComboBoxDisplayMemberPath = "Name",
                    Tooltip = "Description",
                    TooltipKind = DataEntry.ETooltipKind.TextBinding,
                    AutoPropertyChangeRefresh = "ComboRuleSetEntry",
                    IsEnabled = "RulesData.IsRuleSetChange"
                };
                comboGroup.ItemsCollection.Add(item);

                item = new DataEntry(Properties.Resources.ResourceManager, "RulesData.tCreate")
                {
                    PropertyType = DataEntry.EPropertyType.Button,
                    Tooltip = "Create a new Rule Set",
                    IsEnabled = "RulesData.IsRuleSetCreate"
                };
                comboGroup.ItemsCollection.Add(item);

                item = new DataEntry(Properties.Resources.ResourceManager, "RulesData.tDelete")
                {
                    PropertyType = DataEntry.EPropertyType.Button,
                    Tooltip = "Delete an existing Rule Set",
                    IsEnabled = "RulesData.IsRuleSetDelete"
                };
                comboGroup.ItemsCollection.Add(item);

                item = new DataEntry(Properties.Resources.ResourceManager, "RulesData.tSort")
                {
                    PropertyType = DataEntry.EPropertyType.Button,
                    Tooltip = "Sort Rule Sets by name",
                    IsEnabled = "RulesData.IsRuleSetSort"
                };
                comboGroup.ItemsCollection.Add(item);

            ToolbarPropertyList.Add(comboGroup);

        }


        /// <summary>
        /// Writes the four RulesData lists to the dump in a fixed order: main, warnings, errors and
        /// debug.
        /// </summary>
        public override void DumpIndividualData(StreamWriter iDumpFile)
        {
			iDumpFile.WriteLine(RulesData.RulesListToString());
			iDumpFile.WriteLine(RulesData.RulesWngListToString());
			iDumpFile.WriteLine(RulesData.RulesErrListToString());
			iDumpFile.WriteLine(RulesData.RulesDbgListToString());
		}

        /// <summary>
        /// Dispatches on the button's Content text. Any caption other than Create, Delete or Sort
        /// does nothing.
        /// </summary>
        public virtual void ToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            Button item = sender as Button;
            if (item != null)
            {
                string title = item.Content.ToString();

                RulesPart rulesRoot = (RulesPart)RulesData.GetWorkspace().CurrentItem;

                if (title == "Create")
                {
                    // Saves the live workspace into the current entry first, so the copy below
                    // contains the latest edits.
                    RulesData.RuleSetEntry.DataSet = rulesRoot.WorkSpace2DataSetString();

                    // Proposes the first free default name, counting from the list size. With 3
                    // entries the loop tries "Rule Set 3", then "Rule Set 4" if that name is
                    // taken, and so on.
                    int n = RulesData.RuleSetEntryList.Count;
                    string name;
                    do
                    {
                        name = "Rule Set " + n;
                        n++;
                    } while (RulesData.RuleSetEntryList.Where(item => item.Name == name).Count() > 0);

                    // The VB InputBox returns an empty string on cancel. An empty name then adds
                    // nothing and changes no selection.
                    name = Microsoft.VisualBasic.Interaction.InputBox("Set data set name", "Set data set name", name, -1, -1);
                    bool flag = RulesData.RuleSetEntryList.Where(item => item.Name == name).Count() > 0;
                    // A new, unique name adds a copy of the current data set and selects it
                    // without a refresh. A name that already exists just selects that entry.
                    if ((name != "") && !flag)
                    {
                        RulesData.RuleSetEntryList.Add(new RuleSetEntry()
                        {
                            Name = name,
                            Description = name,
                            DataSet = String.Copy(RulesData.RuleSetEntry.DataSet)
                        });
                        RulesData.SetRuleSetEntryWithoutRefresh(RulesData.RuleSetEntryList[RulesData.RuleSetEntryList.Count - 1]);
                    }
                    else if (name != "")
                    {
                        foreach (RuleSetEntry rule in RulesData.RuleSetEntryList)
                        {
                            if (rule.Name == name)
                                RulesData.SetRuleSetEntryWithoutRefresh(rule);
                        }
                    }
                    int ruleSetIndex = RulesData.RuleSetEntryList.IndexOf(RulesData.RuleSetEntry);
                    // Runs in every case, cancel included, and reloads the workspace from
                    // whichever entry is now selected.
                    rulesRoot.DataSetString2Workspace(RulesData, ruleSetIndex);
                    RaisePropertyChanged("RulesData");
                }
                else if (title == "Delete")
                {
                    String name = RulesData.RuleSetEntry.Name;
                    // The entry named Default can never be deleted.
                    if (name != "Default")
                    {
                        if (MessageBox.Show("Delete data set " + name + "?", "Delete data set", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {

                            foreach (RuleSetEntry ruleSet in RulesData.RuleSetEntryList)
                            {
                                if (ruleSet.Name == name)
                                {
                                    // The first entry is selected before the removal. The loop
                                    // breaks at once because the collection has just changed under
                                    // the foreach.
                                    RulesData.RuleSetEntry = RulesData.RuleSetEntryList[0];
                                    RulesData.RuleSetEntryList.Remove(ruleSet);
                                    break;
                                }
                            }
                            rulesRoot.DataSetString2Workspace(RulesData, 0);
                            RaisePropertyChanged("RulesData");
                        }
                    }
                    
                }
                else if ( title == "Sort" ) 
                {
                    List<RuleSetEntry> OrderedEntries = new List<RuleSetEntry>();

                    // Save previous rule set in current Rule Set List
                    RulesData.RuleSetEntry.DataSet = rulesRoot.WorkSpace2DataSetString();
                    // Sorts by name with Default left out, then puts the current first entry back
                    // at the front.
                    OrderedEntries = RulesData.RuleSetEntryList.OrderBy(item => item.Name).Where(n => (n.Name != "Default")).ToList();
                    OrderedEntries.Insert(0, RulesData.RuleSetEntryList[0]);

                    // Works from the end of the list. When a position holds the wrong entry, that
                    // entry is moved to its sorted index and the same position is checked again.
                    // Otherwise the loop steps down. Example: list D,C,A,B with target D,A,B,C
                    // moves B to 2, A to 1 and B to 2, which gives D,A,B,C. The loop then walks
                    // down to 0. Move raises move notifications instead of a reset.
                    int count = OrderedEntries.Count() - 1;
                    int index = -1;
                    while (count >= 0)
                    {
                        if (RulesData.RuleSetEntryList[count] != OrderedEntries[count])
                        {
                            index = OrderedEntries.IndexOf(RulesData.RuleSetEntryList[count]);
                            RulesData.RuleSetEntryList.Move(count, index);
                        }
                        else
                        {
                            count--;
                        }

                    }
                    // After sorting, the first entry is selected and its stored workspace is
                    // loaded.
                    RulesData.RuleSetEntry = RulesData.RuleSetEntryList[0];
                    rulesRoot.DataSetString2Workspace(RulesData, 0);
                    RaisePropertyChanged("RulesData");
                }
            }
        }
        
        /// <summary>
        /// Called from DoInit before the model refresh.
        /// </summary>
        protected void OnInitCompositeMaterial()
        {
            RulesData.InitRuYachtPt3Ch5Sect6FibreTable();
            RulesData.InitRuYachtPt3Ch5Sect6MatrixTable();
        }

        /// <summary>
        /// The title's NumberOfChilds of 5 must equal the number of column entries added after it.
        /// Adding or removing a column means changing it. Returns the same group so calls can be
        /// chained.
        /// </summary>
        protected ItemGroup AddMaterialTable(ItemGroup itemGroup)
        {
            DataEntry item = new DataEntry(Properties.Resources.ResourceManager, "MaterialList")
            {
                NumberOfChilds = 5,
                PropertyType = DataEntry.EPropertyType.Title,
                TableIsInteractive = false,
                IsEnabled = "IsEnabled"
            };
            itemGroup.ItemsCollection.Add(item);

            item = new DataEntry(Properties.Resources.ResourceManager, "MaterialName")
            {
                PropertyType = DataEntry.EPropertyType.Table,
                IsReadOnly = "true",
                TableColumnWidth = 120
            };
            itemGroup.ItemsCollection.Add(item);
            item = new DataEntry(Properties.Resources.ResourceManager, "MaterialGrade")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "MaterialGradesList",
                ComboBoxSelectedValue = "MaterialGrade",
                TableColumnWidth = 100
            };
            itemGroup.ItemsCollection.Add(item);
            item = new DataEntry(Properties.Resources.ResourceManager, "MaterialDescription")
            {
                PropertyType = DataEntry.EPropertyType.Table,
                IsReadOnly = "FixMaterial",
                TableColumnWidth = 120
            };
            itemGroup.ItemsCollection.Add(item);

            item = new DataEntry(Properties.Resources.ResourceManager, "REH")
            {
                PropertyType = DataEntry.EPropertyType.Table,
                IsReadOnly = "FixMaterial",
                TableColumnWidth = 60
            };
            itemGroup.ItemsCollection.Add(item);

            item = new DataEntry(Properties.Resources.ResourceManager, "K")
            {
                PropertyType = DataEntry.EPropertyType.Table,
                IsReadOnly = "true",
                TableColumnWidth = 60
            };
            itemGroup.ItemsCollection.Add(item);

            return itemGroup;

        }

    }
}
