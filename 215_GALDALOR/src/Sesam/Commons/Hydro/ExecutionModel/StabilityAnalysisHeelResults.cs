using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Result = GALDALOR.Sesam.Commons.Hydro.Analysis.GzSampler.Result;
using ResultSet = GALDALOR.Sesam.Commons.Hydro.Analysis.GzSampler.ResultSet;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// This class is used for serialization of the result objects from a <see cref="StabilityAnalysisTask"/>
    /// </summary>
    public class StabilityAnalysisHeelResults
    {
        /// <summary>
        /// Each field backs the property of the same name and holds the value for a single sampled
        /// rotation angle, which makes this object one row of a GZ result table.
        /// </summary>
        private Force displacementWeight;
        private Angle rotationAngle;
        private Angle heel;
        private Angle trim;
        private Angle yaw;
        private Angle lateralTrim;
        private Length waterlineZ;
        private Length rightingArm;
        private Length rightingArmWithoutDeckTanks;
        private Length freeSurfaceRightingArmCorrection;
        private Length heelingArm;
        private Length metacentricHeight;
        /// <summary>
        /// Opening heights are nullable, so "no value" stays separate from a height of zero at the
        /// waterline. Keep the nullable type when mapping these fields.
        /// </summary>
        private Length? minimumOpeningHeight;
        private Length? minimumIntactUnprotectedOpeningHeight;
        /// <summary>
        /// Opening names are plain strings and are stored next to the matching nullable heights, so
        /// a name and its height should be read and written together.
        /// </summary>
        private string minimumOpening;
        private string minimumUnprotectedOpening;
        private Length? minimumUnprotectedOpeningHeight;
        private Length? minimumWeathertightOpeningHeight;
        private string minimumWeathertightOpening;
        /// <summary>
        /// A list of lengths for the openings, kept beside the single minimum values above.
        /// </summary>
        private System.Collections.Generic.IList<Length> openingHeights;
        private Torque rightingMoment;
        /// <summary>
        /// Areas carry combined units, torque times angle or length times angle, because they are
        /// integrals over rotation angle. Converting one needs both the moment or arm unit and the
        /// angle unit.
        /// </summary>
        private TorqueAngle rightingMomentArea;
        private Torque heelingMoment;
        private LengthAngle heelingArmArea;
        private TorqueAngle heelingMomentArea;
        private LengthAngle rightingArmArea;
        /// <summary>
        /// A plain Length, unlike the nullable opening heights, so it always carries a value.
        /// </summary>
        private Length deckHeight;
        private Length longitudinalMetacentricRadius;
        private Length longitudinalMetacentricHeight;
        private Length gravityToBuoyancyHeight;

        /// <summary>
        /// Default constructor may only by used by RIFE to create an instance before deserialization
        /// as calling this yourself may corrupt the internal state
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StabilityAnalysisHeelResults()
        {
        }

        /// <summary>
        /// Initializes an instance of StabilityAnalysisHeelResults with the specified units.
        /// </summary>
        /// <param name="resultSet">The input result set from a GZ computation</param>
        /// <param name="result">The input result from a GZ computation</param>
        /// <param name="heelingMomentCurve">The heeling moment curve</param>
        /// <param name="heelingArmCurve">The heeling arm curve</param>
        /// <param name="openings">The full set of openings</param>
        /// <param name="lengthUnit">The unit for lengths</param>
        /// <param name="torqueUnit">The unit for a torque</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StabilityAnalysisHeelResults(
            ResultSet resultSet,
            Result result,
            IAngularCurve heelingMomentCurve,
            IAngularCurve heelingArmCurve,
            System.Collections.Generic.IList<Opening> openings,
            Length lengthUnit,
            Torque torqueUnit)
        {
            // The sampler gives lengths in the model's length unit, moments in its torque unit and angles in degrees.
            var angle = result.AngleOfRotation;
            var forceUnit = torqueUnit.ConvertTo(Torque.NewtonMetre) / lengthUnit.ConvertTo(Length.Metre) * Force.Newton;
            displacementWeight = result.DisplacementWeight * forceUnit;
            rotationAngle = angle * Angle.Degree;
            heel = result.Heel * Angle.Degree;
            trim = result.Trim * Angle.Degree;
            yaw = result.Yaw * Angle.Degree;
            waterlineZ = result.Zwl * lengthUnit;
            rightingArm = result.RightingArm * lengthUnit;
            rightingArmWithoutDeckTanks = result.RightingArmWithoutDeckTanks * lengthUnit;
            // The lateral trim turns the body about the horizontal axis square to the rotation axis (z x axis), which tips the axis down by it.
            lateralTrim = -System.Math.Asin(result.AxisOfBalance.Z) * Angle.Radian;
            // The fluids shift the centre of gravity from where it stands in the initial condition; the righting arm with them
            // held there (as if solid) differs from the righting arm by the arm of that shift about the rotation axis.
            var move = TransformationHelper.CreateInputToGlobalTransform(result.Heel, result.Trim, result.Yaw, 0)
                .Transform(resultSet.InitialCondition.CenterOfGravity - result.CenterOfGravity);
            freeSurfaceRightingArmCorrection = Vector3D.DotProduct(Vector3D.CrossProduct(move, Vector3D.UnitZ), result.AxisOfBalance) * lengthUnit;
            metacentricHeight = result.MetacentricHeight * lengthUnit;
            rightingMoment = result.RightingMoment * torqueUnit;
            deckHeight = result.DeckHeight * lengthUnit;
            longitudinalMetacentricRadius = result.LongitudinalMetacentricRadius * lengthUnit;
            longitudinalMetacentricHeight = result.LongitudinalMetacentricHeight * lengthUnit;
            gravityToBuoyancyHeight = result.GravityToBuoyancyHeight * lengthUnit;
            // Areas from the upright position to this angle (degrees converted to radians).
            var toRadians = System.Math.PI / 180;
            rightingArmArea = resultSet.GetRightingArmArea(0, angle) * toRadians * lengthUnit.ConvertTo(Length.Metre) * LengthAngle.MetreRadian;
            rightingMomentArea = resultSet.GetRightingMomentArea(0, angle) * toRadians * torqueUnit.ConvertTo(Torque.NewtonMetre) * TorqueAngle.NewtonMetreRadian;
            if (heelingMomentCurve != null)
            {
                heelingMoment = heelingMomentCurve.GetValue(angle) * torqueUnit;
                heelingMomentArea = heelingMomentCurve.Integrate(0, angle) * toRadians * torqueUnit.ConvertTo(Torque.NewtonMetre) * TorqueAngle.NewtonMetreRadian;
            }
            if (heelingArmCurve != null)
            {
                heelingArm = heelingArmCurve.GetValue(angle) * lengthUnit;
                heelingArmArea = heelingArmCurve.Integrate(0, angle) * toRadians * lengthUnit.ConvertTo(Length.Metre) * LengthAngle.MetreRadian;
            }
            if (result.OpeningHeights != null && openings != null)
            {
                openingHeights = result.OpeningHeights.Select(h => h * lengthUnit).ToList();
                // The lowest opening of those the filter takes: its height and name.
                (Length?, string) Lowest(System.Func<Opening, bool> filter)
                {
                    var lowest = Enumerable.Range(0, System.Math.Min(openings.Count, result.OpeningHeights.Length)).Where(i => filter(openings[i]))
                        .OrderBy(i => result.OpeningHeights[i]).Select(i => (int?)i).FirstOrDefault();
                    return lowest == null ? (null, null) : (result.OpeningHeights[lowest.Value] * lengthUnit, openings[lowest.Value].Name);
                }
                (minimumOpeningHeight, minimumOpening) = Lowest(o => true);
                (minimumUnprotectedOpeningHeight, minimumUnprotectedOpening) = Lowest(o => !o.IsWeathertight);
                (minimumIntactUnprotectedOpeningHeight, _) = Lowest(o => !o.IsWeathertight && o.IsConnectedToIntactCompartment);
                (minimumWeathertightOpeningHeight, minimumWeathertightOpening) = Lowest(o => o.IsWeathertight);
            }
        }

        /// <summary>
        /// Gets the displacement weight to be used to calculate the heeling moment curve used in GZ analyses.
        /// </summary>
        public Force DisplacementWeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => displacementWeight;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => displacementWeight = value;
        }

        /// <summary>
        /// Gets the heel rotation applied.
        /// </summary>
        public Angle RotationAngle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => rotationAngle;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => rotationAngle = value;
        }

        /// <summary>
        /// Gets the heel component of <see cref="RotationAngle" />.
        /// <remarks>
        /// The heel angle is defined to be positive as defined by the right-hand rule,
        /// its sign is thus dependant on the coordinate system of the model.
        /// </remarks>
        /// </summary>
        public Angle Heel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => heel;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => heel = value;
        }

        /// <summary>
        /// Gets the trim component of <see cref="RotationAngle" />.
        /// <remarks>
        /// The trim angle is defined to be positive around the y axis as defined by the right-hand rule,
        /// its sign is thus dependant on the coordinate system of the model.
        /// </remarks>
        /// </summary>
        public Angle Trim
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => trim;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => trim = value;
        }

        /// <summary>
        /// Gets the yaw component of <see cref="RotationAngle" />.
        /// </summary>
        public Angle Yaw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => yaw;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => yaw = value;
        }

        /// <summary>
        /// Rotation angle required to maintain equilibrium about the lateral axis due to the removal
        /// of the attached moving bodies representing possible negative lateral righting moments. Angle
        /// is positive in the starboard direction. For floating offshore installations, the lateral
        /// rotation is due to the connection line when there is a trim requirement for one or more of the
        /// connection lines.
        /// </summary>
        public Angle LateralTrim
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lateralTrim;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => lateralTrim = value;
        }

        /// <summary>
        /// Gets the z-coordinate of the calm water surface of the waterline quoted in the global
        /// coordinate system.
        /// <remarks>
        /// The waterline level is only well-defined if the heel is less than 90 degree (or if the object is
        /// entirely beneath the waterline).
        /// If the heel is greater than 90 degree the waterline is assumed to be level with the z-coordinate of zero.
        /// </remarks>
        /// </summary>
        public Length WaterlineZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => waterlineZ;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => waterlineZ = value;
        }

        /// <summary>
        /// Gets the righting (restoring) arm of the moving body contributions in the coordinate
        /// position specified by the rotation angle and heel, trim, and yaw angle components.
        /// </summary>
        public Length RightingArm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => rightingArm;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => rightingArm = value;
        }

        /// <summary>
        /// Gets the righting (restoring) arm of the moving body contributions without the deck tanks
        /// in the coordinate position specified by the rotation angle and heel, trim, and yaw angle
        /// components.
        /// </summary>
        public Length RightingArmWithoutDeckTanks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => rightingArmWithoutDeckTanks;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => rightingArmWithoutDeckTanks = value;
        }

        /// <summary>
        /// Gets a value indicating the difference between the righting arm (including
        /// deck tank contributions) and the righting arm (without deck tank
        /// contributions) in the coordinate position specified by the rotation
        /// angle in this table and heel, trim, and yaw angle components in this table.
        /// </summary>
        public Length RightingArmFromDeckTanks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => rightingArm - rightingArmWithoutDeckTanks;
        }

        /// <summary>
        /// Excluding the impacts of free surface in the coordinate position specified by the rotation
        /// angle and heel, trim, and yaw angle components in this table.
        /// </summary>
        public Length RightingArmWithoutFreeSurfaceCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => rightingArm - freeSurfaceRightingArmCorrection;
        }

        /// <summary>
        /// Gets the correction to the righting arm statistics in the coordinate position specified by the rotation
        /// angle and heel, trim, and yaw angle components.
        /// </summary>
        public Length FreeSurfaceRightingArmCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => freeSurfaceRightingArmCorrection;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => freeSurfaceRightingArmCorrection = value;
        }

        /// <summary>
        /// Gets the heeling arm calculated using the rotation angle in this table and the
        /// heeling arm curve either provided from an arm curve or a loading condition.
        /// </summary>
        public Length HeelingArm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => heelingArm;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => heelingArm = value;
        }

        /// <summary>
        /// Gets the metacentric height.
        /// </summary>
        public Length MetacentricHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => metacentricHeight;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => metacentricHeight = value;
        }

        /// <summary>
        /// Gets the minimum height of all openings in the rotated position. The height above
        /// the waterline  (HAWL) is the difference between the current waterline level
        /// <see cref="WaterlineZ" /> and the z-value cached in the mesh opening entity data.
        /// The minimum height of openings is the minimum value of HALW for all openings,
        /// regardless of unprotected or weathertight status.
        /// </summary>
        public Length? MinimumOpeningHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => minimumOpeningHeight;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => minimumOpeningHeight = value;
        }

        /// <summary>
        /// Gets the minimum height of all intact, unprotected openings in the rotated position.
        /// The height of openings is the minimum value of HAWL for all intact, unprotected openings.
        /// <remarks>
        /// If all openings are openings retaining intact buoyancy it is equivalent to
        /// <see cref="MinimumOpeningHeight" />.
        /// </remarks>
        /// </summary>
        public Length? MinimumIntactUnprotectedOpeningHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => minimumIntactUnprotectedOpeningHeight;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => minimumIntactUnprotectedOpeningHeight = value;
        }

        /// <summary>
        /// Gets the name of the minimum opening in the rotated position. The height above
        /// the waterline (HALW) is the difference between the current waterline level
        /// <see cref="WaterlineZ" /> and the z-value cached in the mesh opening entity data.
        /// The name of the minimum opening is that of the opening having the minimum HALW
        /// for all openings, regardless of unprotected or weather tightness status.
        /// </summary>
        public string MinimumOpening
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => minimumOpening;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => minimumOpening = value;
        }

        /// <summary>
        /// Gets the name of the minimum intact, unprotected opening in the rotated position.
        /// The height above the waterline (HALW) is the difference between the current waterline level
        /// <see cref="WaterlineZ" /> and the z-value cached in the mesh opening entity data.
        /// The name of the minimum intact, unprotected opening is that of the unprotected opening that
        /// has the lowest HALW.
        /// <remarks>
        /// If all openings retain buoyancy this is the same as the MinimumOpening
        /// </remarks>
        /// </summary>
        public string MinimumUnprotectedOpening
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => minimumUnprotectedOpening;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => minimumUnprotectedOpening = value;
        }

        /// <summary>
        /// Gets the minimum height of intact, unprotected openings in the rotated position.
        /// The height above the waterline (HALW) is the difference between the current
        /// waterline level WaterlineZ and the z-value cached in the mesh opening entity data.
        /// The minimum height of intact, unprotected openings is the minimum value of HALW for all
        /// intact, unprotected openings.
        /// <remarks>
        /// If all openings are openings retaining intact buoyancy it is equivalent to
        /// <see cref="MinimumOpeningHeight" />.
        /// </remarks>
        /// </summary>
        public Length? MinimumUnprotectedOpeningHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => minimumUnprotectedOpeningHeight;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => minimumUnprotectedOpeningHeight = value;
        }

        /// <summary>
        /// Gets the height of the opening in the weather-tight test with lowest value in the rotated position.
        /// </summary>
        public Length? MinimumWeathertightOpeningHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => minimumWeathertightOpeningHeight;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => minimumWeathertightOpeningHeight = value;
        }

        /// <summary>
        /// Gets the name of the opening with lowest hatch cover coaming height in the rotated position.
        /// </summary>
        public string MinimumWeathertightOpening
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => minimumWeathertightOpening;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => minimumWeathertightOpening = value;
        }

        /// <summary>
        /// Gets a list of heights of openings.
        /// </summary>
        public System.Collections.Generic.IList<Length> OpeningHeights
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => openingHeights;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => openingHeights = value;
        }

        /// <summary>
        /// Gets the cumulative righting moment required to maintain the rotated position,
        /// i.e. current rotation angle and heel, trim, and yaw angle components.
        /// </summary>
        public Torque RightingMoment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => rightingMoment;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => rightingMoment = value;
        }

        /// <summary>
        /// Gets the area under the righting moment curve with respect to rotation angle.
        /// </summary>
        public TorqueAngle RightingMomentArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => rightingMomentArea;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => rightingMomentArea = value;
        }

        /// <summary>
        /// Gets the heeling moment meeting the requirement to resist the combined moments
        /// in a rotated position, i.e. current rotation angle and heel, trim, and yaw
        /// angle components.
        /// <remarks>
        /// The heeling moment is obtained by going along the heeling moment curve until
        /// reaching the specified heel angle.
        /// </remarks>
        /// </summary>
        public Torque HeelingMoment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => heelingMoment;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => heelingMoment = value;
        }

        /// <summary>
        /// Gets the area under the heeling arm curve with respect to rotation angle.
        /// </summary>
        public LengthAngle HeelingArmArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => heelingArmArea;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => heelingArmArea = value;
        }

        /// <summary>
        /// Gets the area under the heeling moment curve with respect to rotation angle.
        /// </summary>
        public TorqueAngle HeelingMomentArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => heelingMomentArea;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => heelingMomentArea = value;
        }

        /// <summary>
        /// Gets the area under the righting arm curve with respect to rotation angle.
        /// </summary>
        public LengthAngle RightingArmArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => rightingArmArea;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => rightingArmArea = value;
        }

        /// <summary>
        /// Gets the height of the lowest un-protected opening or hatch.
        /// </summary>
        public Length DeckHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => deckHeight;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => deckHeight = value;
        }

        /// <summary>
        /// Gets the longitudinal metacentric radius corresponding to <see cref="Trim" />.
        /// </summary>
        public Length LongitudinalMetacentricRadius
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => longitudinalMetacentricRadius;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => longitudinalMetacentricRadius = value;
        }

        /// <summary>
        /// Gets the longitudinal metacentric height corresponding to <see cref="Trim" />.
        /// </summary>
        public Length LongitudinalMetacentricHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => longitudinalMetacentricHeight;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => longitudinalMetacentricHeight = value;
        }

        /// <summary>
        /// Gets the distance between the centers of gravity and of buoyancy corresponding to
        /// <see cref="Heel" />.
        /// </summary>
        public Length GravityToBuoyancyHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => gravityToBuoyancyHeight;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => gravityToBuoyancyHeight = value;
        }
    }
}
