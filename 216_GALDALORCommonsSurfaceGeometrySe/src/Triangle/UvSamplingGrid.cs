using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle
{
    /// <summary>
    /// Immutable snapshot of a UV sampling of a trimmed patch. The arrays are stored as given, not
    /// copied.
    /// </summary>
    public class UvSamplingGrid
    {
        /// <summary>
        /// The surface patch the grid is based on
        /// </summary>
        public SurfaceTrimmedPatch Patch { get; }
        public List<Point3DS> TrimCurvePoints { get; }
        public int NumSamplesU { get; }
        public int NumSamplesV { get; }

        /// <summary>
        /// UMin to UMax and VMin to VMax bound the sampled region, and DeltaU and DeltaV are the
        /// steps between samples.
        /// </summary>
        public double UMin { get; }
        public double UMax { get; }
        public double DeltaU { get; }
        public double VMin { get; }
        public double VMax { get; }
        public double DeltaV { get; }

        public double URange { get; }
        public double VRange { get; }

        /// <summary>
        /// True if a given UV sample point lies inside the trimming curve
        /// </summary>
        public bool[][] IsPointInside { get; }

        /// <summary>
        /// True if a given UV sample U value lies on a singular boundary of the untrimmed surface
        /// </summary>
        public bool[] IsDegenerateU { get; }

        /// <summary>
        /// True if a given UV sample V value lies on a singular boundary of the untrimmed surface
        /// </summary>
        public bool[] IsDegenerateV { get; }

        public UvSamplingGrid(SurfaceTrimmedPatch patch, List<Point3DS> trimCurvePoints, int numSamplesU, int numSamplesV, double uMin, double uMax, double deltaU, double vMin, double vMax, double deltaV, double uRange, double vRange, bool[][] isPointInside, bool[] isDegenerateU, bool[] isDegenerateV)
        {
            Patch = patch;
            TrimCurvePoints = trimCurvePoints;
            NumSamplesU = numSamplesU;
            NumSamplesV = numSamplesV;

            UMin = uMin;
            UMax = uMax;
            DeltaU = deltaU;
            VMin = vMin;
            VMax = vMax;
            DeltaV = deltaV;

            URange = uRange;
            VRange = vRange;

            IsPointInside = isPointInside;
            IsDegenerateU = isDegenerateU;
            IsDegenerateV = isDegenerateV;
        }
    }
}
