/*
 * Serves as the shared base for the tank view models. When a model is set, it takes the
 * CTypeTankData out of a CTypeTankBaseModel and hands that data to the generic base as the object
 * to work with. Bound property names are prefixed with "CTypeTankData." so they resolve on that
 * data. DoInit wires the change handler, runs the base initialisation, lets subclasses add
 * material entries through OnInitMaterial, refreshes auto properties and finally calls DoInitPost.
 * AddMaterialTable describes a material table: a table entry with NumberOfChilds set to 5,
 * followed by exactly five column entries.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.GenericDataControl.Interface;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Helpers;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Model;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.ViewModels
{
    public abstract class CTypeTankBaseViewModel<VM> : GenericBaseViewModel<VM>, IGenericDataBaseViewModel
    {
        private ObservableCollection<Material> _materialList;

        /// <summary>
        /// Returns true unconditionally; no comparison with the selected model is made.
        /// </summary>
        protected override bool IsThisModelEqual2SelectedModel()
        {
            return true;
        }


        protected override void SetThisModel(VM model)
        {
            base.SetThisModel(model);
            // If the model is not a CTypeTankBaseModel, CTypeTankData keeps its previous value,
            // which may still be null.
            var modelBase = thisModel as CTypeTankBaseModel;
            if (modelBase != null)
            {
                CTypeTankData = modelBase.CTypeTankData;
            }
        }
        /// <summary>
        /// Returns null when no model is set or the model is not a CTypeTankBaseModel. Otherwise it
        /// returns the data object, not the model itself.
        /// </summary>
        protected override GenericDataBaseModel GetModel()
        {
            if (thisModel != null)
            {
                var modelBase = thisModel as CTypeTankBaseModel;
                if (modelBase != null)
                {
                    return modelBase.CTypeTankData;
                }
            }
            return null;
        }

        public CTypeTankData CTypeTankData { get; private set; }

        protected override void DoInit()
        {
            // Unsubscribing before subscribing keeps the handler attached once even if DoInit runs
            // again on the same data. This line throws if SetThisModel has not yet assigned
            // CTypeTankData.
            CTypeTankData.PropertyChanged -= ModelDataPropertyChanged;
            CTypeTankData.PropertyChanged += ModelDataPropertyChanged;

            base.DoInit();

            // Materials
            OnInitMaterial();

            // Runs after OnInitMaterial, so auto properties a subclass registers there, for
            // example through CTypeTankDataAutoPropertyAdd, are already present when the refresh
            // runs.
            ModelDataAutoPropertyChangedRefresh();

            DoInitPost();
        }

        protected override string PropertyName4Transform()
        {
            // The prefix ends with a dot, so it forms a property path under the CTypeTankData
            // property.
            return "CTypeTankData.";
        }

        protected override void OnPropertyChangedAll()
        {

            base.OnPropertyChangedAll();

            // Raised after the base refresh so that bindings going through the CTypeTankData
            // property also update.
            RaisePropertyChanged("CTypeTankData");
        }

        #region Material List/Table

        protected virtual void OnInitMaterial()
        {
        }

        /// <summary>
        /// Appends six entries to the given group, the table entry and then its five columns, and
        /// returns the same group.
        /// </summary>
        protected ItemGroup AddMaterialTable(ItemGroup itemGroup)
        {
            var dataEntry = new DataEntry(Properties.Resources.ResourceManager, "MaterialList")
            {
                NumberOfChilds = 5,
                PropertyType = DataEntry.EPropertyType.Table,
                TableIsInteractive = false,
                IsEnabled = "IsEnabled"
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Properties.Resources.ResourceManager, "MaterialName")
                {PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", TableColumnWidth = 120};
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Properties.Resources.ResourceManager, "MaterialGrade")
            {
                PropertyType = DataEntry.EPropertyType.ComboBox, ComboBoxItemsSource = "MaterialGradesList",
                ComboBoxSelectedValue = "MaterialGrade", TableColumnWidth = 100
            };
            itemGroup.ItemsCollection.Add(dataEntry);

            // IsReadOnly takes either the literal "true" (name and K columns) or the property name
            // FixMaterial (description and REH columns). The grade column is a combo box whose
            // items come from MaterialGradesList.
            dataEntry = new DataEntry(Properties.Resources.ResourceManager, "MaterialDescription")
                {PropertyType = DataEntry.EPropertyType.Text, IsReadOnly="FixMaterial", TableColumnWidth = 120};
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Properties.Resources.ResourceManager, "REH")
                {PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "FixMaterial", TableColumnWidth = 60};
            itemGroup.ItemsCollection.Add(dataEntry);

            dataEntry = new DataEntry(Properties.Resources.ResourceManager, "K")
                {PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", TableColumnWidth = 60 };
            itemGroup.ItemsCollection.Add(dataEntry);

            return itemGroup;
        }

        [XmlIgnore] public ObservableCollection<Material> MaterialList
        {
            get => _materialList;
            set => _materialList = value;
        }
        #endregion

        [XmlIgnore]
        public ObservableCollection<string> RulesErrorList => CTypeTankData?.RulesErrorList;

        [XmlIgnore]
        public ObservableCollection<GenericDataBaseModel.RulesMissingEntry> RulesMissingEntryList => CTypeTankData?.RulesMissingEntryList;



        /// <summary>
        /// Registers a material's description field, yield field and its two path members with the
        /// auto-property mechanism. ModelDataAutoPropertyChangedRefresh then includes them when it
        /// runs.
        /// </summary>
        protected void CTypeTankDataAutoPropertyAdd(Material newMaterial)
        {
            this.ModelDataAutoPropertyAdd(newMaterial._materialDescription);
            this.ModelDataAutoPropertyAdd(newMaterial.YieldStrengthPath);
            this.ModelDataAutoPropertyAdd(newMaterial._yield);
            this.ModelDataAutoPropertyAdd(newMaterial.MaterialFactorPath);
        }
    }
    
}
