/*
 * Drives the dialog for creating a girder or stringer profile. It keeps a material list filtered
 * from the workspace's ship data, a T or L profile choice, and four bound dimension parameters. It
 * also keeps separate saved dimension sets for the T and L types, so the inputs can be swapped
 * when the type changes. The orientation values passed on to the created profile are read from a
 * nested GirderStringerOrientationViewModel. UpdateMaterial can be called again after ship
 * materials change, to refresh the list without losing a still-valid selection.
 */
using System.Collections.ObjectModel;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using DynamicGeometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateGirderStringerDlgViewModel:Observable
    {
        /// <summary>
        /// Resolved when the object is built. The constructor reads CurrentWorkspace from it, so a
        /// workspace must already be open when this model is created.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private ObservableCollection<Material> _materialList = new ObservableCollection<Material>();
        private Material _selectedMaterial;
        /// <summary>
        /// This is the first ShipData child of the workspace, or null. When it is null,
        /// UpdateMaterial does nothing and MaterialList stays empty.
        /// </summary>
        private readonly ShipData.Plugin.Model.ShipData _shipData;
        /// <summary>
        /// Holds the saved T-profile dimensions, and the four fields ending in L hold the L-profile
        /// ones. They start as zero parameters, so switching to a type that was never saved loads
        /// those initial values.
        /// </summary>
        private readonly LengthParameter _webHeightT = new LengthParameter(0);
        private readonly LengthParameter _webThicknessT = new LengthParameter(0);
        private readonly LengthParameter _flangeBreadthT = new LengthParameter(0);
        private readonly LengthParameter _flangeThicknessT = new LengthParameter(0);
        private readonly LengthParameter _webHeightL = new LengthParameter(0);
        private readonly LengthParameter _webThicknessL = new LengthParameter(0);
        private readonly LengthParameter _flangeBreadthL = new LengthParameter(0);
        private readonly LengthParameter _flangeThicknessL = new LengthParameter(0);
        /// <summary>
        /// True for an L profile and false for a T profile. TypeL and TypeT both read and write
        /// this single flag.
        /// </summary>
        private bool _typeL;

        public GirderStringerOrientationViewModel ProfileOrientationViewModel { get; set; }

        /// <summary>
        /// Bound dialog inputs. When the type switches, their Expression values are overwritten in
        /// place instead of replacing the objects.
        /// </summary>
        private LengthParameter _webHeight = new LengthParameter(0);

        private LengthParameter _webThickness = new LengthParameter(0);

        private LengthParameter _flangeBreadth = new LengthParameter(0);

        private LengthParameter _flangeThickness = new LengthParameter(0);

        public CreateGirderStringerDlgViewModel()
        {
            ProfileOrientationViewModel = new GirderStringerOrientationViewModel();
            _shipData = _workspaceService.CurrentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            _typeL = false;
            UpdateMaterial(true);
        }

        /// <summary>
        /// Builds the new list from the ship materials whose mId is a key in
        /// Materials.MaterialSelectionList, keeping the ship's order. The selection jumps to the
        /// first entry when create is true, when the count changed, or when a matched material is
        /// not yet in the current list; otherwise it is kept. Example: the current list is {A,B}
        /// and the matches are {A,C}; C is new, so A is selected. If nothing matches, the list and
        /// the selection are left untouched.
        /// </summary>
        public void UpdateMaterial(bool create = false)
        {
            if (null == _shipData) return;
            var newMaterialList = new ObservableCollection<Material>();
            // Stays true only while every matched material is already in the current MaterialList.
            var divergence = true;
            foreach (var matItem in _shipData.Materials.MaterialList)
            {
                if (Materials.MaterialSelectionList.Any(p => p.Key == matItem.mId))
                {
                    newMaterialList.Add(matItem);
                    if (!MaterialList.Contains(matItem))
                    {
                        divergence = false;
                    }
                }
            }

            if (newMaterialList.Count <= 0) return;
            if (create || newMaterialList.Count != MaterialList.Count || !divergence)
            {
                // The selection is set before the list is swapped, and the MaterialList setter
                // raises SelectedMaterial again afterwards.
                SelectedMaterial = newMaterialList[0];
            }
            MaterialList = newMaterialList;
        }

        public ObservableCollection<Material> MaterialList
        {
            get { return _materialList; }
            set
            {
                _materialList = value;
                RaisePropertyChanged("MaterialList");
                RaisePropertyChanged("SelectedMaterial");
            }
        }
        public Material SelectedMaterial
        {
            get { return _selectedMaterial; }
            set
            {
                _selectedMaterial = value;
                RaisePropertyChanged("SelectedMaterial");
            }
        }

        public bool TypeL
        {
            get { return _typeL; }
            set
            {
                // Setting false is ignored, so only the side being checked acts, as with a radio
                // pair. Setting true reloads that type's saved dimensions even if it was already
                // selected.
                if (!value) return;
                _typeL = true;

                RaisePropertyChanged("TypeL");
                RaisePropertyChanged("TypeT");
                ResetDimensions();
            }
        }

        public bool TypeT
        {
            get { return !_typeL; }
            set
            {
                if (!value) return;
                _typeL = false;

                RaisePropertyChanged("TypeT");
                RaisePropertyChanged("TypeL");
                ResetDimensions();
            }
        }

        /// <summary>
        /// Copies the current expressions into the saved set for the given type. Call it with the
        /// outgoing type before TypeL or TypeT switches. ResetDimensions overwrites the current
        /// expressions, so unsaved edits would otherwise be lost.
        /// </summary>
        public void SaveDimensions(bool isLType)
        {
            if (isLType)
            {
                _webHeightL.Expression = WebHeight.Expression;
                _webThicknessL.Expression = WebThickness.Expression;
                _flangeBreadthL.Expression = FlangeBreadth.Expression;
                _flangeThicknessL.Expression = FlangeThickness.Expression;
            }
            else
            {
                _webHeightT.Expression = WebHeight.Expression;
                _webThicknessT.Expression = WebThickness.Expression;
                _flangeBreadthT.Expression = FlangeBreadth.Expression;
                _flangeThicknessT.Expression = FlangeThickness.Expression;
            }
        }

        /// <summary>
        /// Loads the saved set for the type that is now selected into the bound parameters.
        /// </summary>
        private void ResetDimensions()
        {
            if (TypeL)
            {
                WebHeight.Expression = _webHeightL.Expression;
                WebThickness.Expression = _webThicknessL.Expression;
                FlangeBreadth.Expression = _flangeBreadthL.Expression;
                FlangeThickness.Expression = _flangeThicknessL.Expression;
            }
            else
            {
                WebHeight.Expression = _webHeightT.Expression;
                WebThickness.Expression = _webThicknessT.Expression;
                FlangeBreadth.Expression = _flangeBreadthT.Expression;
                FlangeThickness.Expression = _flangeThicknessT.Expression;
            }
        }

        public LengthParameter WebHeight
        {
            get { return _webHeight; }
            set
            {
                _webHeight = value;
                RaisePropertyChanged("WebHeight");
            }
        }
        
        public LengthParameter WebThickness
        {
            get { return _webThickness; }
            set
            {
                _webThickness = value;
                RaisePropertyChanged("WebThickness");
            }
        }

        public LengthParameter FlangeBreadth
        {
            get { return _flangeBreadth; }
            set
            {
                _flangeBreadth = value;
                RaisePropertyChanged("FlangeBreadth");
            }
        }

        public LengthParameter FlangeThickness
        {
            get { return _flangeThickness; }
            set
            {
                _flangeThickness = value;
                RaisePropertyChanged("FlangeThickness");
            }
        }

        public FlangeOrientations FlangeOrientations
        {
            get { return ProfileOrientationViewModel.FlangeOrientation; }
        }
        /// <summary>
        /// The result is Undefined unless the orientation model reports a web side. IsWebLeft is
        /// checked last, so it wins if both flags are set.
        /// </summary>
        public PanelSides PanelSides
        {
            get
            {
                PanelSides newPanelSides = PanelSides.Undefined;
                if (ProfileOrientationViewModel.IsWebRight)
                {
                    newPanelSides = PanelSides.Right;
                }
                if (ProfileOrientationViewModel.IsWebLeft)
                {
                    newPanelSides = PanelSides.Left;
                }
                return newPanelSides;
            }
        }

        /// <summary>
        /// Later checks override earlier ones: Horizontal beats Vertical, which beats Normal. With
        /// no flag set, the result stays Normal.
        /// </summary>
        public WebOrientations WebOrientations
        {
            get
            {
                WebOrientations newWebOrientations = WebOrientations.Normal;
                if (ProfileOrientationViewModel.OrientationNormal)
                {
                    newWebOrientations = WebOrientations.Normal;
                }
                if (ProfileOrientationViewModel.OrientationVertical)
                {
                    newWebOrientations = WebOrientations.Vertical;
                }
                if (ProfileOrientationViewModel.OrientationHorizontal)
                {
                    newWebOrientations = WebOrientations.Horizontal;
                }
                return newWebOrientations;
            }
        }

       
    }
}
