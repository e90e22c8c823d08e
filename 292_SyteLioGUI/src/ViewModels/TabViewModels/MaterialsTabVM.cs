/*
 * Backs the Materials tab: it holds the model's materials plus separate T and XY material
 * libraries, builds its view and wires commands to copy materials between model and libraries,
 * delete them and save both libraries. Copies go through Clone, so the destination list receives a
 * new view model with IsLibraryItem set for where it lands. A new model load rebuilds only the
 * model materials; the libraries are kept.
 */
using System;
using System.Windows.Input;
using SyteLio.GUI.Utilities.ViewModel;
using SyteLio.GUI.Properties;
using SyteLio.GUI.Logging;
using FrazerNash.Utilities.Wpf.Commands;
using SyteLio.GUI.Utilities.Messaging;
using System.Windows.Controls;
using SyteLio.GUI.Views;
using SyteLio.GUI.ViewModels.Materials;

namespace SyteLio.GUI.ViewModels.TabViewModels
{
    class MaterialsTabVM : TabViewModelBase
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(MaterialsTabVM));

        #region Properties

        public UserControl Template { get; set; }

        private MaterialsVM materialsVM;
        public MaterialsVM MaterialsVM { get { return materialsVM; } }
        private TMaterialsLibraryVM materialsLibraryVM;
        public TMaterialsLibraryVM MaterialsLibraryVM { get { return materialsLibraryVM; } }
        private XYMaterialsLibraryVM xyMaterialsLibraryVM;
        public XYMaterialsLibraryVM XYMaterialsLibraryVM { get { return xyMaterialsLibraryVM; } }


        #endregion

        #region Commands

        public ICommand CopyMaterialToLibraryCommand { get; set; }

        public ICommand CopyMaterialToModelCommand { get; set; }

        public ICommand DeleteMaterialCommand { get; set; }

        public ICommand SaveLibraryCommand { get; set; }

        #endregion

        #region Constructor

        public MaterialsTabVM()
            : base("Materials")
        {
            // Runs before the view is created so the three material view models exist when the
            // view binds.
            Initialise();

            Template = new MaterialsTabView()
            {
                DataContext = this
            };

            MessageBus.Instance.Subscribe<MessageBusMsgArgs>(ProcessMessage);

            // Each command passes its parameter, the material view model acted on, through
            // unchanged.
            this.CopyMaterialToLibraryCommand = new RelayCommand(o => { CopyMaterialToLibrary(o); });
            this.CopyMaterialToModelCommand = new RelayCommand(o => { CopyMaterialToModel(o); });
            this.DeleteMaterialCommand = new RelayCommand(o => { DeleteMaterial(o); });

            this.SaveLibraryCommand = new RelayCommand(o => { SaveMaterialsLibrary(); });
        }

        #endregion

        #region Methods

        public void Initialise()
        {
            InitialiseModelMaterials();

            InitialiseLibraryMaterials();
        }

        /// <summary>
        /// Kept separate from the model materials so a model load can rebuild one without the
        /// other.
        /// </summary>
        public void InitialiseLibraryMaterials()
        {
            materialsLibraryVM = new TMaterialsLibraryVM();
            xyMaterialsLibraryVM = new XYMaterialsLibraryVM();

            OnPropertyChanged(() => MaterialsLibraryVM);
            OnPropertyChanged(() => XYMaterialsLibraryVM);
        }

        public void InitialiseModelMaterials()
        {
            materialsVM = new MaterialsVM();

            OnPropertyChanged(() => MaterialsVM);
        }

        private void ProcessMessage(MessageBusMsgArgs msgArgs)
        {
            // The libraries are left untouched here; only the model's materials follow the loaded
            // model.
            if (msgArgs.messageName == "New Model Loaded")
            {
                InitialiseModelMaterials();
            }
        }

        /// <summary>
        /// Saves both libraries, T materials first then XY materials.
        /// </summary>
        private void SaveMaterialsLibrary()
        {
            materialsLibraryVM.SaveMaterialsLibrary();
            xyMaterialsLibraryVM.SaveMaterialsLibrary();
        }

        #region Commands

        /// <summary>
        /// Objects that are neither TMaterialVM nor XYMaterialVM do nothing.
        /// </summary>
        private void CopyMaterialToLibrary(object o)
        {
            // Copy T Materials
            if (o is TMaterialVM)
            {
                logger.Trace("Copying material {0} to library.", (o as TMaterialVM).ToString());

                // A clone is added rather than the selected item, so the library and model lists
                // hold distinct view models; Clone marks the copy as a model item, so the flag is
                // set to true afterwards.
                TMaterialVM copyMaterialVM = (o as TMaterialVM).Clone() as TMaterialVM;

                copyMaterialVM.IsLibraryItem = true;

                materialsLibraryVM.AddMaterial(copyMaterialVM);
            }

            // Copy XY Materials
            if (o is XYMaterialVM)
            {
                logger.Trace("Copying material {0} to library.", (o as XYMaterialVM).ToString());

                XYMaterialVM copyMaterialVM = (o as XYMaterialVM).Clone() as XYMaterialVM;

                copyMaterialVM.IsLibraryItem = true;

                xyMaterialsLibraryVM.AddMaterial(copyMaterialVM);
            }
        }


        private void CopyMaterialToModel(object o)
        {
            // Copy T Materials
            if (o is TMaterialVM)
            {
                logger.Trace("Copying material {0} to model.", (o as TMaterialVM).ToString());

                TMaterialVM copyMaterialVM = (o as TMaterialVM).Clone() as TMaterialVM;

                copyMaterialVM.IsLibraryItem = false;

                // Both material types go into the one model list, whereas the libraries are split
                // by type.
                materialsVM.AddMaterial(copyMaterialVM);
            }

            // Copy XY Materials
            if (o is XYMaterialVM)
            {
                logger.Trace("Copying material {0} to model.", (o as XYMaterialVM).ToString());

                XYMaterialVM copyMaterialVM = (o as XYMaterialVM).Clone() as XYMaterialVM;

                copyMaterialVM.IsLibraryItem = false;

                materialsVM.AddMaterial(copyMaterialVM);
            }
        }

        private void DeleteMaterial(object o)
        {
            // Deleting a library item.
            if ((o as MaterialVM).IsLibraryItem)
            {
                // Delete T Materials
                if (o is TMaterialVM)
                {
                    materialsLibraryVM.RemoveMaterial(o as TMaterialVM);
                }
                // Delete XY Materials
                if (o is XYMaterialVM)
                {
                    xyMaterialsLibraryVM.RemoveMaterial(o as XYMaterialVM);
                }
            }
            // Deleting a model item.
            else
            {
                // Removal goes through the base type, so both T and XY materials take this path.
                materialsVM.RemoveMaterial(o as MaterialVM);
            }
        }


        #endregion

        #endregion
    }
}
