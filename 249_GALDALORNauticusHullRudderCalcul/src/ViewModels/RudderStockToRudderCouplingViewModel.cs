/*
 * Presents the cone coupling between rudder stock and rudder as a grouped property sheet and keeps
 * its selectors in step with the shared RudderData model. DoInit first turns the stored option
 * numbers into members of the static option lists, then builds the property groups and then calls
 * the base DoInit. Editable entries write straight into RudderData or through the forwarding
 * properties here. Read-only entries show RudderData results, and DoRefresh re-announces them when
 * RudderData.Refresh(thisModel) returns true. The keyed or special-arrangement choice lives in
 * RudderData.ConeKeyed0 and flows both ways: the combo box setter writes it, and a ConeKeyed0
 * change notification from the model re-derives the combo selection and requests a refresh, which
 * updates KeyEnabled.
 */
namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    /// <summary>
    /// The model type argument fixes which selected item this view model accepts; RudderData,
    /// thisModel, PropertyList and MaterialList are inherited from the base class.
    /// </summary>
    internal class RudderStockToRudderCouplingViewModel : RudderBaseViewModel<Model.RudderStockToRudderCouplingModel>
    {
        /// <summary>
        /// Builds nothing; _coneConnectionOpt, _coneMbOpt0 and _coneTorqueOpt0 stay null until
        /// DoInit runs.
        /// </summary>
        public RudderStockToRudderCouplingViewModel()
        {
        }

        public RudderStockToRudderCouplingViewModel(Model.RudderStockToRudderCouplingModel model)
        {
            Init(model);
        }

        protected override void DoSelectionChanged(GALDALOR.Commons.Plugin.Messages.SelectionChanged selMessage)
        {
            // A selection of any other type is ignored, so the sheet keeps showing the coupling it
            // had.
            if (selMessage.Selected is Model.RudderStockToRudderCouplingModel)
                Init((Model.RudderStockToRudderCouplingModel)selMessage.Selected);
        }

        /// <summary>
        /// Does nothing; the reaction to ConeKeyed0 lives in ModelDataPropertyChanged.
        /// </summary>
        protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        protected override void DoInit()
        {
            // Runs first, so _coneConnectionOpt already holds a value when GeneratePropertyList
            // creates the combo box bound to ConeConnectionOpt.
            SetConeConnectionOpt();

            // The stored integer is cast to EValueType only to build a probe; the loop then swaps
            // in the InputOrRuleValueList entry with the same ValueType, so the option is a real
            // list member. If no entry matches, the probe is kept.
            _coneMbOpt0 = new Helpers.InputOrRuleValue((Helpers.InputOrRuleValue.EValueType)RudderData.ConeMbOpt0);
            foreach (var crt in Helpers.InputOrRuleValue.InputOrRuleValueList)
            {
                if (crt.ValueType == _coneMbOpt0.ValueType)
                {
                    _coneMbOpt0 = crt;
                    break;
                }
            }
            // Same lookup for the torque option, read from RudderData.ConeTorqueOpt0.
            _coneTorqueOpt0 = new Helpers.InputOrRuleValue((Helpers.InputOrRuleValue.EValueType)RudderData.ConeTorqueOpt0);
            foreach (var crt in Helpers.InputOrRuleValue.InputOrRuleValueList)
            {
                if (crt.ValueType == _coneTorqueOpt0.ValueType)
                {
                    _coneTorqueOpt0 = crt;
                    break;
                }
            }

            // The bool result is ignored here; both paths of GeneratePropertyList set
            // RudderData.ActualItemList themselves.
            GeneratePropertyList();

            base.DoInit();
        }

        /// <summary>
        /// Returns false without adding any group when the base version returns false. Otherwise it
        /// appends nine groups in display order and returns true. Both paths finish by rebuilding
        /// ActualItemList, so the item list always follows what PropertyList holds at that moment.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            if (!base.GeneratePropertyList())
            {
                RudderData.ActualItemList = CreateItemList();
                return false;
            }

            // A null GroupHeader gives the first group no title; it holds the coupling-type combo
            // box and the material table.
            GALDALOR.Commons.GenericDataControl.ItemGroup gh = new GALDALOR.Commons.GenericDataControl.ItemGroup()
            {
                GroupHeader = null
            };
            // The path names this view model's ConeConnectionOpt, not a RudderData member. Items
            // come from ConnectionType.ConnectionTypeList, the selection is matched by ValueType
            // and Name is displayed.
            GALDALOR.Commons.GenericDataControl.DataEntry de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "ConeConnectionOpt")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "ConnectionType.ConnectionTypeList",
                ComboBoxSelectedValuePath = "ValueType",
                ComboBoxDisplayMemberPath = "Name"
            };
            gh.ItemsCollection.Add(de);
            // What AddMaterialTable returns is what enters PropertyList, not gh itself; the
            // material rows come from OnInitMaterial.
            this.PropertyList.Add(AddMaterialTable(gh)); /// Material Grid

            gh = new GALDALOR.Commons.GenericDataControl.ItemGroup()
            {
                GroupHeader = Properties.Resources.GH_Geometry
            };
            // ItemsCollectionRight holds the drawing beside the geometry inputs; Image names the
            // ConeCouplingImage property.
            gh.ItemsCollectionRight.Add (new GALDALOR.Commons.GenericDataControl.DataEntry()
            {
                Image = "ConeCouplingImage"
            });

            // Geometry inputs carry AutoPropertyChangeRefresh, unlike the read-only result entries
            // further down.
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.ConeDo0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            }; ;
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.ConeDm0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.ConeDu0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            gh.ItemsCollection.Add(de);
            // The extra binding arguments take this entry's label from RudderData.ConeL0Caption,
            // so the caption can change with the data.
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.ConeL0", "",
                new GALDALOR.Commons.GenericDataControl.Helpers.DataEntryBindingArgs("RudderData.ConeL0Caption", ""))
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };/// Coupling Length
            gh.ItemsCollection.Add(de);
            // ConeLc is shown only while RudderData.Is202107 is true.
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.ConeLc")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true",
                IsVisible = "RudderData.Is202107"
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.HubD0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            gh.ItemsCollection.Add(de);
            this.PropertyList.Add(gh);

            gh = new GALDALOR.Commons.GenericDataControl.ItemGroup()
            {
                GroupHeader = Properties.Resources.GH_TorqueAndMoments
            };

            // StartDataColumns with NumberOfDataColumns 2 opens a two-column layout; later entries
            // pick a column with DataColumn.
            de = new GALDALOR.Commons.GenericDataControl.DataEntry("")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.StartDataColumns,
                NumberOfDataColumns = 2
            };
            gh.ItemsCollection.Add(de);

            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.ConeMomCoeff0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true",
                DataColumn = 0
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.Dta")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            gh.ItemsCollection.Add(de);
            // Dt41, DtQF0 and QF0 are read-only, so they only display what RudderData computes.
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.Dt41")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.DtQF0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.QF0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            // ConeMb0 and ConeMc0 name the forwarding properties of this view model. One is
            // visible under RudderData.IsNot202407, the other under RudderData.Is202407.
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "ConeMb0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsVisible = "RudderData.IsNot202407",
                AutoPropertyChangeRefresh = "true"
            }; /// Mb
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "ConeMc0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsVisible = "RudderData.Is202407",
                AutoPropertyChangeRefresh = "true"
            }; /// Mc
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.ConePullCoeff0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                AutoPropertyChangeRefresh = "true"
            };
            gh.ItemsCollection.Add(de);
            this.PropertyList.Add(gh);

            // The requirement basis holds only read-only RudderData values; QF0 is shown here as
            // well as in the torque group.
            gh = new GALDALOR.Commons.GenericDataControl.ItemGroup()
            {
                GroupHeader = Properties.Resources.GH_RequirementBasis
            };

            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.Mtrd")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.QF0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.Mb0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.QFPushUp0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            this.PropertyList.Add(gh);

            gh = new GALDALOR.Commons.GenericDataControl.ItemGroup
            {
                GroupHeader = Properties.Resources.GH_GeometryRequirements
            };

            // Text headers in columns 0 and 1 label the pairs below: required taper on the left,
            // actual taper on the right.
            de = new GALDALOR.Commons.GenericDataControl.DataEntry("")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.StartDataColumns,
                NumberOfDataColumns = 2
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "TX_Required")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Text,
                DataColumn = 0
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "TX_Actual")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Text,
                DataColumn = 1
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.ConeTaperReq0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                DataColumn = 0
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.ConeTaper0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                DataColumn = 1
            };
            gh.ItemsCollection.Add(de);

            de = new GALDALOR.Commons.GenericDataControl.DataEntry("")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Separator
            };
            gh.ItemsCollection.Add(de);

            this.PropertyList.Add(gh);

            gh = new GALDALOR.Commons.GenericDataControl.ItemGroup()
            {
                GroupHeader = Properties.Resources.GH_PushUpRequirements
            };
            // Same two-column pattern, pairing required against allowed values for push-up length
            // and surface pressure. EstPushForce0 follows the separator.
            de = new GALDALOR.Commons.GenericDataControl.DataEntry("")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.StartDataColumns,
                NumberOfDataColumns = 2
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "TX_Required")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Text,
                DataColumn = 0
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "TX_Allowed")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Text,
                DataColumn = 1
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.PushUpLengthReq0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                DataColumn = 0
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.PushUpLengthAllowed0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                DataColumn = 1
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.SurfPresReq0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                DataColumn = 0
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.SurfPresAllowed0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                DataColumn = 1
            };
            gh.ItemsCollection.Add(de);

            de = new GALDALOR.Commons.GenericDataControl.DataEntry("")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Separator
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.EstPushForce0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            this.PropertyList.Add(gh);

            gh = new GALDALOR.Commons.GenericDataControl.ItemGroup()
            {
                GroupHeader = Properties.Resources.GH_SluggingNut
            };
            // The slugging nut group shows three read-only requirement values.
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.SlugdgReq0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.SlughnReq0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.SlugdnReq0")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            this.PropertyList.Add(gh);

            gh = new GALDALOR.Commons.GenericDataControl.ItemGroup()
            {
                GroupHeader = Properties.Resources.GH_KeyDimension
            };
            // IsEnabled names KeyEnabled, so both key dimensions are disabled unless DoRefresh has
            // copied a true ConeKeyed0 into it.
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.KeyAs")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsEnabled = "KeyEnabled",
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.KeyAk")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Numeric,
                IsEnabled = "KeyEnabled",
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            this.PropertyList.Add(gh);

            // Rule info is marked not reportable and is visible only while
            // RudderData.DisplayRuleInfo is true. Its single entry shows RuleMessages as a
            // read-only table.
            gh = new GALDALOR.Commons.GenericDataControl.ItemGroup()
            {
                GroupHeader = Properties.Resources.GH_RuleInfo,
                Reportable = false,
                IsVisible = "RudderData.DisplayRuleInfo"
            };
            de = new GALDALOR.Commons.GenericDataControl.DataEntry(Properties.Resources.ResourceManager, "RudderData.RuleMessages")
            {
                PropertyType = GALDALOR.Commons.GenericDataControl.DataEntry.EPropertyType.Table,
                IsReadOnly = "true"
            };
            gh.ItemsCollection.Add(de);
            this.PropertyList.Add(gh);

            // Rebuilt after the last group is added, so the item list matches the finished
            // PropertyList.
            RudderData.ActualItemList = CreateItemList();
            return true;
        }

        /// <summary>
        /// Mirror of RudderData.ConeKeyed0 for the key-dimension entries. The auto-property raises
        /// no notification, so DoRefresh raises KeyEnabled after setting it.
        /// </summary>
        public bool KeyEnabled { get; set; }

        protected override void DoRefresh(string propertyName)
        {
            // The base refresh runs before the cone-specific notifications.
            base.DoRefresh(propertyName);
            RaisePropertyChanged("ConeL0Caption");
            // Copied on every refresh, so a ConeKeyed0 change reaches the key entries at the next
            // refresh.
            KeyEnabled = RudderData.ConeKeyed0;
            RaisePropertyChanged("KeyEnabled");
            // Only when RudderData.Refresh(thisModel) returns true is the whole PropertyList
            // re-announced and ErrorMatching run for the refreshed property.
            if (RudderData.Refresh(thisModel))
            {
                RaisePropertyChanged("PropertyList");
                ErrorMatching(RudderData, propertyName);
            }
        }

        protected override void ModelDataPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The pattern needs the extended args carrying old and new values. A ConeKeyed0 change
            // sent with plain PropertyChangedEventArgs goes to the base handler instead.
            if (e is GALDALOR.Commons.ModelCore.PropertyChangedEventArgsEx e1 && e1.PropertyName == nameof (Model.RudderData.ConeKeyed0))
            {
                // The combo selection is re-derived even when the value did not change, and this
                // branch does not call the base handler.
                SetConeConnectionOpt();
                // Refresh is requested only when NewValue != OldValue holds for the two reported
                // values.
                if (e1.NewValue != e1.OldValue)
                    Refresh(nameof (Model.RudderData.ConeKeyed0));
            }
            else base.ModelDataPropertyChanged(sender, e);
        }

        #region Property divert

        #region Coupling type

        /// <summary>
        /// Lazily created Keyed instance that gives the combo box items path
        /// ConnectionType.ConnectionTypeList an object to start from; it is not the current
        /// selection.
        /// </summary>
        public Helpers.ConnectionType ConnectionType
        {
            get
            {
                if (_connectionType == null)
                    _connectionType = new Helpers.ConnectionType(Helpers.ConnectionType.EConnectionType.Keyed);
                return _connectionType;
            }
        }

        private Helpers.ConnectionType _connectionType;

        public Helpers.ConnectionType ConeConnectionOpt
        {
            get => _coneConnectionOpt;
            set
            {
                // Compares by Value, so assigning a different instance with the same Value changes
                // nothing and raises nothing.
                if (value.Value == _coneConnectionOpt.Value) return;

                _coneConnectionOpt = value;
                // Only Keyed maps to true; every other connection type, SpecialArrangements
                // included, stores false.
                RudderData.ConeKeyed0 = _coneConnectionOpt.ValueType ==
                                        Helpers.ConnectionType.EConnectionType.Keyed;
                // ConeKeyed0 and ConeOilInjection0 are raised by name on this view model, so
                // bindings to those names re-read after the switch.
                RaisePropertyChanged("ConeKeyed0");
                RaisePropertyChanged("ConeOilInjection0");
                RaisePropertyChanged(nameof(ConeConnectionOpt));
            }
        }

        private Helpers.ConnectionType _coneConnectionOpt;

        // Should be refreshed only with the changing from the data
        private void SetConeConnectionOpt()
        {
            // Writes the field directly rather than through the setter, so nothing is written back
            // to RudderData. Example: ConeKeyed0 false builds a SpecialArrangements probe, and the
            // loop replaces it with the list entry whose ValueType is SpecialArrangements.
            if (RudderData.ConeKeyed0)
            {
                _coneConnectionOpt =
                    new Helpers.ConnectionType(Helpers.ConnectionType.EConnectionType.Keyed);
            }
            else
            {
                _coneConnectionOpt =
                    new Helpers.ConnectionType(Helpers.ConnectionType.EConnectionType
                        .SpecialArrangements);
            }

            // Without a match, the probe built above stays selected.
            foreach (var connectionType in Helpers.ConnectionType.ConnectionTypeList)
            {
                if (connectionType.ValueType == _coneConnectionOpt.ValueType)
                {
                    _coneConnectionOpt = connectionType;
                    break;
                }
            }

            RaisePropertyChanged("ConeConnectionOpt");
        }
        #endregion

        #region ConeTorque

        /// <summary>
        /// Lazily created RuleValue instance, built on first read and reused afterwards.
        /// </summary>
        public Helpers.InputOrRuleValue InputOrRuleValue
        {
            get
            {
                if (_inputOrRuleValue == null)
                {
                    _inputOrRuleValue =
                        new Helpers.InputOrRuleValue(Helpers.InputOrRuleValue.EValueType.RuleValue);
                }
                return _inputOrRuleValue;
            }
        }

        private Helpers.InputOrRuleValue _inputOrRuleValue;

        public Helpers.InputOrRuleValue ConeTorqueOpt0
        {
            get => _coneTorqueOpt0;
            set
            {
                // Compares by Value, the same rule as ConeConnectionOpt.
                if (value.Value == _coneTorqueOpt0.Value) return;

                _coneTorqueOpt0 = value;
                // Both the numeric Value and the display Name are written to RudderData.
                RudderData.ConeTorqueOpt0 = value.Value;
                RudderData.ConeTorqueOptStr0 = value.Name;
                // ConeTorque0 is raised too, along with the option and its RuleValue flag.
                RaisePropertyChanged("ConeTorque0");
                RaisePropertyChanged(nameof(ConeTorqueOpt0));
                RaisePropertyChanged(nameof(ConeTorqueRuleValue0));
            }
        }

        private Helpers.InputOrRuleValue _coneTorqueOpt0;

        public bool ConeTorqueRuleValue0
        {
            get
            {
                // True exactly when the selected option's Value is 0; for example Value 0 gives
                // true and Value 1 gives false.
                if (ConeTorqueOpt0.Value == 0) return true;
                return false;
            }
        }

        public double ConeTorque0
        {
            get => RudderData.ConeTorque0;
            set
            {
                // double.Equals treats NaN as equal to NaN, so writing NaN over NaN returns early.
                // The setter only writes the model and raises nothing here.
                if (value.Equals(RudderData.ConeTorque0)) return;
                RudderData.ConeTorque0 = value;
            }
        }
        #endregion

        #region ConeMb&ConeMc

        public Helpers.InputOrRuleValue ConeMbOpt0
        {
            get => _coneMbOpt0;
            set
            {
                if (value.Value == _coneMbOpt0.Value) return;

                _coneMbOpt0 = value;
                // Unlike ConeTorqueOpt0, only Value is stored; no option name is written.
                RudderData.ConeMbOpt0 = value.Value;
                // Both moment properties are raised, since either one may be the visible entry.
                RaisePropertyChanged("ConeMb0");
                RaisePropertyChanged("ConeMc0");
                RaisePropertyChanged(nameof(ConeMbOpt0));
                RaisePropertyChanged(nameof(ConeMbRuleValue0));
            }
        }

        private Helpers.InputOrRuleValue _coneMbOpt0;

        public bool ConeMbRuleValue0
        {
            get
            {
                if (ConeMbOpt0.Value == 0) return true;
                return false;
            }
        }

        public double ConeMb0
        {
            get => RudderData.ConeMb0;
            set
            {
                // Same forwarding rule as ConeTorque0: an equal value returns early and the setter
                // raises nothing itself.
                if (value.Equals(RudderData.ConeMb0)) return;

                RudderData.ConeMb0 = value;
            }
        }

        public double ConeMc0
        {
            get => RudderData.ConeMc0;
            set
            {
                // Forwards to RudderData.ConeMc0 with the same equality check.
                if (value.Equals(RudderData.ConeMc0)) return;

                RudderData.ConeMc0 = value;
            }
        }
        #endregion

        #region Coupling Image

        /// <summary>
        /// Static, so the bitmap is loaded once for the type and shared by every instance; the pack
        /// URI points to an image among the rudder plugin assembly's resources.
        /// </summary>
        private static readonly System.Windows.Media.Imaging.BitmapImage BitmapConeCoupling = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/ConeCoupling.png"));

        public System.Windows.Media.Imaging.BitmapImage ConeCouplingImage
        {
            get => BitmapConeCoupling;
            // Empty private setter: any assignment is discarded and the shared bitmap stays.
            private set { }
        }

        #endregion

        /// <summary>
        /// Initialize Material List
        /// </summary>
        protected override void OnInitMaterial()
        {
            // Each call replaces MaterialList with a new collection instead of appending to the
            // old one.
            MaterialList = new System.Collections.ObjectModel.ObservableCollection<Helpers.RudderMaterial>();

            // Each row takes a heading, then RudderData paths for option, yield, K and REH, and
            // the shared MaterialSelectionList.
            Helpers.RudderMaterial material = new Helpers.RudderMaterial(this,
                Properties.Resources.RH_StockPintle,
                "RudderData.StockPintleOpt0",
                "RudderData.StockPintleYield0",
                "RudderData.StockPintleK0",
                "RudderData.StockPintleREH0",
                GALDALOR.Nauticus.ShipData.Plugin.Model.Materials.MaterialSelectionList);
            MaterialList.Add(material);
            // RudderDataAutoPropertyAdd runs for each row right after it joins MaterialList.
            RudderDataAutoPropertyAdd(material);

            material = new Helpers.RudderMaterial(this,
                Properties.Resources. RH_Hub,
                "RudderData.HubOption0",
                "RudderData.HubYield0",
                "RudderData.HubK0",
                "RudderData.HubREH0",
                GALDALOR.Nauticus.ShipData.Plugin.Model.Materials.MaterialSelectionList);
            MaterialList.Add(material);
            RudderDataAutoPropertyAdd(material);

            // The key row takes an extra path, RudderData.ConeKeyed0, which the stock/pintle and
            // hub rows lack.
            material = new Helpers.RudderMaterial(this,
                Properties.Resources.RH_Key,
                "RudderData.ConeKeyOption0",
                "RudderData.ConeKeyYield0",
                "RudderData.ConeKeyK0",
                "RudderData.ConeKeyREH0",
                GALDALOR.Nauticus.ShipData.Plugin.Model.Materials.MaterialSelectionList,
                "RudderData.ConeKeyed0");
            MaterialList.Add(material);
            RudderDataAutoPropertyAdd(material);
        }

        #endregion


    }
}
