/*
 * Edits the radius and arc direction shared by one or more selected UV segments. The constructor
 * fills the radius field and the direction only when every segment has the same value. The entered
 * radius is checked against each segment. SetInput writes the values into all segments inside one
 * geometry undo scope and then requests an asynchronous Geometry update.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class EditUVSegmentViewModel : Observable
    {
        /// <summary>
        /// Holds the model's UseAlternativeRoundCentre value, while IsCircleDirectionClockwise
        /// exposes its negation.
        /// </summary>
        private bool isCircleDirectionClockwiseInModel;

        private readonly List<UVSegment> segments = new List<UVSegment>();

        public EditUVSegmentViewModel(IEnumerable<UVSegment> selectedSegments)
        {
            // InputValidation is passed as ExtraValidateMethod, so the per-segment radius rules
            // are applied to the entered expression.
            Radius = new HullExpression
            {
                ShowUnit = false,
                ExtraValidateMethod = InputValidation,
                ThrowExceptions = false,
                UnitText = "[mm]"
            };
            // Each value change raises IsInputValid again, so bindings reread Radius.HasError.
            Radius.ValueChanged += Radius_ValueChanged;

            segments.AddRange(selectedSegments);
            // With mixed radii, for example 100 and 200, ExpressionUI stays unset.
            if (IsRadiusEquaLOnAllSelectedSegments())
            {
                Radius.ExpressionUI = segments[0].Radius.Expression;
            }

            // With mixed directions the field keeps its default of false, so
            // IsCircleDirectionClockwise reads true.
            if (IsCircleDirectionEquaLOnAllSelectedSegments())
            {
                isCircleDirectionClockwiseInModel = segments[0].UseAlternativeRoundCentre.Value;
            }
        }

        public EditUVSegmentViewModel(UVSegment segment) : this(new List<UVSegment>() { segment })
        {
        }

        public bool IsInputValid => !Radius.HasError;

        void Radius_ValueChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(IsInputValid));
        }

        public HullExpression Radius { get; private set; }

        public bool IsCircleDirectionClockwise { get => !isCircleDirectionClockwiseInModel; set => isCircleDirectionClockwiseInModel = !value; }

        private bool IsRadiusEquaLOnAllSelectedSegments()
        {
            // The count check keeps segments[0] from being read on an empty list, where TrueForAll
            // would return true.
            return (segments.Count > 0) && segments.TrueForAll(s => s.Radius.Expression == segments[0].Radius.Expression);
        }

        private bool IsCircleDirectionEquaLOnAllSelectedSegments()
        {
            return (segments.Count > 0) && segments.TrueForAll(s => s.UseAlternativeRoundCentre.Value == segments[0].UseAlternativeRoundCentre.Value);
        }

        protected bool InputValidation(out string errorMessage)
        {
            errorMessage = "";
            if (segments.Count <= 0)
            {
                errorMessage = "No segment selected.";
                return false;
            }

            // Stops at the first segment that rejects the radius and reports that segment's
            // tooltip as the error.
            foreach (var segment in segments)
            {
                if (!segment.IsRadiusValid(Radius.Expression))
                {
                    errorMessage = segment.GetRadiusToolTip();
                    return false;
                }
            }

            return true;
        }
        public void SetInput()
        {
            if (segments.Count <= 0) return;

            // The undo scope is taken from the first segment's parent part and covers all
            // segments. Complete is reached only if every assignment succeeds.
            using (var transaction = segments[0].ParentPanel3D.ParentPart.BeginGeometryUndoScope())
            {
                // Data flow is suspended during the per-segment assignments. A single Geometry
                // update is requested after both scopes close.
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    foreach (var s in segments)
                    {
                        // Each segment becomes an arc with the shared direction and radius.
                        s.IsStraightGUIExpression= false;
                        s.IsCircleArcDirectionClockwiseGUIExpression = IsCircleDirectionClockwise; 
                        s.RadiusGUIExpression = Radius.Expression;
                    }
                }
                transaction.Complete();
            }
            DataFlowService.Service.UpdateAsync("Geometry");
        }
    }
}
