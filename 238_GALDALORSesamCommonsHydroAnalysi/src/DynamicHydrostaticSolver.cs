using System.Runtime.CompilerServices;
using Weldetec.Mathlib;
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public class DynamicHydrostaticSolver : HydrostaticSolverBase
    {
       
        /// <summary>
        /// Values from one solver step: the current position and the change since the last step.
        /// </summary>
        public struct Result
        {
            public double COGDepth { get; set; }
            public double DeltaHeel { get; set; }
            public double DeltaTrim { get; set; }
            public double DeltaYaw { get; set; }
            public double DeltaCOGDepth { get; set; }
            public double Heel { get; set; }
            public Vector3D RelativeTorque { get; set; }
            public Vector3D TotalTorque { get; set; }
            public double Trim { get; set; }
            public double Yaw { get; set; }
            public double Zwl { get; set; }
            public double T { get; set; }
        }
    }
}
