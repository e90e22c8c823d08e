/*
 * Builds the property-grid rows for a single selected stiffener connection view model.
 * GetDataModels installs a ConnectionPropertyFilter bound to that view model, and
 * GetPropertyModels turns its properties into labelled, categorised rows in a fixed order.
 * SortDataModels numbers the categories and restores which ones were expanded. Expansion state
 * lives in _expanded and is filled by Cat_PropertyChanged, so it outlives individual category
 * models. When a view model raises CategoryAffected, the grid re-runs the filter, which checks
 * again which categories are hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Grids;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Nauticus.Scantlings.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.DataFactories
{
    class PropDataFactory_StiffenerConnections : DataFactoryBase
    {
        /// <summary>
        /// Holds the last known IsExpanded value per category display name, so the state outlives
        /// individual category model instances. Names missing from it are treated as collapsed in
        /// SortDataModels.
        /// </summary>
        Dictionary<string, bool> _expanded = new Dictionary<string, bool>();

        /// <summary>
        /// View models whose CategoryAffected event already has the re-arrange handler attached.
        /// </summary>
        readonly ConditionalWeakTable<StiffenerConnectionVM, object> _categoryHooked = new ConditionalWeakTable<StiffenerConnectionVM, object>();

        /// <summary>
        /// Answers only a root request for exactly one selected object. Child requests and
        /// multi-selections get null rather than models.
        /// </summary>
        public override IList<IDataModel> GetDataModels(IDataFactoryRequest request)
        {
            if (request.Parent == null && request.DataObjects.Count == 1)
            {
                var scvm = request.DataObjects[0] as StiffenerConnectionVM;
                if (scvm != null)
                {
                    //Filter
                    PropertyGrid propGrid = request.Source as PropertyGrid;
                    if (propGrid != null)
                    {
                        var filter = propGrid.DataFilter as ConnectionPropertyFilter;
                        // The filter is replaced only when it is missing or bound to a different
                        // view model, so reselecting the same connection keeps the existing filter
                        // instance. Switching IsFilterActive on makes the grid apply it.
                        if (filter == null || filter.VM != scvm)
                        {
                            propGrid.DataFilter = new ConnectionPropertyFilter { VM = scvm };
                            propGrid.IsFilterActive = true;
                        }
                    }
                }
                // The base implementation also runs for a single root object that is not a
                // connection, which leaves the grid's filter untouched.
                return base.GetDataModels(request);
            }
            return null;
        }

        /// <summary>
        /// Builds the rows for one connection view model; an empty view model or any other object
        /// gives an empty list. The order of rows in the list is the display order, because each
        /// row's SortOrder is later set to its index.
        /// </summary>
        protected override IList<IPropertyModel> GetPropertyModels(object dataObject, IDataFactoryRequest request)
        {
            var dataModels = new List<IPropertyModel>();
            try
            {
                var scvm = dataObject as StiffenerConnectionVM;
                if (scvm != null && !scvm.IsEmpty)
                {
                    // Rows below look up descriptors by property name, so each key must match a
                    // property of the view model.
                    var descriptorsCollection = System.ComponentModel.TypeDescriptor.GetProperties(scvm);
                    PropertyGrid propGrid = request.Source as PropertyGrid;
                    // This assumes the source is a PropertyGrid whose ValueTemplateSelector is a
                    // ProperyGridValueTemplateSelector. Otherwise a NullReferenceException is
                    // raised here or in the editor initializer, the catch below swallows it, and
                    // the returned list stays empty.
                    var templates = propGrid.ValueTemplateSelector as ProperyGridValueTemplateSelector;
                    // One editor instance is shared by the three material rows.
                    // ProperyGridValueTemplateSelector returns a row's ValuePropertyEditor
                    // template first, so those rows render with MaterialValueTemplate.
                    PropertyEditor materialEditor = new PropertyEditor()
                    {
                        PropertyName = "Material",
                        ValueTemplate = templates.MaterialValueTemplate,
                    };

                    // mindex is 0 because nothing has been added yet, so the loop after the rows
                    // stamps every row with SortOrder equal to its insertion index. For example,
                    // Continuity gets 0 and IsPenetration gets 1; without PSM or penetration rows,
                    // ConLength_Dw gets 0.
                    var mindex = dataModels.Count;


                    //Force re-arrange of categories when this changes.
                    object hooked;
                    // Rows are rebuilt on every request, but the table makes the subscription
                    // happen once per view model, so handlers don't pile up.
                    if (!_categoryHooked.TryGetValue(scvm, out hooked))
                    {
                        _categoryHooked.Add(scvm, null);
                        // Turning the filter off and on forces the grid to filter again, so
                        // HideCategory is asked anew after the view model changes what should be
                        // hidden. The handler keeps using the grid from the request it was first
                        // hooked under.
                        scvm.CategoryAffected += (o, e) => { propGrid.IsFilterActive = false; propGrid.IsFilterActive = true; };
                    }

                    // These rows use the connection's display name as their category. The
                    // prefixing step below turns it into DisplayName\Connection.
                    if (scvm.Show_PenetratedObjectData)
                    {
                        string category = scvm.DisplayName;
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["Continuity"])
                        {
                            Category = category,
                            DisplayName = "Continuity",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["IsPenetration"])
                        {
                            Category = category,
                            DisplayName = "Stiffener web is penetrating",
                            IsValueReadOnly = true
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["PsmPermeability"])
                        {
                            Category = category,
                            DisplayName = "Permeability",
                        });
                    }
                   
                    // Penetration, slot-detail and bracket rows appear only when IsAllPenetration
                    // holds.
                    if (scvm.IsAllPenetration)
                    {
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["PsmWebAngle"])
                        {
                            Category = "Penetration",
                            DisplayName = "PSM web angle to plate[deg]",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["PsmThickness"])
                        {
                            Category = "Penetration",
                            DisplayName = "Thickness",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["PsmMaterial"])
                        {
                            Category = "Penetration",
                            DisplayName = "Material",
                            ValuePropertyEditor = materialEditor,

                        });

                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["SlotType"])
                        {
                            Category = "Penetration",
                            DisplayName = "Slot type",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["Slot_WeldLegLength"])
                        {
                            Category = "Penetration",
                            DisplayName = "Welding leg length [mm]",
                        });
                        // The backslash places these rows one level below "Penetration".
                        // SortDataModels matches the bare name "Details for slot" when restoring
                        // expansion.
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["D1"])
                        {
                            Category = "Penetration\\Details for slot",
                            DisplayName = "D1",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["D2"])
                        {
                            Category = "Penetration\\Details for slot",
                            DisplayName = "D2",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["D3"])
                        {
                            Category = "Penetration\\Details for slot",
                            DisplayName = "D3",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["D4"])
                        {
                            Category = "Penetration\\Details for slot",
                            DisplayName = "D4",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["D5"])
                        {
                            Category = "Penetration\\Details for slot",
                            DisplayName = "D5",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["LugThickness"])
                        {
                            Category = "Penetration\\Details for slot",
                            DisplayName = "Lug thickness",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["LugMaterial"])
                        {
                            Category = "Penetration\\Details for slot",
                            DisplayName = "Lug material",
                            ValuePropertyEditor = materialEditor,
                        });
                   

                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["StiffenerAttachment"])
                        {
                            Category = "Brackets and attachments",
                            DisplayName = "Stiffener attachment",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["WSTB_Orientation"])
                        {
                            Category = "Brackets and attachments",
                            DisplayName = "Orientation",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["WSTB_Profile"])
                        {
                            Category = "Brackets and attachments",
                            DisplayName = "Profile",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["WSTB_Material"])
                        {
                            Category = "Brackets and attachments",
                            DisplayName = "Material",
                            ValuePropertyEditor = materialEditor,
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["Bracket_Toe"])
                        {
                            Category = "Brackets and attachments",
                            DisplayName = "Connection detail",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["Bracket_BackingBracket"])
                        {
                            Category = "Brackets and attachments",
                            DisplayName = "Backing bracket",
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["Bracket_WeldLegLength"])
                        {
                            Category = "Brackets and attachments",
                            DisplayName = "Welding leg length [mm]",
                            Description = "Welding leg length iwo of connection lengths"
                        });
                        dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["ConstructionType"])
                            {
                                Category = "Brackets and attachments",
                                DisplayName = "Construction type",
                                Description = "Used to determine default bending/shear span :)"
                            });
                    }

                    // Connection-length and stress-factor rows are added for every non-empty view
                    // model, whatever the penetration flags say.
                    dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["ConLength_Dw"])
                    {
                        Category = "Connection lengths\\Web stiffener/Tripping bracket",
                        DisplayName = "dw [mm]",
                        Description = "Minimum depth of web stiffener/ TB"
                    });
                    dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["ConLength_Dwc"])
                    {
                        Category = "Connection lengths\\Web stiffener/Tripping bracket",
                        DisplayName = "d_wc [mm]",
                        Description = "Welded connection length of web stiffener/ TB"
                    });

                    dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["ConLength_Dw_BackBr"])
                        {
                            Category = "Connection lengths\\Backing bracket",
                            DisplayName = "dw [mm]",
                            Description = "Minimum depth of backing bracket"
                        });
                    dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["ConLength_Dwc_BackBr"])
                        {
                            Category = "Connection lengths\\Backing bracket",
                            DisplayName = "d_wc [mm]",
                            Description = "Welded connection length of backing bracket"
                        });


                    // Point 'A' and Point 'B' each get a Ka and a Kb row; rows with the same
                    // display name are told apart only by their categories.
                    dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["GeoStressFactor_Ka_A"])
                    {
                        Category = "Geometrical stress concentration factors\\Point 'A'",
                        DisplayName = "Ka",
                    });
                    dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["GeoStressFactor_Kb_A"])
                    {
                        Category = "Geometrical stress concentration factors\\Point 'A'",
                        DisplayName = "Kb",
                    });

                    dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["GeoStressFactor_Ka_B"])
                    {
                        Category = "Geometrical stress concentration factors\\Point 'B'",
                        DisplayName = "Ka",
                    });
                    dataModels.Add(new CodedPropertyDescriptorPropertyModel(scvm, descriptorsCollection["GeoStressFactor_Kb_B"])
                    {
                        Category = "Geometrical stress concentration factors\\Point 'B'",
                        DisplayName = "Kb",
                    });
                    //Prepend display name to categories
                    if (!String.IsNullOrEmpty(scvm.DisplayName) && !(scvm.DisplayName.StartsWith("Connection")))
                    {
                        // This runs only when DisplayName is set and does not start with
                        // "Connection", a case-sensitive check. Example: DisplayName "Aft
                        // connection" turns "Penetration" into "Aft connection\Penetration" and
                        // the PSM category "Aft connection" into "Aft connection\Connection". A
                        // name like "Connection 1" leaves every category unchanged.
                        foreach (var d in dataModels.OfType<CodedPropertyDescriptorPropertyModel>())
                        {
                            // Replace rewrites every occurrence of the display name in the
                            // category text before the prefix is added.
                            d.Category = scvm.DisplayName + @"\" + d.Category.Replace(scvm.DisplayName, "Connection");
                        }
                    }

                    //Set sortorder
                    for (int i = mindex; i < dataModels.Count; i++) { var x = dataModels[i] as CodedPropertyDescriptorPropertyModel; if (x != null) x.SortOrder = i; }

                }
            }
            catch
            {
            }

            // Any exception inside the try is swallowed, and the rows built before it, possibly
            // none, are returned.
            return dataModels;
        }

        /// <summary>
        /// Gives a 1-based position to each category model still at SortOrder 0 and restores
        /// expansion for a fixed set of category names, then runs the base sort. Example:
        /// categories arriving at indexes 0 and 2 get SortOrder 1 and 3. Property rows are not
        /// CategoryModels and keep the index stamped on them earlier.
        /// </summary>
        protected override IList<IDataModel> SortDataModels(IList<IDataModel> models, IDataFactoryRequest request, DataModelSortComparer sortComparer)
        {
            for (int i = 0; i < models.Count; i++)
            {
                if (models[i].SortOrder == 0)
                {
                    var cat = models[i] as CategoryModel;

                    if (cat != null)
                    {
                        // Using i + 1 rather than i stops the first category from staying at 0,
                        // which this loop treats as not yet numbered.
                        cat.SortOrder = i + 1;
                        // Only these category names get remembered expansion state; all other
                        // categories are left as they are.
                        if (cat.Name == "Details for slot" ||
                            cat.Name == "Connection lengths" ||
                            cat.Name == "Geometrical stress concentration factors" ||
                            cat.Name == "Aft connection" ||
                            cat.Name == "Fwd connection"
                            )
                        {
                            // A name that has never been toggled starts collapsed.
                            cat.IsExpanded = _expanded.ContainsKey(cat.DisplayName) ? _expanded[cat.DisplayName] : false;
                            // Subscribing copies each later IsExpanded change into _expanded, so
                            // the next rebuild restores it.
                            cat.PropertyChanged += Cat_PropertyChanged;
                        }
                    }
                }
            }
            return base.SortDataModels(models, request, sortComparer);
        }

        /// <summary>
        /// Keeps _expanded in step with a category's IsExpanded, keyed by DisplayName. It adds the
        /// entry on the first toggle and overwrites it afterwards; other property changes are
        /// ignored.
        /// </summary>
        void Cat_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsExpanded")
            {
                var cat = sender as CategoryModel;
                if (cat != null)
                {
                    if (_expanded.ContainsKey(cat.DisplayName))
                        _expanded[cat.DisplayName] = cat.IsExpanded;
                    else _expanded.Add(cat.DisplayName, cat.IsExpanded);
                }
            }
        }
    }
}
