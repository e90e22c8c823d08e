/*
 * Shared base for rudder view models: it takes the rudder data out of the bound model, listens to
 * its changes and reads the rule edition from the ship data in the current workspace. DoInit
 * dereferences RudderData, which SetThisModel assigns, so the model has to be set before
 * initialisation. Initialisation attaches the change handler, lets a derived class fill materials,
 * refreshes auto properties, loads Csis data and then runs post-init. DoRefresh turns the rule
 * edition into two flags on the rudder data, and derived classes can build a material table and
 * register material fields.
 */
using System;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.Interface;
using System.Linq;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    public abstract class RudderBaseViewModel<VM> : GenericBaseViewModel<VM>, IGenericDataBaseViewModel
    {
        #region Private Attributes
        private ObservableCollection<RudderMaterial> _materialList;
        #endregion
        #region Attributes & Properties

        /// <summary>
        /// Assigned in SetThisModel; it keeps its previous value when the new model is not a
        /// RudderBaseModel.
        /// </summary>
        public RudderData RudderData { get; private set; }  
        #endregion

        #region Constructor

        protected RudderBaseViewModel()
        {
        }

        #endregion

        #region Override methods, GetModel, IsThisModelEqual

        /// <summary>
        /// Gets the model.
        /// </summary>
        protected override GenericDataBaseModel GetModel()
        {
            // Hands the base class the RudderData of the current model, or null when there is no
            // model or it is not a RudderBaseModel.
            if (thisModel != null )
            {
                RudderBaseModel baseShaftGenerator = thisModel as RudderBaseModel;
                if (baseShaftGenerator != null)
                {
                    return(baseShaftGenerator.RudderData);
                }
            }
            return null;
        }

        protected override bool IsThisModelEqual2SelectedModel()
        {
            return true;
        }

        #endregion

        #region Public Methods


        /// <summary>
        /// The strict comparisons pick the title: 202407 gives July 2024, 202406 gives July 2020,
        /// 202007 gives July 2020, 202006 gives July 2019 and 201906 or lower gives July 2018.
        /// Without Csis data the title is "Rudder".
        /// </summary>
        public string GetRulesInfoViewTitle()
        {
            // The workspace is resolved again on each call; a workspace that is missing or is not
            // a PluginWorkspace fails the pattern test and throws.
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (workspace is not CompositeConcept compositeConcept)
                throw new NullReferenceException("Workspace not found.");

            // Only the first ShipData child is read, so any further ship data in the workspace is
            // ignored.
            var shipData = compositeConcept.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if(shipData == null)
                throw new System.NullReferenceException("Ship Data not found in Workspace");

            if (shipData.CsisShipData != null)
            {
                if (shipData.CsisShipData.RuleEdition > 202406)
                {
                    return "MELVENIX rules, July 2024";
                }
                else if (shipData.CsisShipData.RuleEdition > 202006)
                {
                    return "MELVENIX GL rules, July 2020";
                }
                else if (shipData.CsisShipData.RuleEdition > 201906)
                {
                    return "MELVENIX GL rules, July 2019";
                }
                else
                {
                    return "MELVENIX GL rules, July 2018";
                }
            }
            else
            {
                return "Rudder";
            }
        }

        /// <summary>
        /// Uses the same workspace and ship data lookup as GetRulesInfoViewTitle, and throws in the
        /// same cases.
        /// </summary>
        public int GetRuleEdition()
        {
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (workspace is not CompositeConcept compositeConcept)
                throw new NullReferenceException("Workspace not found.");

            var shipData = compositeConcept.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (shipData == null)
                throw new System.NullReferenceException("Ship Data not found in Workspace");

            if (shipData.CsisShipData != null)
            {
                return shipData.CsisShipData.RuleEdition;
            }
            else
            {
                // Zero means no Csis data, which makes both edition flags set in DoRefresh false.
                return 0;
            }
        }

        #endregion

        #region Overrides, DoInit, DoRefresh, SetThisModel

        protected override void SetThisModel(VM model)
        {
            base.SetThisModel(model);
            // When the cast fails, RudderData is left as it was instead of being cleared.
            RudderBaseModel rudderBaseModel = thisModel as RudderBaseModel;
            if (rudderBaseModel != null)
            {
                RudderData = rudderBaseModel.RudderData;
            }
           
        }


        protected override void DoInit()
        {
            // Removing the handler before adding it leaves one subscription even when DoInit runs
            // more than once.
            RudderData.PropertyChanged -= ModelDataPropertyChanged;
            RudderData.PropertyChanged += ModelDataPropertyChanged;
            base.DoInit();
            // OnInitMaterial runs before ModelDataAutoPropertyChangedRefresh, so fields registered
            // there through RudderDataAutoPropertyAdd are already registered when that refresh
            // runs.
            OnInitMaterial();
            ModelDataAutoPropertyChangedRefresh();
            RudderData.GetCsisData();
            DoInitPost();

        }

        /// <summary>
        /// The prefix matches the name of the RudderData property.
        /// </summary>
        protected override string PropertyName4Transform()
        {
            return "RudderData.";
        }

        protected override void OnPropertyChangedAll()
        {
            base.OnPropertyChangedAll();
            RaisePropertyChanged("RudderData");
            // MaterialList has a plain setter that raises no notification, so the change is
            // announced here.
            RaisePropertyChanged("MaterialList");
        }

        /// <summary>
        /// The property name is not used; each refresh recomputes both flags from the current rule
        /// edition.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            NauticusHullUndoRedoService.BeginUnsafeSuspend();
            // GetRuleEdition is called once per flag, each time resolving the workspace; for
            // example 202107 sets Is202107 true and Is202407 false, while 202407 sets both true.
            RudderData.Is202107 = (GetRuleEdition() >= 202107);
            RudderData.Is202407 = (GetRuleEdition() >= 202407);
            NauticusHullUndoRedoService.EndUnsafeSuspend();
        }
        
        /// <summary>
        /// Empty hook, meant to be overridden by derived classes that supply their materials during
        /// DoInit.
        /// </summary>
        protected virtual void OnInitMaterial()
        {
        }
        #endregion


        #region Public Properties
        [XmlIgnore]
        public ObservableCollection<RudderMaterial> MaterialList
        {
            get { return _materialList; }
            set { _materialList = value; }
        }

        /// <summary>
        /// Both rule lists are null until RudderData has been set.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<string> RulesErrorList => RudderData?.RulesErrorList;

        [XmlIgnore]
        public ObservableCollection<GenericDataBaseModel.RulesMissingEntry> RulesMissingEntryList => RudderData?.RulesMissingEntryList;

        #endregion

        #region Helper methods
        /// <summary>
        /// Registers four fields of the material with the auto property handling: description, REH,
        /// yield and K.
        /// </summary>
        protected void RudderDataAutoPropertyAdd(RudderMaterial newMaterial)
        {
            ModelDataAutoPropertyAdd(newMaterial._materialDescription);
            ModelDataAutoPropertyAdd(newMaterial._rEH);
            ModelDataAutoPropertyAdd(newMaterial._yield);
            ModelDataAutoPropertyAdd(newMaterial._k);
        }

        /// <summary>
        /// The table entry declares five children, which are the five column entries added after
        /// it, in column order: name, grade, description, REH and K. Name and K get the read-only
        /// text "true", while description and REH get "FixMaterial". The same item group is
        /// returned after the entries are added.
        /// </summary>
        protected ItemGroup AddMaterialTable(ItemGroup itemGroup)
        {
            DataEntry dataEntry = new DataEntry(Properties.Resources.ResourceManager, "MaterialList")
            {
                NumberOfChilds = 5,
                PropertyType = DataEntry.EPropertyType.Table,
                TableIsInteractive = false,
                IsEnabled = "IsEnabled"
            };
            itemGroup.ItemsCollection.Add(dataEntry);
            dataEntry = new DataEntry(Properties.Resources.ResourceManager, "MaterialName")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                IsReadOnly = "true",
                TableColumnWidth = 120
            };
            itemGroup.ItemsCollection.Add(dataEntry);
            // The grade column is a combo box whose items source is "MaterialGradesList" and whose
            // selected value is "MaterialGrade".
            dataEntry = new DataEntry(Properties.Resources.ResourceManager, "MaterialGrade")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox,
                ComboBoxItemsSource = "MaterialGradesList",
                ComboBoxSelectedValue = "MaterialGrade",
                TableColumnWidth = 100
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Properties.Resources.ResourceManager, "MaterialDescription")
            {
                PropertyType = DataEntry.EPropertyType.Text,
                IsReadOnly = "FixMaterial",
                TableColumnWidth = 120
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Properties.Resources.ResourceManager, "REH")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "FixMaterial",
                TableColumnWidth = 60
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Properties.Resources.ResourceManager, "K")
            {
                PropertyType = DataEntry.EPropertyType.Numeric,
                IsReadOnly = "true",
                TableColumnWidth = 60
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            return itemGroup;
        }

        #endregion
    }
}
