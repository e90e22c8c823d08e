/*
 * Shows a transverse stiffener as a 2D figure with a label, and ties its visibility and selection
 * to the global span display mode. The constructor copies the stiffener's points and builds the
 * shape and label. `Update` swaps in a new intersection model and either hides the figure for a
 * null or invalid stiffener, or rebuilds it. A rebuild takes the figure out of the drawing,
 * regenerates its children and adds it back, then reapplies visibility and selection. The
 * `Visible` getter, `SetVisibility_ConsideringShowSpanMode` and `TrySetSelected` all apply one
 * rule: in span mode, only main-frame stiffeners are shown or selected. `AddToFigureList` adds the
 * span and plate-intersection figures that belong to the same stiffener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DynamicGeometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public sealed class GrTrvStiffener : TrvStiffenerElement, IModel2D, IResultDisplay, IColorCodeDisplay, IHoverDisplay, IReferencable<Guid>, IStiffenerLabelDisplay, ILabelDisplay
    {
        public GrTrvStiffener(Drawing draw, TrvStiffener2DIntersect stiffener, IFigureStyle normalStyle, IFigureStyle dashedStyle, IFigureStyle floorStyle) : base(draw, stiffener, normalStyle, dashedStyle, floorStyle)
        {
            _pointsList = Stiffener.PointsList;
            PrepareShape();
            PrepareLabel();
        }

        public void Update(TrvStiffener2DIntersect stiffener2DIntersection)
        {
            if (stiffener2DIntersection != null)
            {
                Stiffener = stiffener2DIntersection;
            }
            // The properties are rebuilt from the argument, so a null argument leads to properties
            // built from null while `Stiffener` keeps its previous value.
            _panelProperties = new PanelModelProperties(stiffener2DIntersection?.Stiffener?.GetAncestor<Panel>(false));
            _stiffenerProperties = new StiffenerModelProperties(stiffener2DIntersection?.Stiffener);
            // A null or invalid stiffener blocks visibility through `_canBeVisible` and returns
            // early, leaving the old shape in place but hidden.
            if (stiffener2DIntersection == null || stiffener2DIntersection.Stiffener?.Validity == EnumValidation.Invalid)
            {
                _canBeVisible = false;
                if (Visible)
                {
                    Visible = false;
                }

                return;
            }

            _pointsList = Stiffener.PointsList;
            _canBeVisible = true;

            // Save Selected properties because the shape as only one part, we need to add it to the figure list.
            bool isSelected = Selected || Children.Any(c => c.Selected);


            // Rebuild shape
            Actions.RemoveMany(Drawing, new List<IFigure>() { this });
            // Emptied so that `PrepareShape` and `PrepareLabel` build the figure from nothing
            // instead of appending to the old parts.
            Children.Clear();
            SetCurrentStyle(false);

            PrepareShape();
            PrepareLabel();

            // Add to Main Drawing
            Actions.AddMany(drawing, new List<IFigure>() { this });

            // re-apply this Selected status
            foreach (IFigure fig in Children)
            {
                // Every rebuilt child copies the figure's `Visible`, which already takes span mode
                // into account, and the selection captured before the rebuild.
                fig.Visible = Visible;
                fig.Selected = isSelected;
            }
        }

        public Guid GetReference()
        {
            return Stiffener.Id;
        }

        /// <summary>
        /// `Visible` reads true only when the base figure is visible and either span mode is off or
        /// this is a main-frame stiffener. For example, in span mode a non-main-frame stiffener
        /// reads false even when the base says true. Once `_canBeVisible` is false, the setter
        /// stores false whatever value is passed.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if (!base.Visible)
                {
                    return false;
                }

                return !TrvStiffener2DIntersect.ShowSpans || Stiffener.Stiffener.IsMainFrameStiffener;
            }
            set
            {
                base.Visible = (_canBeVisible && value);
            }
        }

        protected override void PrepareLabel()
        {
            PrepareLabelAt(Stiffener.MidPosition, Stiffener.WebDirectionAtMidPosition, DefaultLabelContent);
        }

        public string GetElementInfo()
        {
            string elementInfo = Stiffener.Stiffener.Panel.Name ?? string.Empty;
            if (elementInfo != string.Empty)
            {
                elementInfo += "\n";
            }
            elementInfo += Stiffener.Stiffener.DisplayName + "\n";
            return elementInfo;
        }

        /// <summary>
        /// Lazily computed cache. An empty string counts as "not computed", so if the helper
        /// returns an empty string it is called again on every read.
        /// </summary>
        private string _defaultLabelContent = string.Empty;
        public string DefaultLabelContent
        {
            get
            {
                if (_defaultLabelContent == string.Empty)
                {
                    _defaultLabelContent = GrStiffenerLabelHelper.GetDefaultLabelContent(LabelVisisbilityMode.Stiffener, Stiffener.Stiffener);
                }

                return _defaultLabelContent;
            }

            set => _defaultLabelContent = value;
        }

        public double Angle => 0.0;

        public void RestoreDefaultLabelContent()
        {
            SetLabelContent(DefaultLabelContent);
        }

        public void UpdateLabelVisibility(LabelVisisbilityMode labelVisisbilityMode)
        {
            // Without a label there is nothing to update.
            if (_label == null)
            {
                return;
            }

            GrStiffenerLabelHelper.UpdateStiffenerLabel(this, Stiffener.Stiffener, _label, labelVisisbilityMode);
            // The label visual is recalculated only when the helper has left the label visible.
            if (_label.Visible)
            {
                _label.RecalculateAndUpdateVisual();
            }
        }

        /// <summary>
        /// Hiding always succeeds. Showing is refused for non-main-frame stiffeners while span mode
        /// is on, and the `Visible` setter can still refuse it through `_canBeVisible`.
        /// </summary>
        public void SetVisibility_ConsideringShowSpanMode(bool visible)
        {
            if (!visible)
            {
                Visible = false;
                return;
            }

            if (TrvStiffener2DIntersect.ShowSpans)
            {
                if (Stiffener.Stiffener.IsMainFrameStiffener)
                {
                    Visible = true;
                }
                else
                {
                    Visible = false;
                }
            }
            else
            {
                Visible = true;
            }
        }

        /// <summary>
        /// Uses the same rule as visibility: in span mode, non-main-frame stiffeners are actively
        /// deselected rather than left as they were.
        /// </summary>
        public void TrySetSelected()
        {
            if (TrvStiffener2DIntersect.ShowSpans)
            {
                if (Stiffener.Stiffener.IsMainFrameStiffener)
                {
                    Selected = true;
                }
                else
                {
                    Selected = false;
                }
            }
            else
            {
                Selected = true;
            }
        }

        public override void AddToFigureList(List<IFigure> figures)
        {
            base.AddToFigureList(figures);
            // Scans every figure in the drawing for spans whose model stiffener equals this one,
            // so the spans travel together with this figure in the list.
            List<GrTrvStiffenerSpan> stiffenerSpans = drawing.Figures.OfType<GrTrvStiffenerSpan>().Where(x => x.Stiffener.Stiffener == Stiffener.Stiffener).ToList();
            figures.AddRange(stiffenerSpans);
            // Plate-intersection figures of the same stiffener are collected in the same way and
            // appended after the spans.
            List<GrTrvStiffenerSpanPlateIntersection> plateIntersections = drawing.Figures.OfType<GrTrvStiffenerSpanPlateIntersection>().Where(x => x.Stiffener.Stiffener == Stiffener.Stiffener).ToList();
            figures.AddRange(plateIntersections);
        }
    }
}
