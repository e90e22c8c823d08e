/*
 * Keeps a pressure panel's point (X, Y, Z) and its plate element reference in step with each
 * other, under a parent panel model. Writing a coordinate starts a search for the element at that
 * point, and writing the element number or assembly index recomputes the coordinates from that
 * element's midpoint. The shared flag IsInProcessOfCalculatingCoordinatesOrElementNumbers is
 * raised during either calculation, so the writes it makes to the other side do not start the
 * opposite calculation. Both directions take one path for a superelement hierarchy and another for
 * a single-level model. IsAboveWaterLine separately checks the referenced plate's nodes against Z
 * = 0 in the loading condition's frame.
 */
using System;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// GetPanelModel casts the parent straight to PanelModel, so it depends on this parent
    /// requirement.
    /// </summary>
    [RequiredParent(typeof(PanelModel))]
    public class PressurePanel : WorkspaceObject
    {
        /// <summary>
        /// With NaN coordinates, AllCoordinatesHaveValidValue stays false, so no element search
        /// runs until all three coordinates have been set. The zeroed reference counts as no
        /// element.
        /// </summary>
        public PressurePanel()
        {
            x = Length.NaN;
            y = Length.NaN;
            z = Length.NaN;
            elementNumber = new PartReference { ElementNumber = 0, AssemblyIndexNumber = 0, SuperElementNumber = 0 };
        }

        #region Properties

        [Scriptable(true)]
        public Length X
        {
            get
            {
                return x;
            }
            set
            {
                // The guard skips the search when CalculateCoordinates is the caller, so a
                // midpoint written back does not start a second element lookup.
                SetValue(ref x, value, "X", PropertyChangedFlags.AffectsResults );
                if (!IsInProcessOfCalculatingCoordinatesOrElementNumbers)
                {
                    CalculateElementNumberAndAssemblyIndex();
                }
            }
        }

        [Scriptable(true)]
        public Length Y
        {
            get
            {
                return y;
            }
            set
            {
                SetValue(ref y, value, "Y", PropertyChangedFlags.AffectsResults );
                if (!IsInProcessOfCalculatingCoordinatesOrElementNumbers)
                {
                    CalculateElementNumberAndAssemblyIndex();
                }
            }
        }

        [Scriptable(true)]
        public Length Z
        {
            get
            {
                return z;
            }
            set
            {
                SetValue(ref z, value, "Z", PropertyChangedFlags.AffectsResults );
                if (!IsInProcessOfCalculatingCoordinatesOrElementNumbers)
                {
                    CalculateElementNumberAndAssemblyIndex();
                }
            }
        }

        [Scriptable(false)]
        public PartReference ElementNumber
        {
            get
            {
                return elementNumber;
            }
            set
            {
                // Outside a calculation, the new reference and the recomputed coordinates share
                // one undo scope, so one undo reverts both. Inside a calculation, the value is
                // only stored and announced.
                if (!IsInProcessOfCalculatingCoordinatesOrElementNumbers)
                {
                    var undo = BeginUndoScope();
                    elementNumber = value;
                    RaisePropertyChanged(nameof(ElementNumber));
                    CalculateCoordinates();
                    undo.Complete();
                }
                else
                {
                    elementNumber = value;
                    RaisePropertyChanged(nameof(ElementNumber));
                }
            }
        }

        /// <summary>
        /// Only a hierarchy uses this index, since the single-level paths always set it to 1.
        /// </summary>
        [Scriptable(false)]
        [EnableBy(nameof(IsSuperElementHierarchy))]
        public int AssemblyIndex
        {
            get
            {
                return assemblyIndex;
            }
            set
            {
                if (!IsInProcessOfCalculatingCoordinatesOrElementNumbers)
                {
                    var undo = BeginUndoScope();
                    assemblyIndex = value;
                    RaisePropertyChanged(nameof(AssemblyIndex));
                    CalculateCoordinates();
                    undo.Complete();
                }
                else
                {
                    assemblyIndex = value;
                    RaisePropertyChanged(nameof(AssemblyIndex));
                }
            }
        }

        public bool IsSuperElementHierarchy
        {
            get
            {
                // Gives false when there is no parent panel model.
                return (GetPanelModel()?.IsElementModelSuperElementHierarchy)
                       ?? false;
            }
        }

        #endregion

        /// <summary>
        /// Both Calculate methods reset this in finally, so an exception cannot leave the setters'
        /// recalculation turned off.
        /// </summary>
        internal bool IsInProcessOfCalculatingCoordinatesOrElementNumbers { get; private set; }

        /// <summary>
        /// Leaves everything unchanged when there is no parent, no element model, or the model
        /// loads as null.
        /// </summary>
        internal void CalculateCoordinates()
        {
            IsInProcessOfCalculatingCoordinatesOrElementNumbers = true;
            try
            {
                PanelModel panelModel = GetPanelModel();
                if (panelModel == null || !panelModel.ElementModel.HasValue)
                {
                    return;
                }

                SuperElementModel superElementModel = panelModel.ElementModel.Value.GetModel();
                if (superElementModel == null)
                {
                    return;
                }

                if (IsSuperElementHierarchy)
                {
                    CalculateCoordinatesInMultiLevelHierarchy(panelModel);
                }
                else
                {
                    CalculateCoordinatesInSingleLevelHierarchy(superElementModel, panelModel);
                }
            }
            finally
            {
                IsInProcessOfCalculatingCoordinatesOrElementNumbers = false;
            }
        }

        /// <summary>
        /// Has the same early exits as CalculateCoordinates. Writes to ElementNumber and
        /// AssemblyIndex made here only store and notify.
        /// </summary>
        internal void CalculateElementNumberAndAssemblyIndex()
        {
            IsInProcessOfCalculatingCoordinatesOrElementNumbers = true;
            try
            {
                PanelModel panelModel = GetPanelModel();
                if (panelModel == null || !panelModel.ElementModel.HasValue)
                {
                    return;
                }

                SuperElementModel superElementModel = panelModel.ElementModel.Value.GetModel();
                if (superElementModel == null)
                {
                    return;
                }

                if (IsSuperElementHierarchy)
                {
                    CalculateElementNumberInMultiLevelHierarchy(superElementModel, panelModel);
                }
                else
                {
                    CalculateElementNumberInSingleLevelHierarchy(superElementModel, panelModel);
                }
            }
            finally
            {
                IsInProcessOfCalculatingCoordinatesOrElementNumbers = false;
            }
        }

        private void CalculateCoordinatesInSingleLevelHierarchy(SuperElementModel superElementModel,
            PanelModel panelModel)
        {
            // A number below 1, such as the constructor's 0, counts as no element, and the
            // coordinates become NaN.
            if (elementNumber == null || elementNumber.ElementNumber < 1)
            {
                SetInvalidElement();
                return;
            }

            // A single-level model has one assembly, so index 1 is used for the lookup and stored.
            Point3D point = panelModel.GetMidPointCoordinateOfElement(GetElementNumber(), 1);
            SetCoordinates(point);
            AssemblyIndex = 1;
        }

        private void CalculateCoordinatesInMultiLevelHierarchy(PanelModel panelModel)
        {
            // A reference with a nonzero assembly index or superelement number is taken as a 3D
            // view pick. Its assembly index is moved into AssemblyIndex and those fields are
            // zeroed, so later calls use the assemblyIndex field.
            if (IsPressurePanelSelectedFrom3DView)
            {
                AssemblyIndex = elementNumber.AssemblyIndexNumber;

                Reset3DViewSelection();
            }

            if (elementNumber == null || elementNumber.ElementNumber < 1)
            {
                SetInvalidElement();
                return;
            }

            Point3D point = panelModel.GetMidPointCoordinateOfElement(GetElementNumber(), assemblyIndex);
            // A NaN midpoint means the element was not found under this assembly index.
            if (double.IsNaN(point.X) ||
                double.IsNaN(point.Y) ||
                double.IsNaN(point.Z))
            {
                SetInvalidElement();
                return;
            }

            SetCoordinates(point);
        }
        
        private void CalculateElementNumberInSingleLevelHierarchy(SuperElementModel superElementModel,
            PanelModel panelModel)
        {
            // The NaN check comes after the lists are read. If any coordinate is NaN,
            // ElementNumber stays as it was.
            Point3D pointToFind = new Point3D(X.Value, Y.Value, Z.Value);

            var topLevelSuperElementNumber = superElementModel.TopLevelSuperElement.SuperElementTypeNumber;

            var allPlates = superElementModel.SuperElements[topLevelSuperElementNumber].Plates.ToList();
            var allNodes = superElementModel.SuperElements[topLevelSuperElementNumber].Nodes.ToList();
            if (!AllCoordinatesHaveValidValue)
            {
                return;
            }
            // Only plates contained in load case 1 are candidates.
            var allPlatesOfLoadCase1 = allPlates.Where(p => p.IsContainedInLoadCase(1)).ToList();

            pointToFind = PressurePanelHelper.TransformTargetPointSingleHierarchy(pointToFind, panelModel, allNodes);

            // Inside the flag, this does not recompute coordinates, so the point the user entered
            // is kept rather than snapped to the element midpoint.
            ElementNumber = new PartReference
            {
                ElementNumber = PressurePanelHelper.GetElementNumber(allPlatesOfLoadCase1, allNodes, pointToFind, null)
            };

            AssemblyIndex = 1;
        }

        private void CalculateElementNumberInMultiLevelHierarchy(SuperElementModel superElementModel,
            PanelModel panelModel)
        {
            Point3D pointToFind = new Point3D(X.Value, Y.Value, Z.Value);

            pointToFind = PressurePanelHelper.TransformTargetPointMultiLevelHierarchy(pointToFind, panelModel, superElementModel);
            if (!AllCoordinatesHaveValidValue)
            {
                return;
            }

            var (foundElementNumber, foundAssemblyIndex, pointInformation) =
                PressurePanelHelper.FindElementNumberInHierarchy(superElementModel, pointToFind);

            // -1 means no element contains the point. The closest element is then taken, using the
            // point information from the first search.
            if (foundElementNumber == -1)
            {
                (foundElementNumber, foundAssemblyIndex, _) =
                    PressurePanelHelper.FindClosestElementNumberInHierarchy(superElementModel, pointInformation);
            }

            ElementNumber =
                new PartReference {ElementNumber = foundElementNumber};

            AssemblyIndex = foundAssemblyIndex;
        }

        /// <summary>
        /// These writes happen inside the flag, so they start no element search and the reference
        /// is left untouched.
        /// </summary>
        private void SetInvalidElement()
        {
            X = Length.NaN;
            Y = Length.NaN;
            Z = Length.NaN;
        }

        private void SetCoordinates(Point3D point)
        {
            // A coordinate is written only when it is NaN or differs by more than 1e-8, which
            // avoids change notifications for equal values. For example, a stored 2.0000000001
            // against a midpoint of 2.0 differs by 1e-10 and is kept.
            if (Length.IsNaN(X) || Math.Abs(X.Value - point.X) > 1e-8)
            {
                X = point.X * Length.Metre;
            }
            if (Length.IsNaN(Y) || Math.Abs(Y.Value - point.Y) > 1e-8)
            {
                Y = point.Y * Length.Metre;
            }
            if (Length.IsNaN(Z) || Math.Abs(Z.Value - point.Z) > 1e-8)
            {
                Z = point.Z * Length.Metre;
            }
        }

        private PanelModel GetPanelModel()
        {
            // A null parent gives null, and a parent of another type throws InvalidCastException.
            var panelModel = (PanelModel)this.GetParent();
            return panelModel;
        }

        public int GetElementNumber()
        {
            // Gives 0 when there is no reference, which the coordinate path treats as invalid.
            return (ElementNumber == null) ? 0 : ElementNumber.ElementNumber;
        }

        internal void SetElementNumber(int value)
        {
            ElementNumber = new PartReference {ElementNumber = value};
        }

        private bool AllCoordinatesHaveValidValue
        {
            get { return !Length.IsNaN(X) && !Length.IsNaN(Y) && !Length.IsNaN(Z); }
        }

        #region Fields

        private Length x;
        private Length y;
        private Length z;
        private PartReference elementNumber;
        private int assemblyIndex;

        #endregion

        private bool IsPressurePanelSelectedFrom3DView
        {
            get
            {
                // Only references built from coordinates or SetElementNumber have both of these
                // fields at 0.
                return ElementNumber != null && (ElementNumber.AssemblyIndexNumber != 0 || ElementNumber.SuperElementNumber != 0);
            }
        }

        private void Reset3DViewSelection()
        {
            // Changes the shared PartReference in place and raises no property change.
            ElementNumber.SuperElementNumber = 0;
            ElementNumber.AssemblyIndexNumber = 0;
        }

        /// <summary>
        /// Finds the superelement and its transform, by AssemblyIndex in a hierarchy or the top
        /// level otherwise. It then finds the plate whose external element number matches and moves
        /// each node through the panel translation with that transform, then through the loading
        /// condition's input-to-global transform. It gives false if the superelement or plate is
        /// missing or any node ends below Z = 0. A plate with no nodes gives true.
        /// </summary>
        public bool IsAboveWaterLine(LoadingCondition lc)
        {
            PanelModel panelModel = GetPanelModel();
            SuperElementModel superElementModel = panelModel.ElementModel.Value.GetModel();
            if (superElementModel == null)
                return false;

            SuperElement se;
            var m = Matrix3D.Identity;
            if (IsSuperElementHierarchy)
            {
                var (_, superElement, matrix) = superElementModel.GetSuperElementAndTransform(AssemblyIndex);
                se = superElement;
                m = matrix;
            }
            else
            {
                var topLevelSuperElementNumber = panelModel.ElementModel.Value.GetTopLevelSuperElementNumber();
                se = superElementModel.SuperElements[topLevelSuperElementNumber];
            }

            if (se == null)
                return false;

            // SingleOrDefault throws if more than one plate has the same external element number.
            var plate = se.Plates.ToList().SingleOrDefault(e => e.ExternalElementNumber == GetElementNumber());
            var matrix1 = panelModel.Translation.ToTranslationMatrix3D(Length.Metre) * m;
            var matrix2 = lc.GetInputToGlobalTransform();
            if (plate == null)
                return false;

            foreach (var node in plate.NodeIndices)
            {
                var localPoint = se.NodeCoordinates[node];
                var globalPoint = matrix1.Transform(localPoint);
                var absolutePoint = matrix2.Transform(globalPoint);

                // A node exactly at Z = 0 still counts as above the water line.
                if (absolutePoint.Z < 0)
                    return false;
            }

            return true;
        }
    }
}
