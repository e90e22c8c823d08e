/*
 * Holds the inputs for one mass description and reduces whichever form MassModelType picks to a
 * single MassMatrix in kilograms and metres about the input origin. GetMassMatrix branches by
 * type, converts units, turns global-system input into input axes through the owning loading
 * condition, and applies Translation. An optional plane then keeps only the part on its negative
 * side. ToCenter and Moved apply the parallel-axis rule in both directions, with products of
 * inertia stored negated. The result properties recompute the matrix on every read and return null
 * whenever it cannot be built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Position3D = GALDALOR.Sesam.Commons.Quantities.Position3D;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// The mass of a hull model (or of a loading condition): taken from an element model, given as mass, centre of
    /// gravity and radii of gyration, as a table of point masses or as a 6 x 6 mass matrix. Its mass matrix is in input
    /// coordinates, about the input origin.
    /// </summary>
    [RequiredParent(typeof(HydroModel), typeof(LoadingCondition))]
    public class MassModel : Concept, IMassModel, IElementModelBasedConcept
    {
        /// <summary>
        /// Selects the branch of GetMassMatrix. The inputs of the other forms stay stored when it
        /// changes; they are only ignored.
        /// </summary>
        private MassModelType massModelType;
        private Reference<ElementModel> elementModel;
        /// <summary>
        /// Added in metres after unit conversion, in the element model and mass matrix table
        /// branches only.
        /// </summary>
        private Direction3D translation;
        private Mass? userSpecifiedMass;
        private Length? userSpecifiedCenterOfGravityX;
        private Length? userSpecifiedCenterOfGravityY;
        private Length? userSpecifiedCenterOfGravityZ;
        /// <summary>
        /// Radii and product radii are optional: in GetUserSpecifiedMassMatrix a null one counts as
        /// zero, giving a zero moment or product.
        /// </summary>
        private Length? userSpecifiedRadiusOfGyrationX;
        private Length? userSpecifiedRadiusOfGyrationY;
        private Length? userSpecifiedRadiusOfGyrationZ;
        private Length? userSpecifiedSpecificProductOfInertiaXY;
        private Length? userSpecifiedSpecificProductOfInertiaXZ;
        private Length? userSpecifiedSpecificProductOfInertiaYZ;
        private MassModelMassCoordinateSystemType userSpecifiedMassCoordinateSystemType;
        private MassModelInertiaCoordinateSystemType userSpecifiedInertiaCoordinateSystemType;
        private MassModelMassMatrixTableCoordinateSystemType userSpecifiedMassMatrixTableCoordinateSystemType;
        private RelationalList<PointMass> pointMasses;
        private MassMatrixTable massMatrixTable;

        /// <summary>
        /// Leaves the type fields at their enum defaults, unlike the parent constructor, which
        /// picks UserSpecified and CogCentered.
        /// </summary>
        public MassModel()
        {
        }

        public MassModel(CompositeConcept parent, string name) : base(parent, name)
        {
            this.massModelType = MassModelType.UserSpecified;
            this.userSpecifiedInertiaCoordinateSystemType = MassModelInertiaCoordinateSystemType.CogCentered;
        }

        #region Input

        [DataMember]
        [Scriptable]
        public MassModelType MassModelType
        {
            get => this.massModelType;
            set => SetValue(ref this.massModelType, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Feeds the choices of ElementModel. A reference is demanded only while IsFromElementModel
        /// holds.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<ElementModel> ElementModelList => ElementModelHelper.GetCandidateElementModels(this);

        [DataMember]
        [Scriptable]
        [RequiredReference(nameof(IsFromElementModel))]
        [ItemsSourceProperty(nameof(ElementModelList))]
        public Reference<ElementModel> ElementModel
        {
            get => this.elementModel;
            set => SetReference(ref this.elementModel, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Moves the mass of the element model (or of the table) in input coordinates.
        /// </summary>
        [DataMember]
        [Scriptable]
        public Direction3D Translation
        {
            get => this.translation;
            set => SetValue(ref this.translation, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Mass and the three centre coordinates are required only for the user-specified form;
        /// without any one of them the matrix is null.
        /// </summary>
        [DataMember, Scriptable, ValidNumber, GreaterThanOrEqualTo(0), RequiredIf(nameof(IsUserSpecified))]
        public Mass? UserSpecifiedMass { get => this.userSpecifiedMass; set => SetValue(ref this.userSpecifiedMass, value, PropertyChangedFlags.AffectsResults); }

        [DataMember, Scriptable, ValidNumber, RequiredIf(nameof(IsUserSpecified))]
        public Length? UserSpecifiedCenterOfGravityX { get => this.userSpecifiedCenterOfGravityX; set => SetValue(ref this.userSpecifiedCenterOfGravityX, value, PropertyChangedFlags.AffectsResults); }

        [DataMember, Scriptable, ValidNumber, RequiredIf(nameof(IsUserSpecified))]
        public Length? UserSpecifiedCenterOfGravityY { get => this.userSpecifiedCenterOfGravityY; set => SetValue(ref this.userSpecifiedCenterOfGravityY, value, PropertyChangedFlags.AffectsResults); }

        [DataMember, Scriptable, ValidNumber, RequiredIf(nameof(IsUserSpecified))]
        public Length? UserSpecifiedCenterOfGravityZ { get => this.userSpecifiedCenterOfGravityZ; set => SetValue(ref this.userSpecifiedCenterOfGravityZ, value, PropertyChangedFlags.AffectsResults); }

        [DataMember, Scriptable, ValidNumber, GreaterThanOrEqualTo(0)]
        public Length? UserSpecifiedRadiusOfGyrationX { get => this.userSpecifiedRadiusOfGyrationX; set => SetValue(ref this.userSpecifiedRadiusOfGyrationX, value, PropertyChangedFlags.AffectsResults); }

        [DataMember, Scriptable, ValidNumber, GreaterThanOrEqualTo(0)]
        public Length? UserSpecifiedRadiusOfGyrationY { get => this.userSpecifiedRadiusOfGyrationY; set => SetValue(ref this.userSpecifiedRadiusOfGyrationY, value, PropertyChangedFlags.AffectsResults); }

        [DataMember, Scriptable, ValidNumber, GreaterThanOrEqualTo(0)]
        public Length? UserSpecifiedRadiusOfGyrationZ { get => this.userSpecifiedRadiusOfGyrationZ; set => SetValue(ref this.userSpecifiedRadiusOfGyrationZ, value, PropertyChangedFlags.AffectsResults); }

        /// <summary>
        /// Signed radius r of the product of inertia: the product (negated, as the mass matrix holds it) is m r |r|.
        /// </summary>
        [DataMember, Scriptable, ValidNumber]
        public Length? UserSpecifiedSpecificProductOfInertiaXY { get => this.userSpecifiedSpecificProductOfInertiaXY; set => SetValue(ref this.userSpecifiedSpecificProductOfInertiaXY, value, PropertyChangedFlags.AffectsResults); }

        /// <summary>
        /// Same signed convention as XY: a negative radius gives a negative product.
        /// </summary>
        [DataMember, Scriptable, ValidNumber]
        public Length? UserSpecifiedSpecificProductOfInertiaXZ { get => this.userSpecifiedSpecificProductOfInertiaXZ; set => SetValue(ref this.userSpecifiedSpecificProductOfInertiaXZ, value, PropertyChangedFlags.AffectsResults); }

        [DataMember, Scriptable, ValidNumber]
        public Length? UserSpecifiedSpecificProductOfInertiaYZ { get => this.userSpecifiedSpecificProductOfInertiaYZ; set => SetValue(ref this.userSpecifiedSpecificProductOfInertiaYZ, value, PropertyChangedFlags.AffectsResults); }

        /// <summary>
        /// The system the centre of gravity is given in (the global one needs the floating position of a loading
        /// condition).
        /// </summary>
        [DataMember, Scriptable, MassCoordinateSystemTypeValidation]
        public MassModelMassCoordinateSystemType UserSpecifiedMassCoordinateSystemType { get => this.userSpecifiedMassCoordinateSystemType; set => SetValue(ref this.userSpecifiedMassCoordinateSystemType, value, PropertyChangedFlags.AffectsResults); }

        /// <summary>
        /// The axes the radii of gyration and products are about: the input axes, the global axes (both through their
        /// origin) or the input axes through the centre of gravity.
        /// </summary>
        [DataMember, Scriptable, InertiaCoordinateSystemTypeValidation]
        public MassModelInertiaCoordinateSystemType UserSpecifiedInertiaCoordinateSystemType { get => this.userSpecifiedInertiaCoordinateSystemType; set => SetValue(ref this.userSpecifiedInertiaCoordinateSystemType, value, PropertyChangedFlags.AffectsResults); }

        /// <summary>
        /// Global needs a loading condition as ancestor; without one, GetMassMatrix returns null
        /// for the table form.
        /// </summary>
        [DataMember, Scriptable, MassMatrixTableCoordinateSystemTypeValidation]
        public MassModelMassMatrixTableCoordinateSystemType UserSpecifiedMassMatrixTableCoordinateSystemType { get => this.userSpecifiedMassMatrixTableCoordinateSystemType; set => SetValue(ref this.userSpecifiedMassMatrixTableCoordinateSystemType, value, PropertyChangedFlags.AffectsResults); }

        [Scriptable]
        public RelationalList<PointMass> PointMasses
        {
            get
            {
                // Created on first read. Any change to the list requests an update of this
                // concept.
                RelationalListHelper.InitializeRelationalList(ref this.pointMasses, this, nameof(PointMasses), (sender, args) => RequestUpdate());
                return this.pointMasses;
            }
        }

        [DataMember]
        [Scriptable]
        public MassMatrixTable MassMatrixTable
        {
            // Created on first read so it is never null. Unlike the other inputs, the setter
            // stores directly, without SetValue.
            get => this.massMatrixTable ?? (this.massMatrixTable = new MassMatrixTable(this, nameof(MassMatrixTable)));
            set => this.massMatrixTable = value;
        }

        [Browsable(false)]
        public bool IsUserSpecified => this.massModelType == MassModelType.UserSpecified;

        [Browsable(false)]
        public bool IsFromElementModel => this.massModelType == MassModelType.FromElementModel;

        /// <summary>
        /// Radii about the global axes are offered only for a mass model of a loading condition.
        /// </summary>
        [Browsable(false)]
        public bool IsMassModelInertiaGlobalOptionEnabled => GetLoadingCondition() != null;

        #endregion

        #region Results

        /// <summary>
        /// Each result calls GetMassMatrix anew, in input coordinates, and is null while the input
        /// is incomplete.
        /// </summary>
        [XmlIgnore, Browsable(false)] public Mass? Mass => Result(m => m.Mass * QuantityTypes.Mass.Kilogram);
        [XmlIgnore, Browsable(false)] public Length? CenterOfGravityX => Result(m => m.CenterOfGravity.X * Length.Metre);
        [XmlIgnore, Browsable(false)] public Length? CenterOfGravityY => Result(m => m.CenterOfGravity.Y * Length.Metre);
        [XmlIgnore, Browsable(false)] public Length? CenterOfGravityZ => Result(m => m.CenterOfGravity.Z * Length.Metre);
        /// <summary>
        /// These also need a HydroModel ancestor, which turns the centre of gravity, in metres,
        /// into hull-referenced lengths.
        /// </summary>
        [XmlIgnore, Browsable(false)] public Length? LongitudinalCenterOfGravity => Along((h, p) => h.GetLongitudinal(p));
        [XmlIgnore, Browsable(false)] public Length? TransverseCenterOfGravity => Along((h, p) => h.GetTransverse(p));
        [XmlIgnore, Browsable(false)] public Length? VerticalCenterOfGravity => Along((h, p) => h.GetBaselineVertical(p));
        [XmlIgnore, Browsable(false)] public Length? KeelToCenterOfGravity => Along((h, p) => h.GetKeelVertical(p));
        /// <summary>
        /// Radii are about axes through the centre of gravity. Example: m = 4, Ix = 52 about the
        /// origin, cog (0, 2, 0) gives 52 − 4·4 = 36 and a radius of 3.
        /// </summary>
        [XmlIgnore, Browsable(false)] public Length? RadiusOfGyrationX => Radius(m => m.Ix, c => (c.Y * c.Y) + (c.Z * c.Z));
        [XmlIgnore, Browsable(false)] public Length? RadiusOfGyrationY => Radius(m => m.Iy, c => (c.X * c.X) + (c.Z * c.Z));
        [XmlIgnore, Browsable(false)] public Length? RadiusOfGyrationZ => Radius(m => m.Iz, c => (c.X * c.X) + (c.Y * c.Y));
        /// <summary>
        /// The parallel term is −x·y because the matrix stores products negated; this matches
        /// ToCenter, which adds m·x·y.
        /// </summary>
        [XmlIgnore, Browsable(false)] public Length? SpecificProductOfInertiaRadiusXY => Radius(m => m.Ixy, c => -c.X * c.Y);
        [XmlIgnore, Browsable(false)] public Length? SpecificProductOfInertiaRadiusXZ => Radius(m => m.Ixz, c => -c.X * c.Z);
        [XmlIgnore, Browsable(false)] public Length? SpecificProductOfInertiaRadiusYZ => Radius(m => m.Iyz, c => -c.Y * c.Z);

        #endregion

        /// <summary>
        /// Null when the model sits directly under a HydroModel; the global options depend on this.
        /// </summary>
        public LoadingCondition GetLoadingCondition()
        {
            return GetAncestor<LoadingCondition>();
        }

        /// <summary>
        /// The mass matrix in input coordinates (metres, kilograms) about the input origin; with a plane, only the part
        /// on its negative side (a mass in the plane counts half). Null where the input is incomplete.
        /// </summary>
        public MassMatrix GetMassMatrix(Plane? plane = null)
        {
            MassMatrix result;
            switch (this.massModelType)
            {
                case MassModelType.FromElementModel:
                    // A missing reference or a missing model gives null rather than an empty
                    // matrix.
                    var model = ElementModel.Value?.GetModel();
                    if (model == null)
                    {
                        return null;
                    }

                    // The element model is in its own units; the plane and the result are in metres.
                    var toMetre = ElementModel.Value.GetLengthUnit().ConvertTo(Length.Metre);
                    var toKilogram = ElementModel.Value.GetMassUnit().ConvertTo(QuantityTypes.Mass.Kilogram);
                    // Moved scales positions by toMetre, mass by toKilogram and inertia by
                    // toKilogram·toMetre², then adds Translation. Example: tonne and millimetre
                    // give 1000 and 0.001, so 1 t·mm² becomes 0.001 kg·m².
                    var moved = Moved(model.GetMassMatrix(null, null), toKilogram, toMetre, this.translation.ToVector3D(Length.Metre));
                    // Cut after moving, so the plane and the mass share metres and input
                    // coordinates.
                    return plane == null ? moved : Cut(moved, plane.Value);
                case MassModelType.PointMassTable:
                    // Each point mass is cut by the plane on its own before summing; this branch
                    // does not apply Translation.
                    result = new MassMatrix();
                    foreach (var pointMass in PointMasses)
                    {
                        result.Add(pointMass.GetMassMatrix(plane));
                    }

                    return result;
                case MassModelType.MassMatrixTable:
                    result = MassMatrixTable.FromMassMatrixTable(MassMatrixTable);
                    // The table holds inertia about the global origin and axes, so it needs the
                    // loading condition's transforms.
                    if (this.userSpecifiedMassMatrixTableCoordinateSystemType == MassModelMassMatrixTableCoordinateSystemType.Global)
                    {
                        var lc = GetLoadingCondition();
                        if (lc == null)
                        {
                            return null;
                        }

                        // The inertia is about the global origin: turned into input axes about the centre of gravity, then
                        // taken about the input origin (as for user-specified global radii).
                        var cog = lc.GetGlobalToInputTransform().Transform(result.CenterOfGravity);
                        var rotated = ToCenter(result).Transform(lc.GetGlobalToInputTransform());
                        // Resetting the centre to the origin makes Moved take the rotated inertia
                        // as about the centre of gravity and place it at cog.
                        rotated.Center = Point3D.Origin;
                        result = Moved(rotated, 1, 1, cog - Point3D.Origin);
                    }

                    // The table is already in kilograms and metres, so both scales are 1; only the
                    // translation is applied.
                    result = Moved(result, 1, 1, this.translation.ToVector3D(Length.Metre));
                    return plane == null ? result : Cut(result, plane.Value);
                default:
                    // Reached for UserSpecified. A null result skips the cut.
                    result = GetUserSpecifiedMassMatrix();
                    return result == null || plane == null ? result : Cut(result, plane.Value);
            }
        }

        /// <summary>
        /// Builds the matrix from mass, centre of gravity and radii. Returns null if the mass or
        /// any of the three coordinates is missing.
        /// </summary>
        private MassMatrix GetUserSpecifiedMassMatrix()
        {
            if (this.userSpecifiedMass == null || this.userSpecifiedCenterOfGravityX == null || this.userSpecifiedCenterOfGravityY == null || this.userSpecifiedCenterOfGravityZ == null)
            {
                return null;
            }

            var m = this.userSpecifiedMass.Value.ConvertTo(QuantityTypes.Mass.Kilogram);
            var cog = new Point3D(this.userSpecifiedCenterOfGravityX.Value.ConvertTo(Length.Metre), this.userSpecifiedCenterOfGravityY.Value.ConvertTo(Length.Metre), this.userSpecifiedCenterOfGravityZ.Value.ConvertTo(Length.Metre));
            var lc = GetLoadingCondition();
            // Without a loading condition this is the identity, so a Global centre of gravity is
            // taken unchanged.
            var globalToInput = lc?.GetGlobalToInputTransform() ?? Matrix3D.Identity;
            if (this.userSpecifiedMassCoordinateSystemType == MassModelMassCoordinateSystemType.Global)
            {
                cog = globalToInput.Transform(cog);
            }

            // P keeps the sign of r: r = −2 gives −4, so the product m·P is negative.
            double R(Length? r) => r?.ConvertTo(Length.Metre) ?? 0;
            double P(Length? r) => R(r) * Math.Abs(R(r));

            // The inertia as given, about the point and axes of its system.
            var given = new MassMatrix
            {
                Mass = m,
                Ix = m * R(this.userSpecifiedRadiusOfGyrationX) * R(this.userSpecifiedRadiusOfGyrationX),
                Iy = m * R(this.userSpecifiedRadiusOfGyrationY) * R(this.userSpecifiedRadiusOfGyrationY),
                Iz = m * R(this.userSpecifiedRadiusOfGyrationZ) * R(this.userSpecifiedRadiusOfGyrationZ),
                Ixy = m * P(this.userSpecifiedSpecificProductOfInertiaXY),
                Ixz = m * P(this.userSpecifiedSpecificProductOfInertiaXZ),
                Iyz = m * P(this.userSpecifiedSpecificProductOfInertiaYZ)
            };

            switch (this.userSpecifiedInertiaCoordinateSystemType)
            {
                // Radii are about the input origin and axes, so the matrix is used as given with
                // its centre at cog.
                case MassModelInertiaCoordinateSystemType.Input:
                    given.Center = cog;
                    return given;
                case MassModelInertiaCoordinateSystemType.Global:
                    // About the global origin and axes: to the centre of gravity, then into input axes and to the input
                    // origin.
                    var globalCog = lc.GetInputToGlobalTransform().Transform(cog);
                    given.Center = globalCog;
                    var aboutCog = ToCenter(given);
                    var rotated = aboutCog.Transform(globalToInput);
                    rotated.Center = Point3D.Origin;
                    // Moved with the centre at the origin adds the parallel-axis terms for the
                    // input-system cog.
                    return Moved(rotated, 1, 1, new Vector3D(cog.X, cog.Y, cog.Z));
                default:
                    // CogCentered: radii about input-parallel axes through the cog, moved to the
                    // origin. Example: m = 1000, rx = 10, cog (0, 0, 5) gives Ix = 100000 +
                    // 1000·25 = 125000.
                    given.Center = Point3D.Origin;
                    return Moved(given, 1, 1, new Vector3D(cog.X, cog.Y, cog.Z));
            }
        }

        /// <summary>
        /// The inertia moved from about the origin to about the centre of gravity (parallel axes).
        /// </summary>
        private static MassMatrix ToCenter(MassMatrix m)
        {
            // Parallel-axis rule in reverse. Example: m = 2, c = (1, 0, 0), Iy = 2 gives 2 − 2·1 =
            // 0. Products add m·x·y because they are stored negated.
            var c = m.CenterOfGravity;
            return new MassMatrix
            {
                Mass = m.Mass,
                Center = Point3D.Origin,
                Ix = m.Ix - (m.Mass * ((c.Y * c.Y) + (c.Z * c.Z))),
                Iy = m.Iy - (m.Mass * ((c.X * c.X) + (c.Z * c.Z))),
                Iz = m.Iz - (m.Mass * ((c.X * c.X) + (c.Y * c.Y))),
                Ixy = m.Ixy + (m.Mass * c.X * c.Y),
                Ixz = m.Ixz + (m.Mass * c.X * c.Z),
                Iyz = m.Iyz + (m.Mass * c.Y * c.Z)
            };
        }

        /// <summary>
        /// The mass matrix (about the origin) in other units (mass and length factors) and moved by the translation;
        /// the inertias about the centre of gravity keep, those about the origin follow (parallel axes).
        /// </summary>
        private static MassMatrix Moved(MassMatrix m, double massScale, double lengthScale, Vector3D translation)
        {
            // Goes through the centre of gravity, so inertia about the cog only scales while the
            // origin terms are rebuilt for the new position n.
            var aboutCog = ToCenter(m);
            var mass = m.Mass * massScale;
            var f = massScale * lengthScale * lengthScale;
            var c = m.CenterOfGravity;
            // Scaled first, then translated, so the translation is in target units. Example: c =
            // (1, 0, 0), scale 1, translation (0, 3, 0) gives n = (1, 3, 0) and, with m = 2, Ixy =
            // −6.
            var n = new Point3D((c.X * lengthScale) + translation.X, (c.Y * lengthScale) + translation.Y, (c.Z * lengthScale) + translation.Z);
            return new MassMatrix
            {
                Mass = mass,
                Center = n,
                Ix = (aboutCog.Ix * f) + (mass * ((n.Y * n.Y) + (n.Z * n.Z))),
                Iy = (aboutCog.Iy * f) + (mass * ((n.X * n.X) + (n.Z * n.Z))),
                Iz = (aboutCog.Iz * f) + (mass * ((n.X * n.X) + (n.Y * n.Y))),
                Ixy = (aboutCog.Ixy * f) - (mass * n.X * n.Y),
                Ixz = (aboutCog.Ixz * f) - (mass * n.X * n.Z),
                Iyz = (aboutCog.Iyz * f) - (mass * n.Y * n.Z)
            };
        }

        /// <summary>
        /// The part of a lumped mass on the negative side of the plane: all of it, half (in the plane) or none.
        /// </summary>
        private static MassMatrix Cut(MassMatrix m, Plane plane)
        {
            // Only the centre of gravity is tested, with a 1e-8 tolerance, so the lumped mass is
            // never split by its extent; in the plane, every term halves.
            if (plane.IsPointInPlane(m.CenterOfGravity, 1e-8))
            {
                return new MassMatrix { Mass = m.Mass / 2, Center = m.Center, Ix = m.Ix / 2, Iy = m.Iy / 2, Iz = m.Iz / 2, Ixy = m.Ixy / 2, Ixz = m.Ixz / 2, Iyz = m.Iyz / 2 };
            }

            // On the positive side an empty MassMatrix replaces the whole mass.
            return plane.GetPointSide(m.CenterOfGravity) < 0 ? m : new MassMatrix();
        }

        private T? Result<T>(Func<MassMatrix, T> value) where T : struct
        {
            var m = GetMassMatrix();
            return m == null ? null : value(m);
        }

        private Length? Along(Func<HydroModel, Position3D, Length?> component)
        {
            var m = GetMassMatrix();
            var hydroModel = GetAncestor<HydroModel>();
            return m == null || hydroModel == null ? null : component(hydroModel, m.CenterOfGravity.ToPosition3D(Length.Metre));
        }

        private Length? Radius(Func<MassMatrix, double> moment, Func<Point3D, double> parallelAxis)
        {
            var m = GetMassMatrix();
            // Zero or negative mass gives null, which avoids dividing by zero below.
            if (m == null || m.Mass <= 0)
            {
                return null;
            }

            var aboutCog = moment(m) - (m.Mass * parallelAxis(m.CenterOfGravity));
            // Returns r with m·r·|r| equal to the inertia about the cog. Example: m = 4 and −16
            // give r = −2.
            return Math.Sign(aboutCog) * Math.Sqrt(Math.Abs(aboutCog) / m.Mass) * Length.Metre;
        }
    }
}
