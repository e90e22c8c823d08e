/*
 * Hydrostatic queries for floating structures, mostly as extension methods on load cases and
 * compartments. The worked code computes three things: a compartment's waterline, its flooded
 * state, and a righting moment. The waterline is found from a target enclosed volume. The
 * compartment's bounds are turned into a global height range. A local function then returns the
 * volume error and the waterplane area at a trial plane height, and the private FindRoot passes
 * both to an EquationSolver inside that range. Flooding depends on damage, deck-tank status and
 * whether any opening is submerged under the given transform. The righting moment is a plain
 * product of arm, displacement and gravity.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Commons.Mathematics;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    public static class Hydrostatics
    {
        #region Constants

        public const double AngleOffset = 360.0;

        #endregion

        #region Methods (42)

        // Public Methods (41)

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BalanceAroundGlobalAxis(
            this ILoadCase loadCase,
            Vector3D globalAxisOfBalance,
            double solutionTolerance = 1E-6)
        {
            
 return default(bool);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BalanceAroundGlobalAxis2(
            this ILoadCase loadCase,
            Vector3D globalAxisOfRotation,
            double solutionTolerance = 1E-6)
        {
            
 return default(bool);		}

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a damaged compartment returns true before its
        /// openings are checked. For example, an intact deck tank with floodSubmergedDeckTanks
        /// false returns false even when an opening is submerged. An empty Openings collection
        /// makes an intact compartment unflooded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsCompartmentFlooded(
            this ICompartment compartment,
            bool floodSubmergedDeckTanks,
            Matrix3D inputToGlobal)
        {
            // A damaged compartment is open to the sea; an intact one is flooded through a submerged
            // opening, a deck tank only when submerged deck tanks are flooded.
            return compartment.IsDamaged
                   || (!compartment.IsDeckTank || floodSubmergedDeckTanks) && compartment.Openings.Any(o => o.IsSubmerged(inputToGlobal));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetRightingMomentTolerance(this ILoadCase loadCase)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasFloodableCompartments(this ICompartmentLoadCase loadCase)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double FindBlockCoefficient(ILoadCase lc, TriangularMesh3D mesh)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDraftOffsetFromBaselineZ(Matrix3D inputToGlobal, double baselineZ)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDraftFromBaseline(Matrix3D inputToGlobal, double draft, double baselineZ)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double FindDraft(ILoadCase lc, double displacementVolume, bool updateLoadcase = true)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDraftFromDisplacementVolume(ILoadCase lc, double displacementVolume)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FindMassBalance(this ILoadCase lc)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double FindRightingArm(Point3D cog, Point3D cob, Vector3D rotationAxis, Matrix3D inputToGlobal)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double FindLongitudinalRightingArm(Point3D cog, Point3D cob, Vector3D rotationAxis, Matrix3D inputToGlobal)
        {
            
 return default(double);		}

        /// <summary>
        /// With displacement given as a mass, the result is a moment in force times length. For
        /// example, an arm of 0.5, a displacement of 1000 and gravity of 9.81 give 4905. A negative
        /// arm yields a moment of the opposite sign.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double FindRightingMoment(double rightingArm, double displacement, double gravityAcceleration)
        {
            return rightingArm * displacement * gravityAcceleration;
        }

        /// <summary>
        /// This overload only builds the transform from heel, trim and yaw, passing 0 as the fourth
        /// argument, and delegates, so both overloads solve the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetCompartmentWaterline(
            IVolumeIntegrator volumeIntegrator,
            double volume,
            double heel,
            double trim,
            double yaw,
            bool plateThicknessCorrection = false,
            bool correctOppositeSideOfSurface = true)
        {
            // The compartment is turned to the floating position (degrees, as in FloatingPosition).
            return GetCompartmentWaterline(volumeIntegrator, volume, TransformationHelper.CreateInputToGlobalTransform(heel, trim, yaw, 0),
                plateThicknessCorrection, correctOppositeSideOfSurface);
        }

        /// <summary>
        /// The global height of the horizontal plane below which the compartment, placed by the
        /// transform, holds the given volume; found between the lowest and highest corner of its bounds.
        /// </summary>
        public static double GetCompartmentWaterline(
            IVolumeIntegrator volumeIntegrator,
            double volume,
            Matrix3D inputToGlobal,
            bool plateThicknessCorrection = false,
            bool correctOppositeSideOfSurface = true)
        {
            // The integrator receives planes in the compartment's input frame, so each trial plane
            // defined in global coordinates is mapped back with this inverse.
            var globalToInput = inputToGlobal.Inverse();
            // Only the bounding box is used to bracket the search, not the compartment geometry
            // itself.
            var bounds = volumeIntegrator.GetBounds();
            // Starting from the extreme opposite values lets the first corner set both limits.
            var minZ = double.MaxValue;
            var maxZ = double.MinValue;
            // All eight box corners are transformed because, once the box is rotated, its highest
            // and lowest global points lie at corners. For example, an unrotated box with Z from 0
            // and SizeZ 10 gives minZ 0 and maxZ 10.
            foreach (var x in new[] { bounds.X, bounds.X + bounds.SizeX })
            foreach (var y in new[] { bounds.Y, bounds.Y + bounds.SizeY })
            foreach (var z in new[] { bounds.Z, bounds.Z + bounds.SizeZ })
            {
                var globalZ = inputToGlobal.Transform(new Point3D(x, y, z)).Z;
                minZ = Math.Min(minZ, globalZ);
                maxZ = Math.Max(maxZ, globalZ);
            }

            // CalculateArea must be on, because the returned Area is used as the derivative of the
            // volume error. The two thickness flags are passed through unchanged from the caller.
            var options = new VolumeIntegrationOptions
            {
                CalculateArea = true,
                CorrectForSurfaceThickness = plateThicknessCorrection,
                CorrectOppositeSideOfSurface = correctOppositeSideOfSurface
            };

            // The derivative of the enclosed volume with respect to the waterline is the waterplane area.
            FunctionAndDerivativeValues VolumeError(double waterlineZ)
            {
                // The plane sits at the trial global height with an upward normal and is expressed
                // in input coordinates before integration.
                var plane = new OrientedPlane(new Point3D(0, 0, waterlineZ), Vector3D.UnitZ).Transform(globalToInput);
                var result = volumeIntegrator.Integrate(plane, options);
                // F is zero at the solution. For example, a target of 50 with 60 enclosed below
                // the plane gives F = 10, meaning the plane is too high. Df reports how fast that
                // volume changes per unit of height.
                return new FunctionAndDerivativeValues { F = result.Volume - volume, Df = result.Area };
            }

            // The search starts at mid-height, is limited to the corner range, and uses a step of
            // 1% and a tolerance of 1E-9 of the height. For example, heights from -5 to 15 give a
            // start of 5, a step of 0.2 and a tolerance of 2E-8.
            var height = maxZ - minZ;
            return FindRoot(VolumeError, minZ + height / 2, minZ, maxZ, height / 100, height * 1E-9);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetHydrostaticPotential(this ILoadCase lc)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Matrix3D GetInputToGlobalTransform(this ILoadCase loadCase)
        {
            
 return default(Matrix3D);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LoadCaseInfo Evaluate(this ILoadCase loadCase)
        {
            
 return default(LoadCaseInfo);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LoadCaseInfo Evaluate(this ILoadCase loadCase, Vector3D rotationAxis)
        {
            
 return default(LoadCaseInfo);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetMomentAfterRotationAroundAxis(this ILoadCase loadCase, double deltaAngle, Vector3D axisOfBalance)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetRelativeTorqueAlongAxis(this ILoadCase loadCase, Vector3D globalAxisOfRotation)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetWaterlineDepthFromCenterOfGravityDepth(
            double cogDepth, Point3D cogLocal, double heel, double trim, double yaw)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetCenterOfGravityDepthFromWaterlineDepth(
            double waterlineDepth, Point3D cogLocal, double heel, double trim, double yaw)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetGlobalElevation(Point3D point, double heel, double trim, double yaw)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetRotation(
            Matrix3D initialInputToGlobalTransform,
            Matrix3D finalInputToGlobalTransform,
            out Vector3D rotationAxis,
            out double rotationAngle)
        {
            rotationAngle = 0;
            rotationAxis = new Vector3D(1, 0, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetVerticalDistanceToBaseline(
            Matrix3D inputToGlobalTransform,
            Point3D point,
            double baselineZ)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetInclinationAngle(
            Matrix3D equilibriumInputToGlobalTransform,
            Vector3D rotationAxis)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInStableEquilibrium(
            this ILoadCase loadCase)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInEquilibrium(
            this ILoadCase loadCase)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFloating(
            this ILoadCase loadCase)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasRotationalStiffness(
            this ILoadCase loadCase,
            double rotationalStiffnessTolerance = 1E-9)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasPositiveRotationalStiffness(
            this ILoadCase loadCase)
        {
            return true;
        }

        /// <summary>
        /// Only the box sizes are used, so the position of the box does not matter. For example,
        /// sizes 3, 4 and 12 give a diagonal of 13.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDiagonalLength(this Rect3D extent)
        {
            return Math.Sqrt(extent.SizeX * extent.SizeX + extent.SizeY * extent.SizeY + extent.SizeZ * extent.SizeZ);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetExtentsDiagonalLength(
            this ILoadCase loadCase)
        {
            
 return default(double);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInMassBalance(
            this ILoadCase loadCase)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInAlignmentBalance(
            this ILoadCase loadCase)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsStableAroundAxis(
            this ILoadCase loadCase,
            Vector3D axis)
        {
            
 return default(bool);		}

        /// <summary>
        /// Forwards directly to IsStableAroundAxis, so both calls give the same answer for the same
        /// load case and axis.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasPositiveRotationalStiffnessAroundAxis(
            this ILoadCase loadCase,
            Vector3D axis)
        {
            return IsStableAroundAxis(loadCase, axis);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsBalancedAroundAxis(
            this ILoadCase loadCase,
            Vector3D axis)
        {
            
 return default(bool);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRotationallyStableAroundAxis(
            this ILoadCase loadCase,
            Vector3D axis)
        {
            
 return default(bool);		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Matrix3D RotateLoadCase(
            this ILoadCase loadCase,
            Vector3D axisOfRotation,
            double rotationAngleInDegrees,
            Point3D centerOfRotation,
            bool transformInput)
        {
            
 return default(Matrix3D);		}

        #endregion Methods

        #region Other

        /// <summary>
        /// A new EquationSolver is created for each call, so no solver state carries over between
        /// waterline searches. All arguments are passed on unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double FindRoot(
            Func<double, FunctionAndDerivativeValues> f,
            double z0,
            double minZ,
            double maxZ,
            double step,
            double tolerance)
        {
            return new EquationSolver().FindRoot(f, z0, minZ, maxZ, step, tolerance);
        }

        #endregion Other
    }
}
