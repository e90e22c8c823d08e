/*
 * Collects the settings for a stiffener drawn as a path in a 2D projection and keeps a live
 * stiffener concept in step with them. Initialize must run first: it stores the projection and
 * fills the panel-side, profile and material choices. It then applies any defaults from
 * StiffenerSetAsDefaultCommand and subscribes to its own PropertyChanged. From then on, every
 * raised property change rewrites the concept built by InitializeStiffenerConcept through
 * CopyPropertiesToModel. CompleteGeneralPathStiffener writes the final values and advances Id for
 * the next stiffener, and Cleanup drops the concept reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Docking;
using GuiLabs.Undo;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using GALDALOR.Nauticus.HullGeometry.UI;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class AddGeneralPathStiffenerViewModel : AddStiffenersViewModelBase
    {
        /// <summary>
        /// Starts at -1 until Initialize runs. Initialize raises any value of 0 or below to 0, and
        /// each completed stiffener adds 1.
        /// </summary>
        private int _id = -1;
        /// <summary>
        /// Projection of the 2D view. DefinePanelSides reads its axis, and
        /// InitializeStiffenerConcept passes it on when building the UV path.
        /// </summary>
        private Projection2D _projection;
        private bool _snipedEnds;
        private bool _multipleSegments;
        private GeneralPathStiffenerPanelSides _selectedPanelSide;
        private FlangeOrientations _selectedFlangeDirection;

        /// <summary>
        /// Forward is listed first, so Initialize falls back to it when no flange direction is set.
        /// Forward is shown as "Left" and Aft as "Right".
        /// </summary>
        public List<KeyValuePair<FlangeOrientations, string>> FlangeDirectionValues { get; } = new List<KeyValuePair<FlangeOrientations, string>>
                                                                                       {
                                                                                           new KeyValuePair<FlangeOrientations, string>(FlangeOrientations.Forward, "Left"),
                                                                                           new KeyValuePair<FlangeOrientations, string>(FlangeOrientations.Aft, "Right")
                                                                                       };

        /// <summary>
        /// DefinePanelSides fills this with exactly two entries for the current projection.
        /// Initialize picks the first one when the selected side is unset or not offered.
        /// </summary>
        public List<KeyValuePair<GeneralPathStiffenerPanelSides, string>> PanelSideValues { get; } = new List<KeyValuePair<GeneralPathStiffenerPanelSides, string>>();

        /// <summary>
        /// Each Initialize call replaces this with a copy of the given materials. Initialize reads
        /// its first key as the fallback, so the passed sequence must not be empty.
        /// </summary>
        public List<KeyValuePair<int, string>> MaterialList { get; private set; }

        public bool SnipedEnds
        {
            get { return _snipedEnds; }
            set
            {
                _snipedEnds = value;
                RaisePropertyChanged(nameof(SnipedEnds));
            }
        }

        public bool MultipleSegments
        {
            get { return _multipleSegments; }
            set
            {
                // Changing the flag also updates the live node creator's point limit, so a path
                // being drawn switches at once between two points and no practical limit.
                _multipleSegments = value;
                if (UvNodeCreator != null)
                {
                    UvNodeCreator.MaxNumberOfPoints = MaxPointsInPath;
                }
                RaisePropertyChanged(nameof(MultipleSegments));
            }
        }

        public int MaxPointsInPath
        {
            get
            {
                // Two points give one straight segment, while int.MaxValue lets the user keep
                // adding points.
                return !MultipleSegments ? 2 : int.MaxValue;
            }
        }

        public Stiffener CurrentStiffenerConcept { get; private set; }

        public GeneralUVPath CurrentPath { get; private set; }

        public UvNodeCreator UvNodeCreator { get; set; }

        #region Properties

        /// <summary>
        /// Id used for new creating new stiffeners.
        /// Set to 0 by the drawing code. 
        /// When creating a new stiffner the drawing code will call copy the values from the last stiffener and set a new Id (starting at 1).
        /// </summary>
        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                // Assigning the current value returns early, so no PropertyChanged fires and the
                // concept is not rewritten.
                if (this._id == value)
                {
                    return;
                }
                else
                {
                    // Negative input is clamped, for example -5 becomes 0.
                    this._id = value < 0 ? 0 : value;
                }

                RaisePropertyChanged(nameof(Id));
            }
        }

        public GeneralPathStiffenerPanelSides SelectedPanelSide
        {
            get { return _selectedPanelSide; }
            set
            {
                _selectedPanelSide = value;
                RaisePropertyChanged(nameof(SelectedPanelSide));
            }
        }

        public FlangeOrientations SelectedFlangeDirection
        {
            get { return _selectedFlangeDirection; }
            set
            {
                _selectedFlangeDirection = value;
                RaisePropertyChanged(nameof(SelectedFlangeDirection));
            }
        }
        #endregion

        protected override IEnumerable<ILoadableViewModelWithPanel> GetAllSubViewModels()
        {
            // No sub view models take part in loading, so an empty array is returned.
            return new ILoadableViewModelWithPanel[] { };
        }

        // the path is drawn in the 2D view: no definition tab, and no 3D preview to restore
        protected override IAddScantlingsPathViewModel CurrentDefinitionViewModel => null;

        protected override bool ShouldRestorePreview() => false;

        public void Initialize(Projection2D projection, IEnumerable<KeyValuePair<int, string>> materials)
        {
            this._projection = projection;

            // Covers the initial -1 as well as any negative value, so numbering starts from 0.
            if (this.Id <= 0)
            {
                Id = 0;
            }

            this.UpdateProfileList(true);
            // Panel sides are chosen from the projection stored above, so this must come after
            // that assignment.
            this.DefinePanelSides();

            this.MaterialList = materials.ToList();
            
            // Defaults are looked at only when a default profile name is set, and ClearDefaults is
            // called only inside this branch. Defaults present without a profile name are neither
            // applied nor cleared here.
            if (!string.IsNullOrWhiteSpace(StiffenerSetAsDefaultCommand.DefaultProfile))
            {
                // The default profile is taken only if it differs from the current one and appears
                // in the short list.
                if (SelectedProfile != StiffenerSetAsDefaultCommand.DefaultProfile && ProfileShortList.Contains(StiffenerSetAsDefaultCommand.DefaultProfile))
                {
                    SelectedProfile = StiffenerSetAsDefaultCommand.DefaultProfile;
                }

                if (StiffenerSetAsDefaultCommand.DefaultPanelSide != null)
                {
                    // ConvertPanelSideBack needs the current concept's panel. With no concept yet
                    // it yields Undefined, and the default side is then skipped.
                    var defaultPanelSide = this.ConvertPanelSideBack((PanelSides)StiffenerSetAsDefaultCommand.DefaultPanelSide);

                    if (defaultPanelSide != GeneralPathStiffenerPanelSides.Undefined)
                    {
                        if (PanelSideValues.Any(c => c.Key == defaultPanelSide))
                        {
                            SelectedPanelSide = defaultPanelSide;
                        }
                    }
                }

                if (StiffenerSetAsDefaultCommand.DefaultFlangeOrientation != null)
                {
                    // Each default is checked against the offered values before use, so a default
                    // cannot select an option that is not listed.
                    if (FlangeDirectionValues.Any(c => c.Key == StiffenerSetAsDefaultCommand.DefaultFlangeOrientation))
                    {
                        SelectedFlangeDirection = (FlangeOrientations)StiffenerSetAsDefaultCommand.DefaultFlangeOrientation;
                    }
                }

                if (StiffenerSetAsDefaultCommand.DefaultMaterialId != null)
                {
                    if (this.MaterialList.Select(m => m.Key).Contains((int)StiffenerSetAsDefaultCommand.DefaultMaterialId))
                    {
                        Material = (int)StiffenerSetAsDefaultCommand.DefaultMaterialId;
                    }
                }

                StiffenerSetAsDefaultCommand.ClearDefaults();
            }

            // After defaults, any choice still unset or not offered is replaced by the first
            // listed option.
            if (SelectedPanelSide == GeneralPathStiffenerPanelSides.Undefined || !PanelSideValues.Select(c => c.Key).Contains(SelectedPanelSide))
            {
                // Take first panel side which is aft or back-side.
                SelectedPanelSide = this.PanelSideValues[0].Key;
            }

            if (SelectedFlangeDirection == FlangeOrientations.Undefined)
            {
                SelectedFlangeDirection = FlangeDirectionValues[0].Key;
            }
            
            if (Material < 0 || !this.MaterialList.Select(m => m.Key).Contains(Material))
            {
                Material = this.MaterialList[0].Key;
            }

            // Removing before adding keeps a single subscription when Initialize is called more
            // than once.
            this.PropertyChanged -= this.AddGeneralPathStiffenerViewModel_PropertyChanged;
            this.PropertyChanged += this.AddGeneralPathStiffenerViewModel_PropertyChanged;
        }

        /// <summary>
        /// Every raised property, Id included, is pushed to the concept once one exists. Before
        /// InitializeStiffenerConcept, changes stay in the view model only.
        /// </summary>
        private void AddGeneralPathStiffenerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.CurrentStiffenerConcept != null)
            {
                this.CopyPropertiesToModel();
            }
        }

        public void InitializeStiffenerConcept(IEnumerable<Panel> availablePanels)
        {
            using (new InitializationScope())
            {
                // Builds the concept from the projection, the current stiffener settings and the
                // given available panels; the matching UV path comes back through the out
                // parameter.
                this.CurrentStiffenerConcept = StructuralModelCommands.InitializeStiffenerConceptWithUVPath(this._projection, this.CurrentStiffener, out GeneralUVPath path, availablePanels);
                // The selected settings are written at once, so the new concept matches the form
                // before any further edit.
                this.CopyPropertiesToModel();
                this.CurrentPath = path;
            }
        }

        public void Cleanup()
        {
            // Only the concept reference is dropped; CurrentPath and all settings are kept.
            this.CurrentStiffenerConcept = null;
        }

        public void CompleteGeneralPathStiffener()
        {
            // A concept not yet attached to a panel is left as is, and Id is not advanced.
            if (this.CurrentStiffenerConcept?.GetAncestor<Panel>() == null)
            {
                return;
            }

            using (new InitializationScope())
            {
                this.CopyPropertiesToModel();
            }

            // The PropertyChanged handler is detached while the Id is incremented so the new Id is
            // not written onto the finished concept, which CurrentStiffenerConcept still
            // references until InitializeStiffenerConcept replaces it.
            this.PropertyChanged -= this.AddGeneralPathStiffenerViewModel_PropertyChanged;
            this.Id++;
            this.PropertyChanged += this.AddGeneralPathStiffenerViewModel_PropertyChanged;
        }

        private void CopyPropertiesToModel()
        {
            using (new InitializationScope())
            {
                // Requires CurrentStiffenerConcept to be set. Web orientation is always written as
                // NoSetting, and sniped ends are stored as the buckling-stiffener flag.
                this.CurrentStiffenerConcept.FlangeOrientationValue = this.SelectedFlangeDirection;
                this.CurrentStiffenerConcept.PanelSideValue = this.ConvertPanelSide(this.SelectedPanelSide);
                this.CurrentStiffenerConcept.WebOrientationValue = WebOrientations.NoSetting;
                this.CurrentStiffenerConcept.MaterialId = this.Material;
                this.CurrentStiffenerConcept.BucklingStiffenerValue = this.SnipedEnds;

                // Cleared first so entries from an earlier copy are not kept alongside the current
                // stiffener's profile values.
                this.CurrentStiffenerConcept.ProfilePropertyEntries.Clear();
                this.CurrentStiffenerConcept.CopyProfileProperties(this.CurrentStiffener);
                // Finally, set the Id
                this.CurrentStiffenerConcept.IdNo = this.Id;
            }
        }

        /// <summary>
        /// A panel counts as outer when its outside vector points to negative X, which flips the
        /// Aft/Fwd mapping. For example, outside (-1,0,0) makes Aft Positive and Fwd Negative,
        /// while outside (1,0,0) or no panel makes Aft Negative and Fwd Positive. Back and Front
        /// map to fixed sides whatever the panel.
        /// </summary>
        private PanelSides ConvertPanelSide(GeneralPathStiffenerPanelSides panelSide)
        {
            var panel = this.CurrentStiffenerConcept?.GetAncestor<Panel>();
            var panelIsOuter = panel != null && GetPanelOutside(panel).X < 0;
            
            switch (panelSide)
            {
                case GeneralPathStiffenerPanelSides.Aft:
                    return panelIsOuter ? PanelSides.Positive : PanelSides.Negative;
                case GeneralPathStiffenerPanelSides.Fwd:
                    return panelIsOuter ? PanelSides.Negative : PanelSides.Positive;
                case GeneralPathStiffenerPanelSides.BackSide:
                    return PanelSides.Negative;
                case GeneralPathStiffenerPanelSides.FrontSide:
                    return PanelSides.Positive;
                case GeneralPathStiffenerPanelSides.Undefined:
                    // Undefined raises an error instead of picking a side.
                    throw new Exception("Could not add stiffener - panel side undefined.");
                default:
                    throw new ArgumentOutOfRangeException(nameof(panelSide), panelSide, null);
            }
        }

        /// <summary>
        /// Reverses ConvertPanelSide for Aft/Fwd only: Positive becomes Aft when outside X &lt; 0,
        /// Negative becomes Aft when outside X &gt; 0, otherwise Fwd. Without a panel, and for
        /// every other input, the result is Undefined, so Back and Front are never produced.
        /// </summary>
        private GeneralPathStiffenerPanelSides ConvertPanelSideBack(PanelSides panelSide)
        {
            var panel = this.CurrentStiffenerConcept?.GetAncestor<Panel>();
            if (panel == null)
            {
                return GeneralPathStiffenerPanelSides.Undefined;
            }

            switch (panelSide)
            {
                case PanelSides.Undefined:
                    return GeneralPathStiffenerPanelSides.Undefined;
                case PanelSides.Positive:
                    return GetPanelOutside(panel).X < 0 ? GeneralPathStiffenerPanelSides.Aft : GeneralPathStiffenerPanelSides.Fwd;
                case PanelSides.Negative:
                    return GetPanelOutside(panel).X > 0 ? GeneralPathStiffenerPanelSides.Aft : GeneralPathStiffenerPanelSides.Fwd;
                case PanelSides.BothSides:
                    return GeneralPathStiffenerPanelSides.Undefined;
                case PanelSides.Right:
                    return GeneralPathStiffenerPanelSides.Undefined;
                default:
                    return GeneralPathStiffenerPanelSides.Undefined;
            }
        }
        
        /// <summary>
        /// Takes the outside direction of the panel's first reference surface. It throws when the
        /// panel is missing or has no reference surfaces.
        /// </summary>
        private static Vector3D GetPanelOutside(Panel panel)
        {
            if (panel == null)
            {
                throw new Exception("Not able to create stiffener. Parent panel not set.");
            }
            if (panel.RefSurfaces.Count <= 0)
            {
                throw new Exception("Not able to create stiffener. Parent panel not properly defined.");
            }
            return panel.RefSurfaces[0].Surface.Outside.ToVector3D();
        }

        /// <summary>
        /// A projection along X gets Aft/Fwd, and any other projection, or none, gets Back/Front.
        /// The first entry of each pair is the fallback Initialize chooses.
        /// </summary>
        private void DefinePanelSides()
        {
            PanelSideValues.Clear();
            if (_projection?.Projection.ToEnumCoordinate() == EnumCoordinate.X)
            {
                PanelSideValues.Add(new KeyValuePair<GeneralPathStiffenerPanelSides, string>(GeneralPathStiffenerPanelSides.Aft, "Aft"));
                PanelSideValues.Add(new KeyValuePair<GeneralPathStiffenerPanelSides, string>(GeneralPathStiffenerPanelSides.Fwd, "Fwd"));
            }
            else
            {
                PanelSideValues.Add(new KeyValuePair<GeneralPathStiffenerPanelSides, string>(GeneralPathStiffenerPanelSides.BackSide, "Back"));
                PanelSideValues.Add(new KeyValuePair<GeneralPathStiffenerPanelSides, string>(GeneralPathStiffenerPanelSides.FrontSide, "Front"));
            }
        }
    }
}
