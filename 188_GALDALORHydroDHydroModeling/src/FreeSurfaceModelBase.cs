/*
 * Holds the display switches shared by free-surface concepts and turns them into one element-model
 * renderer. Subclasses supply the model through GetModel, and RenderModel returns early when it is
 * null. Otherwise it reads the switches, the parent loading condition's transform and the symmetry
 * flags, sets up an ElementModelRenderer taken from the render context, and adds it to the
 * context. Symmetry flags come from an enclosing MultiBodyModel when there is one, otherwise from
 * the panel model found by GetPanelModel. Changing ShowPlates also updates EnableShrinkPlates and
 * may clear ShrinkPlates, so the shrink option follows plate visibility.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.IO;
using System.Runtime.Serialization;
using System.Linq;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Concept for common part for FreeSurfaceModel and SecondOrderFreeSurfaceModel.
    /// </summary>
    public abstract class FreeSurfaceModelBase : CompositeConcept, IRenderable
    {
        /// <summary>
        /// Backing fields for the serialized switches below. The constructor writes them directly,
        /// so defaults skip SetValue and the ShowPlates side effects.
        /// </summary>
        private bool showSymmetricParts;
        private bool showPlates;
        private bool shrinkPlates;
        private bool showPlateEdges;
        private bool showPlateLabels;
        private bool showHydroPressureArrows;
        private bool enableShrinkPlates;

        #region Serialized properties
        [DataMember]
        [Scriptable(true)]
        public bool ShowSymmetricParts
        {
            get { return this.showSymmetricParts; }
            set
            {
                SetValue(ref this.showSymmetricParts, value, visualChange: true);
            }
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowPlates
        {
            get { return this.showPlates; }
            set
            {
                // The old value is read first because the field is passed by ref to SetValue. The
                // follow-up runs only when SetValue returns true.
                var old = this.showPlates;
                if (SetValue(ref this.showPlates, value, visualChange: true))
                {
                    OnShowPlatesChanged(old, value);
                }
            }
        }

        [DataMember]
        [Scriptable(true)]
        [EnableBy(nameof(EnableShrinkPlates))]
        public bool ShrinkPlates
        {
            get { return this.shrinkPlates; }
            set
            {
                SetValue(ref this.shrinkPlates, value, visualChange: true);
            }
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowPlateEdges
        {
            get { return this.showPlateEdges; }
            set
            {
                SetValue(ref this.showPlateEdges, value, visualChange: true);
            }
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowPlateLabels
        {
            get { return this.showPlateLabels; }
            set
            {
                SetValue(ref this.showPlateLabels, value, visualChange: true);
            }
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowHydroPressureArrows
        {
            get { return this.showHydroPressureArrows; }
            set
            {
                SetValue(ref this.showHydroPressureArrows, value, visualChange: true);
            }
        }

        [DataMember]
        [Scriptable(true)]
        public bool EnableShrinkPlates
        {
            get { return this.enableShrinkPlates; }
            set
            {
                SetValue(ref this.enableShrinkPlates, value, visualChange: true);
            }
        }
        #endregion

        /// <summary>
        /// Supplies the element model to draw; RenderModel draws nothing when this returns null.
        /// </summary>
        protected abstract SuperElementModel GetModel();

        public FreeSurfaceModelBase() : base() { }

        public FreeSurfaceModelBase(CompositeConcept parent, string name) : base(parent, name)
        {
            // Set default values
            if (this.IsChildToMultiBodyModel != true)
            {
                this.showSymmetricParts = true;
            }
            this.showPlates = true;
            this.enableShrinkPlates = true;
        }

        /// <summary>
        /// Uses the nearest HydroModel ancestor first. Otherwise it uses the HydroModel of the
        /// first body of the enclosing MultiBodyModel. It yields null when neither exists, when
        /// there are no bodies, or when that body's HydroModel reference has no value.
        /// </summary>
        public PanelModel? GetPanelModel()
        {
            var hydroModel = FindParent<HydroModel>();
            if (hydroModel != null)
            {
                return hydroModel.GetPanelModel();
            }

            var multiBodyModel = FindParent<MultiBodyModel>();
            var firstBody = multiBodyModel?.Bodies.FirstOrDefault();
            return firstBody?.HydroModel.Value?.GetPanelModel();
        }

        void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            RenderModel(factory, context, options);
        }

        /// <summary>
        /// The key is passed to context.Create to pick the renderer. renderAsPartOfMultiBody
        /// selects whether showSymmetricPartsMultiBody or ShowSymmetricParts decides symmetry.
        /// </summary>
        public void RenderModel(
            IGraphicsFactory factory,
            RenderContext context, 
            RenderOptions options,
            Matrix3D? transformationMatrix = null, 
            int key = 1, 
            bool showSymmetricPartsMultiBody = false,
            bool renderAsPartOfMultiBody = false)
        {
            var model = GetModel();
            if (model == null)
            {
                return;
            }

            // When the caller passes a matrix, the loading condition transform is not fetched and
            // transformMatrix stays identity, so the result is the caller's matrix alone. Without
            // one, the result is Identity times the loading condition's global-to-input transform,
            // or plain identity when there is no loading condition.
            var transformMatrix = Matrix3D.Identity;
            var loadingCondition = FindParent<LoadingCondition>();
            if (loadingCondition != null && transformationMatrix == null)
            {
                transformMatrix = loadingCondition.GetGlobalToInputTransform();
            }

            var renderer = context.Create<ElementModelRenderer>(factory, key);
            renderer.ShowBeams = false;
            renderer.ShowPointMasses = false;
            // Plates must be drawn when either faces or edges are wanted; the plate style chosen
            // below decides which of the two appears.
            renderer.ShowPlates = ShowPlates || ShowPlateEdges;
            renderer.ShowHydroPressureArrows = ShowHydroPressureArrows;
            renderer.HydroPressureArrowStyle = options.GetHydroViewSetting(v => v.GetHydroPressureArrowStyle(),
                HydroViewSetting.GetDefaultHydroPressureArrowStyle(options.ViewSettings));
            // The style is built from ShowPlates, ShowPlateEdges and ShrinkPlates. A default from
            // the view settings is supplied alongside the hydro view setting lookup.
            renderer.PlateStyle = options.GetHydroViewSetting(v => v.GetPlateStyle(ShowPlates, ShowPlateEdges, ShrinkPlates),
                HydroViewSetting.GetDefaultPlateStyle(options.ViewSettings, ShowPlates, ShowPlateEdges, ShrinkPlates));
            // The renderer is fixed to load case 1, which matches the RequireLoadCase1 check on
            // SecondOrderFreeSurfaceModel.ElementModel.
            renderer.SetLoadCase(1);

            renderer.Transform = (transformationMatrix ?? Matrix3D.Identity) * transformMatrix;
            // Symmetry transforms are added after Transform is assigned; both flags are read from
            // IsSymmetryYZ and IsSymmetryXZ.
            if (this.IsSymmetryToBeAdded(renderAsPartOfMultiBody, showSymmetricPartsMultiBody))
            {
                renderer.AddSymmetryTransforms(this.IsSymmetryYZ, this.IsSymmetryXZ);
            }

            if (ShowPlateLabels)
            {
                renderer.PlateStyle.LabelStyle = options.ViewSettings.GetLabelStyle(false);
                // Labels show each plate's element number, formatted with the invariant culture so
                // the text does not depend on locale.
                renderer.PlateStyle.LabelFunction = (hn, se, pl, f) => pl.ElementNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            if (model != null)
            {
                renderer.Model = model;
                // The plate face colour is passed to the context together with the renderer.
                context.AddModel(renderer, renderer.PlateStyle.FaceColor);
            }
        }

        /// <summary>
        /// If the rendering is done as a part of multibody model, 
        /// the showSymmetricPartsMultiBody value is used.
        /// Otherwise, ShowSymmetricParts is used. 
        /// </summary>
        private bool IsSymmetryToBeAdded(bool partOfMultiBody, bool showSymmetricPartsMultiBody)
        {
            if (partOfMultiBody)
            {
                return showSymmetricPartsMultiBody;
            }

            return ShowSymmetricParts;
        }

        private protected bool IsChildToMultiBodyModel
        {
            get { return FindParent<MultiBodyModel>() != null; }
        }

        /// <summary>
        /// A MultiBodyModel ancestor's flag takes precedence over the panel model. The result is
        /// false when no panel model is found.
        /// </summary>
        public virtual bool IsSymmetryXZ
        {
            get
            {
                if (IsChildToMultiBodyModel)
                {
                    return FindParent<MultiBodyModel>().SymmetryXZ;
                }

                return GetPanelModel()?.SymmetryXZ ?? false;
            }
        }
        public virtual bool IsSymmetryYZ
        {
            get
            {
                if (IsChildToMultiBodyModel)
                {
                    return FindParent<MultiBodyModel>().SymmetryYZ;
                }

                return GetPanelModel()?.SymmetryYZ ?? false;
            }
        }

        /// <summary>
        /// Called only after ShowPlates has actually changed, so newValue equals ShowPlates and
        /// EnableShrinkPlates ends up equal to it. Turning plates off also clears ShrinkPlates.
        /// Both assignments go through the properties, so each passes through SetValue.
        /// </summary>
        private void OnShowPlatesChanged(bool oldValue, bool newValue)
        {
            EnableShrinkPlates = newValue || ShowPlates;
            if (!newValue)
            {
                ShrinkPlates = false;
            }
        }
    }
}
