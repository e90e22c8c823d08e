/*
 * This view model backs a dialog that creates a flat surface lying in one of three axis-aligned
 * planes, chosen by the orientation passed to the constructor. The constructor fixes
 * per-orientation labels, axis directions, default name and position code, then wires the five
 * coordinate inputs so any edit re-enables Apply and refreshes the preview. DoPreview turns the
 * inputs into a 2×2 grid of corner points and fills any missing bound from the model's bounding
 * box. CreateInputFromViewModel turns the fixed coordinate into the surface position and each
 * non-blank bound into a suggested limit. SanityCheck and CanApplyTypeSpecific gate the apply
 * step, and ClearData returns the form to its starting state.
 */
using System;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Specialises the shared surface-creation view model for planes: one input fixes the plane's
    /// coordinate and four optional inputs bound it along the two in-plane axes.
    /// </summary>
    public class CreatePlaneSurfaceViewModel : CreateSurfaceBaseViewModel
    {
        #region Construction

        /// <summary>
        /// Transverse is a YZ-plane fixed in X, Deck an XY-plane fixed in Z, and Side an XZ-plane
        /// fixed in Y, as the switches below map them.
        /// </summary>
        public enum PlaneType
        {
            Transverse, Deck, Side
        };

        /// <summary>
        /// Assigned once in the constructor. Every switch in the class keys on it, so labels, axes,
        /// position codes and dialog title always agree with each other.
        /// </summary>
        public readonly PlaneType Orientation;

        /// <summary>
        /// Value1 holds the plane's own coordinate. The Value2 pair bounds the first in-plane axis
        /// and the Value3 pair the second, with the axis per orientation given by GetValue2Axis and
        /// GetValue3Axis.
        /// </summary>
        public HullExpression Value1 { get; set; } = new HullExpression();
        public HullExpression Value2min { get; set; } = new HullExpression();
        public HullExpression Value2max { get; set; } = new HullExpression();
        public HullExpression Value3min { get; set; } = new HullExpression();
        public HullExpression Value3max { get; set; } = new HullExpression();

        /// <summary>
        /// Orientation must be assigned before UpdatePosCodes runs, because that override switches
        /// on it to fill the code lists. The lists are filled before PosCode is given its default
        /// below.
        /// </summary>
        public CreatePlaneSurfaceViewModel(PlaneType orientation)
        {
            Orientation = orientation;
            UpdatePosCodes();
            ResetCommonPropertiesToDefault();

            // The Direction set on each input matches GetValueAxis, GetValue2Axis and
            // GetValue3Axis. For example, Deck makes Value1 the Z input and bounds the surface in
            // X, then Y.
            switch (Orientation)
            {
                case PlaneType.Transverse:
                    Name = "TBHD";
                    Label1 = "X";
                    Label2min = "Ymin";
                    Label2max = "Ymax";
                    Label3min = "Zmin";
                    Label3max = "Zmax";

                    Value1.Direction = EnumCoordinate.X;
                    Value2min.Direction = EnumCoordinate.Y;
                    Value2max.Direction = EnumCoordinate.Y;
                    Value3min.Direction = EnumCoordinate.Z;
                    Value3max.Direction = EnumCoordinate.Z;

                    PosCode = EnumSurfaceFunctionType.TRANSVBHD;
                    break;

                case PlaneType.Deck:
                    Name = "DK";
                    Label1 = "Z";
                    Label2min = "Xmin";
                    Label2max = "Xmax";
                    Label3min = "Ymin";
                    Label3max = "Ymax";

                    Value1.Direction = EnumCoordinate.Z;
                    Value2min.Direction = EnumCoordinate.X;
                    Value2max.Direction = EnumCoordinate.X;
                    Value3min.Direction = EnumCoordinate.Y;
                    Value3max.Direction = EnumCoordinate.Y;

                    PosCode = EnumSurfaceFunctionType.Deck;
                    break;

                case PlaneType.Side:
                    Name = "LBHD";
                    Label1 = "Y";
                    Label2min = "Xmin";
                    Label2max = "Xmax";
                    Label3min = "Zmin";
                    Label3max = "Zmax";

                    Value1.Direction = EnumCoordinate.Y;
                    Value2min.Direction = EnumCoordinate.X;
                    Value2max.Direction = EnumCoordinate.X;
                    Value3min.Direction = EnumCoordinate.Z;
                    Value3max.Direction = EnumCoordinate.Z;

                    PosCode = EnumSurfaceFunctionType.LONGBHD;
                    break;
            }

            // Handlers are attached only after Direction is set on each input. The direct call
            // then runs the handler once, so an already-enabled preview shows the starting state.
            Value1.ValueChanged += ValueChanged;
            Value2min.ValueChanged += ValueChanged;
            Value2max.ValueChanged += ValueChanged;
            Value3min.ValueChanged += ValueChanged;
            Value3max.ValueChanged += ValueChanged;
            ValueChanged(null, null);

            // The label properties are plain auto-properties that raise no notification, so bound
            // views learn of the values set above only through these explicit calls.
            RaisePropertyChanged(nameof(Label1));
            RaisePropertyChanged(nameof(Label2min));
            RaisePropertyChanged(nameof(Label2max));
            RaisePropertyChanged(nameof(Label3min));
            RaisePropertyChanged(nameof(Label3max));
        }

        /// <summary>
        /// Any input edit clears _justApplied, which CanApplyTypeSpecific checks, so Apply becomes
        /// available again after a change. The preview is redrawn only while Preview is on.
        /// </summary>
        private void ValueChanged(object sender, EventArgs e)
        {
            _justApplied = false;

            if (Preview)
            {
                DoPreview();
            }
        }

        /// <summary>
        /// Builds the preview facet from the current inputs. Millimetre values are divided by 1000,
        /// and each bound left empty falls back to the bounding box widened by 1 on that side.
        /// </summary>
        protected override void DoPreview()
        {
            // Without the fixed coordinate no plane can be placed, so any earlier preview is
            // removed instead of being left stale.
            if (!Value1.HasValue)
            {
                ClearPreview();
                return;
            }

            // Only the bounds that have no value use this box, and each one extends one unit
            // beyond it.
            var boundingBox = GetMaxBoundingForPreview();
            var points = new Point3D[2, 2];

            if (Orientation == PlaneType.Transverse)
            { // YZ-plane
                // Example: Value1 = 12500 mm gives x = 12.5. If Ymin is empty and the box's
                // MinPoint.Y is -20, then ymin = -21.
                var x = Value1.ValueInMillimeter / 1000;
                var ymin = Value2min.HasValue ? Value2min.ValueInMillimeter / 1000 : boundingBox.MinPoint.Y - 1;
                var zmin = Value3min.HasValue ? Value3min.ValueInMillimeter / 1000 : boundingBox.MinPoint.Z - 1;
                var ymax = Value2max.HasValue ? Value2max.ValueInMillimeter / 1000 : boundingBox.MaxPoint.Y + 1;
                var zmax = Value3max.HasValue ? Value3max.ValueInMillimeter / 1000 : boundingBox.MaxPoint.Z + 1;

                // The first index picks the min or max of the first in-plane axis and the second
                // index picks it for the other axis. The other two branches use the same layout.
                points[0, 0] = new Point3D(x, ymin, zmin);
                points[0, 1] = new Point3D(x, ymin, zmax);
                points[1, 0] = new Point3D(x, ymax, zmin);
                points[1, 1] = new Point3D(x, ymax, zmax);
            }
            else if (Orientation == PlaneType.Side)
            { // XZ-plane
                // The Side branch follows the Transverse pattern, but Y is fixed while X and Z
                // span the plane.
                var y = Value1.ValueInMillimeter / 1000;
                var xmin = Value2min.HasValue ? Value2min.ValueInMillimeter / 1000 : boundingBox.MinPoint.X - 1;
                var zmin = Value3min.HasValue ? Value3min.ValueInMillimeter / 1000 : boundingBox.MinPoint.Z - 1;
                var xmax = Value2max.HasValue ? Value2max.ValueInMillimeter / 1000 : boundingBox.MaxPoint.X + 1;
                var zmax = Value3max.HasValue ? Value3max.ValueInMillimeter / 1000 : boundingBox.MaxPoint.Z + 1;

                points[0, 0] = new Point3D(xmin, y, zmin);
                points[0, 1] = new Point3D(xmin, y, zmax);
                points[1, 0] = new Point3D(xmax, y, zmin);
                points[1, 1] = new Point3D(xmax, y, zmax);
            }
            else if (Orientation == PlaneType.Deck)
            { // XY-plane
                // The Deck branch fixes Z, and the plane spans X and Y.
                var z = Value1.ValueInMillimeter / 1000;
                var xmin = Value2min.HasValue ? Value2min.ValueInMillimeter / 1000 : boundingBox.MinPoint.X - 1;
                var ymin = Value3min.HasValue ? Value3min.ValueInMillimeter / 1000 : boundingBox.MinPoint.Y - 1;
                var xmax = Value2max.HasValue ? Value2max.ValueInMillimeter / 1000 : boundingBox.MaxPoint.X + 1;
                var ymax = Value3max.HasValue ? Value3max.ValueInMillimeter / 1000 : boundingBox.MaxPoint.Y + 1;

                points[0, 0] = new Point3D(xmin, ymin, z);
                points[0, 1] = new Point3D(xmin, ymax, z);
                points[1, 0] = new Point3D(xmax, ymin, z);
                points[1, 1] = new Point3D(xmax, ymax, z);
            }
            PreviewFacet(points);
        }

        #endregion

        #region Axis and Labels

        /// <summary>
        /// These label texts are set per orientation in the constructor and are also built into the
        /// messages from SanityCheck.
        /// </summary>
        public string Label1
        {
            get; set;
        }
        public string Label2min
        {
            get; set;
        }
        public string Label2max
        {
            get; set;
        }
        public string Label3min
        {
            get; set;
        }
        public string Label3max
        {
            get; set;
        }

        /// <summary>
        /// Returns the axis of the fixed coordinate, matching Value1.Direction. An enum value
        /// outside the three named cases throws.
        /// </summary>
        public EnumCoordinate GetValueAxis()
        {
            switch (Orientation)
            {
                case PlaneType.Transverse:
                    return EnumCoordinate.X;
                case PlaneType.Deck:
                    return EnumCoordinate.Z;
                case PlaneType.Side:
                    return EnumCoordinate.Y;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns the axis bounded by the Value2 pair. Deck and Side both use X here.
        /// </summary>
        public EnumCoordinate GetValue2Axis()
        {
            switch (Orientation)
            {
                case PlaneType.Transverse:
                    return EnumCoordinate.Y;
                case PlaneType.Deck:
                    return EnumCoordinate.X;
                case PlaneType.Side:
                    return EnumCoordinate.X;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns the axis bounded by the Value3 pair, which is Z for Transverse and Side and Y
        /// for Deck.
        /// </summary>
        public EnumCoordinate GetValue3Axis()
        {
            switch (Orientation)
            {
                case PlaneType.Transverse:
                    return EnumCoordinate.Z;
                case PlaneType.Deck:
                    return EnumCoordinate.Y;
                case PlaneType.Side:
                    return EnumCoordinate.Z;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Position Codes

        /// <summary>
        /// Sealed because the constructor calls it. Each orientation gets its own code lists, and
        /// any other value falls back to the base list.
        /// </summary>
        protected sealed override void UpdatePosCodes()
        {
            switch (Orientation)
            {
                case PlaneType.Transverse:
                    UpdatePosCodesTransverse();
                    break;

                case PlaneType.Deck:
                    UpdatePosCodesDeck();
                    break;

                case PlaneType.Side:
                    UpdatePosCodesSide();
                    break;

                default:
                    base.UpdatePosCodes();
                    break;
            }
        }

        /// <summary>
        /// Both lists are cleared before codes are added, so the result does not depend on what an
        /// earlier call left in them.
        /// </summary>
        private void UpdatePosCodesDeck()
        {
            PosCodes.Clear();
            UseCode(EnumSurfaceFunctionType.UNDEFINED);
            UseCode(EnumSurfaceFunctionType.BilgeLimit);
            UseCode(EnumSurfaceFunctionType.DeckOpeningLining);
            UseCode(EnumSurfaceFunctionType.Deck);
            UseCode(EnumSurfaceFunctionType.DoubleBottom);
            UseCode(EnumSurfaceFunctionType.DryCargoHoldBoundary);
            UseCode(EnumSurfaceFunctionType.FCLE_DECK);
            UseCode(EnumSurfaceFunctionType.FreeingScuttle);
            UseCode(EnumSurfaceFunctionType.HopperLongitudinalBulkhead);
            UseCode(EnumSurfaceFunctionType.HopperTransverseBulkhead);
            UseCode(EnumSurfaceFunctionType.Inner);
            UseCode(EnumSurfaceFunctionType.InnerSideHopperLongitudinalBulkhead);
            UseCode(EnumSurfaceFunctionType.Other);
            UseCode(EnumSurfaceFunctionType.Stringer);

            // The second-level codes below are the same for all three orientations. Only the
            // first-level list differs.
            GirCodes.Clear();
            UseCode(EnumSurfaceFunctionTypeLevel2.UNDEFINED);
            UseCode(EnumSurfaceFunctionTypeLevel2.CutOut);
            UseCode(EnumSurfaceFunctionTypeLevel2.Collar);
            UseCode(EnumSurfaceFunctionTypeLevel2.DifferentMaterial);
            UseCode(EnumSurfaceFunctionTypeLevel2.FaceBracket);
            UseCode(EnumSurfaceFunctionTypeLevel2.FaceBracketWithClip);
            UseCode(EnumSurfaceFunctionTypeLevel2.FaceBracketOnEdge);
            UseCode(EnumSurfaceFunctionTypeLevel2.Holder);
            UseCode(EnumSurfaceFunctionTypeLevel2.InsertPlate);
            UseCode(EnumSurfaceFunctionTypeLevel2.Pillar);
            UseCode(EnumSurfaceFunctionTypeLevel2.ReinforcedInsertPlate);
            UseCode(EnumSurfaceFunctionTypeLevel2.WeldedInAssembly);
        }

        /// <summary>
        /// The transverse list contains TRANSVBHD, the default that the constructor and ClearData
        /// assign for this orientation.
        /// </summary>
        private void UpdatePosCodesTransverse()
        {
            PosCodes.Clear();
            UseCode(EnumSurfaceFunctionType.UNDEFINED);
            UseCode(EnumSurfaceFunctionType.TRANSVBHD);
            UseCode(EnumSurfaceFunctionType.WatertightSingleBottomBulkhead);
            UseCode(EnumSurfaceFunctionType.WatertightSingleSideBulkhead);
            UseCode(EnumSurfaceFunctionType.SingleSideHopperTransverseBulkhead);
            UseCode(EnumSurfaceFunctionType.SingleBottomHopperTransverseBulkhead);
            UseCode(EnumSurfaceFunctionType.SpanBracket);

            GirCodes.Clear();
            UseCode(EnumSurfaceFunctionTypeLevel2.UNDEFINED);
            UseCode(EnumSurfaceFunctionTypeLevel2.CutOut);
            UseCode(EnumSurfaceFunctionTypeLevel2.Collar);
            UseCode(EnumSurfaceFunctionTypeLevel2.DifferentMaterial);
            UseCode(EnumSurfaceFunctionTypeLevel2.FaceBracket);
            UseCode(EnumSurfaceFunctionTypeLevel2.FaceBracketWithClip);
            UseCode(EnumSurfaceFunctionTypeLevel2.FaceBracketOnEdge);
            UseCode(EnumSurfaceFunctionTypeLevel2.Holder);
            UseCode(EnumSurfaceFunctionTypeLevel2.InsertPlate);
            UseCode(EnumSurfaceFunctionTypeLevel2.Pillar);
            UseCode(EnumSurfaceFunctionTypeLevel2.ReinforcedInsertPlate);
            UseCode(EnumSurfaceFunctionTypeLevel2.WeldedInAssembly);
        }

        /// <summary>
        /// The side list contains LONGBHD, the default that the constructor and ClearData assign
        /// for Side.
        /// </summary>
        private void UpdatePosCodesSide()
        {
            PosCodes.Clear();
            UseCode(EnumSurfaceFunctionType.UNDEFINED);
            UseCode(EnumSurfaceFunctionType.LONGBHD);
            UseCode(EnumSurfaceFunctionType.Other);
            UseCode(EnumSurfaceFunctionType.InnerSideStringer);
            UseCode(EnumSurfaceFunctionType.PerforatedLongitudinalBulkhead);
            UseCode(EnumSurfaceFunctionType.PerforatedVerticalBulkhead);
            UseCode(EnumSurfaceFunctionType.SpanBracket);

            GirCodes.Clear();
            UseCode(EnumSurfaceFunctionTypeLevel2.UNDEFINED);
            UseCode(EnumSurfaceFunctionTypeLevel2.CutOut);
            UseCode(EnumSurfaceFunctionTypeLevel2.Collar);
            UseCode(EnumSurfaceFunctionTypeLevel2.DifferentMaterial);
            UseCode(EnumSurfaceFunctionTypeLevel2.FaceBracket);
            UseCode(EnumSurfaceFunctionTypeLevel2.FaceBracketWithClip);
            UseCode(EnumSurfaceFunctionTypeLevel2.FaceBracketOnEdge);
            UseCode(EnumSurfaceFunctionTypeLevel2.Holder);
            UseCode(EnumSurfaceFunctionTypeLevel2.InsertPlate);
            UseCode(EnumSurfaceFunctionTypeLevel2.Pillar);
            UseCode(EnumSurfaceFunctionTypeLevel2.ReinforcedInsertPlate);
            UseCode(EnumSurfaceFunctionTypeLevel2.WeldedInAssembly);
        }

        #endregion

        #region Relay and Clear

        /// <summary>
        /// The command is created lazily on first access and reused after that.
        /// </summary>
        private RelayCommand _clearDataCommand;
        public RelayCommand ClearDataCommand
        {
            get
            {
                return _clearDataCommand ?? (_clearDataCommand = new RelayCommand(p => { ClearData(p); },
                    p => { return CanClearData(p); }));
            }
        }

        /// <summary>
        /// Empties all five expressions and restores the name and position code defaults for the
        /// orientation. Labels and axis directions stay as they are because they never change. Any
        /// exception is logged, and the method still returns true.
        /// </summary>
        public bool ClearData(object parameter)
        {
            try
            {
                Value1.ExpressionUI = string.Empty;
                Value2min.ExpressionUI = string.Empty;
                Value2max.ExpressionUI = string.Empty;
                Value3min.ExpressionUI = string.Empty;
                Value3max.ExpressionUI = string.Empty;

                ResetCommonPropertiesToDefault();

                switch (Orientation)
                {
                    case PlaneType.Transverse:
                        Name = "TBHD";
                        PosCode = EnumSurfaceFunctionType.TRANSVBHD;
                        break;
                    case PlaneType.Deck:
                        Name = "DK";
                        PosCode = EnumSurfaceFunctionType.Deck;
                        break;
                    case PlaneType.Side:
                        Name = "LBHD";
                        PosCode = EnumSurfaceFunctionType.LONGBHD;
                        break;
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message, true);
            }
            return true;
        }

        /// <summary>
        /// Clearing is never blocked.
        /// </summary>
        public bool CanClearData(object parameter)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Closes the dialog by the title that matches the orientation. A missing dialog service is
        /// tolerated through the null-conditional calls, and exceptions are logged rather than
        /// rethrown.
        /// </summary>
        protected override void CloseDialogue()
        {
            try
            {
                var dialogService = ServiceContainer.Current.Resolve<IDockDialogService>();
                switch (Orientation)
                {
                    case PlaneType.Deck:
                        dialogService?.Close("Surface in XY-plane");
                        break;
                    case PlaneType.Side:
                        dialogService?.Close("Surface in XZ-plane");
                        break;
                    case PlaneType.Transverse:
                        dialogService?.Close("Surface in YZ-plane");
                        break;
                }
            }
            catch (Exception e)
            {
                LogService.ErrorMessage(Constants.LogServiceModellingCategory, e.Message, true);
            }
        }

        /// <summary>
        /// Turns the form into wizard input. Value1's expression becomes the position along
        /// GetValueAxis, and each non-blank bound adds one suggested limit, so between zero and
        /// four limits are added.
        /// </summary>
        protected override Global3DModelSurfaceWizardInput CreateInputFromViewModel()
        {
            var inputModel = new Global3DModelPlanarSurfaceWizardInput
            {
                Axis = GetValueAxis(),
                Position = Value1.Expression
            };
            SetCommonParameters(inputModel);

            // A min bound becomes a GreaterThan restriction. When the input refers to a
            // SurfaceConceptBase, that object is passed; otherwise the raw expression text is.
            // Example: Transverse with Ymin "2000" adds a GreaterThan limit on Y carrying "2000".
            if (!string.IsNullOrWhiteSpace(Value2min.Expression))
            {
                var refObject = Value2min.RefObject as SurfaceConceptBase;
                if (refObject != null)
                    inputModel.SuggestedLimits.Add(new SurfaceObjectLimitData(refObject,
                        GeometryRestrictions.GreaterThan, GetValue2Axis()));
                else
                {
                    inputModel.SuggestedLimits.Add(new SurfaceObjectLimitData(Value2min.Expression,
                        GeometryRestrictions.GreaterThan, GetValue2Axis()));
                }
            }

            // A max bound becomes a LessThan restriction on the same axis as its min partner.
            if (!string.IsNullOrWhiteSpace(Value2max.Expression))
            {
                var refObject = Value2max.RefObject as SurfaceConceptBase;
                if (refObject != null)
                    inputModel.SuggestedLimits.Add(new SurfaceObjectLimitData(refObject,
                        GeometryRestrictions.LessThan, GetValue2Axis()));
                else
                {
                    inputModel.SuggestedLimits.Add(new SurfaceObjectLimitData(Value2max.Expression,
                        GeometryRestrictions.LessThan, GetValue2Axis()));
                }
            }
            // The Value3 pair is handled like the Value2 pair, but on GetValue3Axis.
            if (!string.IsNullOrWhiteSpace(Value3min.Expression))
            {
                var refObject = Value3min.RefObject as SurfaceConceptBase;
                if (refObject != null)
                    inputModel.SuggestedLimits.Add(new SurfaceObjectLimitData(refObject,
                        GeometryRestrictions.GreaterThan, GetValue3Axis()));
                else
                {
                    inputModel.SuggestedLimits.Add(new SurfaceObjectLimitData(Value3min.Expression,
                        GeometryRestrictions.GreaterThan, GetValue3Axis()));
                }
            }

            // Blank or whitespace-only expressions add no limit, so that side stays open.
            if (!string.IsNullOrWhiteSpace(Value3max.Expression))
            {
                var refObject = Value3max.RefObject as SurfaceConceptBase;
                if (refObject != null)
                    inputModel.SuggestedLimits.Add(new SurfaceObjectLimitData(refObject,
                        GeometryRestrictions.LessThan, GetValue3Axis()));
                else
                {
                    inputModel.SuggestedLimits.Add(new SurfaceObjectLimitData(Value3max.Expression,
                        GeometryRestrictions.LessThan, GetValue3Axis()));
                }
            }
            return inputModel;
        }

        /// <summary>
        /// Apply needs the fixed coordinate and a non-blank name. It also stays blocked right after
        /// an apply until an input edit resets _justApplied.
        /// </summary>
        protected override bool CanApplyTypeSpecific(object parameter)
        {
            return Value1.HasValue && !string.IsNullOrWhiteSpace(Name) && !_justApplied;
        }

        /// <summary>
        /// A min/max pair is checked only when both of its expressions are non-blank. Equal values
        /// also fail, because the test is greater-or-equal. Example: Xmin 5000 and Xmax 5000 gives
        /// "Xmin is greater than Xmax.".
        /// </summary>
        protected override bool SanityCheck(out string msg)
        {
            msg = string.Empty;

            if (Value2min.ValueInMillimeter >= Value2max.ValueInMillimeter &&
                !string.IsNullOrWhiteSpace(Value2min.Expression) &&
                !string.IsNullOrWhiteSpace(Value2max.Expression))
                msg = Label2min + " is greater than " + Label2max + ".\n";
            if (Value3min.ValueInMillimeter >= Value3max.ValueInMillimeter &&
                !string.IsNullOrWhiteSpace(Value3min.Expression) &&
                !string.IsNullOrWhiteSpace(Value3max.Expression))
                msg += Label3min + " is greater than " + Label3max + ".\n";
            // The general hint is prefixed once, before the one or two pair messages. The check
            // passes only when no message was built.
            if (msg.Length > 0)
                msg = "Please check input. Min values shall be less than max-values.\n" + msg;

            return msg.Length == 0;
        }
    }
}
