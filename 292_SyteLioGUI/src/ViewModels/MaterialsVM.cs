/*
 * Builds the material lists shown to the view from the data store's materials and keeps them in
 * step with later adds and removals. Every material goes into Materials; MTT materials are also
 * listed in TafelMaterials and XYMaterial ones in XYMaterials, with the same wrapper instance in
 * both lists. AddMaterial and RemoveMaterial change the data store first, then the lists, then
 * publish a "Model Materials Changed" message on the bus.
 */
using SyteLio.GUI.ViewModels.Materials;

namespace SyteLio.GUI.ViewModels
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    using SyteLio.GUI.DataAccess;
    using SyteLio.GUI.Logging;
    using SyteLio.GUI.Model.Materials;
    using SyteLio.GUI.Utilities.Messaging;

    using FrazerNash.Utilities.Wpf.MvvM;

    #endregion

    public class MaterialsVM : ObservableObject
    {
        #region Private Static Fields

        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(MaterialsVM));

        #endregion

        #region Private Fields

        private ObservableCollection<MaterialVM> _materials;
        private ObservableCollection<TMaterialVM> tafelMaterials;
        private ObservableCollection<XYMaterialVM> xyMaterials;

        #endregion

        #region Public Properties

        /// <summary>
        /// Not held on this class: reads and writes the reference potential on the data store's
        /// control data.
        /// </summary>
        public double MaterialReferencePotential
        {
            get { return DataStore.Instance.ControlData.MaterialReferencePotential; }
            set
            {
                DataStore.Instance.ControlData.MaterialReferencePotential = value;
                OnPropertyChanged(()=> MaterialReferencePotential);
            }
        }

        #endregion

        #region Private Properties

        private ObservableCollection<MaterialVM> materials
        {
            get { return _materials; }
        }

        #endregion

        #region Public Properties

        public ObservableCollection<MaterialVM> Materials
        {
            get
            {
                return materials;
            }
        }

        public ObservableCollection<TMaterialVM> TafelMaterials
        {
            get
            {
                return tafelMaterials;
            }
        }

        public ObservableCollection<XYMaterialVM> XYMaterials
        {
            get
            {
                return xyMaterials;
            }
        }

        #endregion

        #region Constructors

        public MaterialsVM()
        {
            this.Initialise();
        }

        #endregion

        #region Private Methods

        public void Initialise()
        {
            _materials = new ObservableCollection<MaterialVM>();
            tafelMaterials = new ObservableCollection<TMaterialVM>();
            xyMaterials = new ObservableCollection<XYMaterialVM>();

            // The handlers are attached before the loop, so every add below also raises notices
            // for both typed lists.
            materials.CollectionChanged += (o, e) => OnPropertyChanged(() => TafelMaterials);
            materials.CollectionChanged += (o, e) => OnPropertyChanged(() => XYMaterials);

            foreach (Material mat in DataStore.Instance.Materials.Values) {
                // The type checks run in order and the first match wins. A material matching
                // neither is wrapped as a plain MaterialVM and listed only in Materials.
                if (mat is MTT) {
                    var tMaterial = new TMaterialVM(mat as MTT, true, false);
                    materials.Add(tMaterial);
                    tafelMaterials.Add(tMaterial);
                }
                else if (mat is XYMaterial) {
                    var xyMaterial = new XYMaterialVM(mat as XYMaterial);
                    materials.Add(xyMaterial);
                    xyMaterials.Add(xyMaterial);
                }
                else {
                    materials.Add(new MaterialVM(mat, true, false));
                }
            }

            OnPropertyChanged(() => Materials);
            OnPropertyChanged(() => TafelMaterials);
            OnPropertyChanged(() => XYMaterials);
        }

        #endregion

        public void AddMaterial(MaterialVM material)
        {
            DataStore.Instance.AddMaterial(material.ModelObject);

            materials.Add(material);
            AddMaterialToViewModel(material);

            MessageBus.Instance.Publish(new MessageBusMsgArgs(this, "Model Materials Changed"));
        }

        /// <summary>
        /// Adds only to a typed list; the caller must add to Materials itself, as AddMaterial does
        /// just before calling this. A MaterialVM of neither subtype changes no typed list but
        /// still logs and raises the Materials notice.
        /// </summary>
        public void AddMaterialToViewModel(MaterialVM material)
        {
            if (material is TMaterialVM) {
                tafelMaterials.Add(material as TMaterialVM);
                OnPropertyChanged(() => TafelMaterials);
            }
            else if (material is XYMaterialVM) {
                xyMaterials.Add(material as XYMaterialVM);
                OnPropertyChanged(() => XYMaterials);
            }
            logger.Trace("Material \"{0}\" added.", material.Name);
            OnPropertyChanged(() => Materials);
        }

        public void RemoveMaterial(MaterialVM material)
        {
            // The data store entry is deleted even if the wrapper is not in these lists; Remove on
            // an absent item leaves the collection unchanged.
            DataStore.Instance.DeleteMaterial(material.ModelObject);

            materials.Remove(material);
            if (material is TMaterialVM) {
                tafelMaterials.Remove(material as TMaterialVM);
                OnPropertyChanged(() => TafelMaterials);
            }
            else if (material is XYMaterialVM) {
                xyMaterials.Remove(material as XYMaterialVM);
                OnPropertyChanged(() => XYMaterials);
            }
            logger.Trace("Material \"{0}\" removed.", material.Name);
            OnPropertyChanged(() => Materials);

            // Published last, once the store and every list reflect the removal.
            MessageBus.Instance.Publish(new MessageBusMsgArgs(this, "Model Materials Changed"));
        }
    }
}
