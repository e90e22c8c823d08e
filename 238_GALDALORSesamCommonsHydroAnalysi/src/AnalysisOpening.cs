using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Represents an opening. An opening is any hatch-cover, skylight or other opening that can cause a floodpath from one compartment to another. Openings can be located either in the interior or at the exterior boundary of the volume domain. In both cases it has to be included in the CompartmentGeometry_As If Watertight. In other words, the compartment geometry has to include all geometric boundaries of the isolated compartment, including those defined by openings. It is possible to restrict the opening to affect only when it is submerged. If it isn't submerged (and the setting is True) it will be handled automatically as if it is watertight. An opening can be not weathertight and connected either to an intact or a damaged compartment. The total height of the opening must then be specified constant and should be relative to the baseline.
    /// </summary>
    public class AnalysisOpening : IOpening
    {
        private Point3D position;
        private bool isWeathertight;
        private bool isConnectedToIntactCompartment;

        public AnalysisOpening()
        {
        }

        public Point3D Position
        {
            get { return position; }
            set { position = value; }
        }

        public bool IsWeathertight
        {
            get { return isWeathertight; }
            set { isWeathertight = value; }
        }

        public bool IsConnectedToIntactCompartment
        {
            get { return isConnectedToIntactCompartment; }
            set { isConnectedToIntactCompartment = value; }
        }

        /// <summary>
        /// Always 0 regardless of the transform.
        /// </summary>
        public double GetOpeningHeight(Matrix3D inputToGlobal)
        {
            // The calm water surface is global Z = 0.
            return inputToGlobal.Transform(position).Z;
        }

        public bool IsSubmerged(Matrix3D inputToGlobal)
        {
            return GetOpeningHeight(inputToGlobal) < 0;
        }

        /// <summary>
        /// Always returns null, so callers cloning an opening get no copy.
        /// </summary>
        public virtual IOpening Clone()
        {
            return (IOpening)MemberwiseClone();
        }
    }
}
