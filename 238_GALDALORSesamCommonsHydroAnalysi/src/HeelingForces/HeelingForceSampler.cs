namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    using System;

    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Base for samplers; TOut lets subclasses report richer results, such as thruster or
    /// projected-area results, through the same callback.
    /// </summary>
    public abstract class HeelingForceSampler<TOut>
        where TOut : HeelingForceResult
    {
        /// <summary>
        /// Readonly, so the callback supplied at construction is the only receiver of samples.
        /// </summary>
        private readonly Action<TOut> callback;
        private bool parallelize;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected HeelingForceSampler(Action<TOut> callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Gets or sets a value indicating whether computations should be parallelized.
        /// </summary>
        /// <remarks>
        /// you want to turn off parallel computation when running the samplers in many threads and/or machines (i.e when
        /// calibrating the surrogates, or generation training data).
        /// </remarks>
        public bool Parallelize
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.parallelize;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.parallelize = value;
        }

        /// <summary>
        /// Wind azimuth angle is measured from the x-axis, whereas Bladed measures it from the axis that is coaxial with the rotor.
        /// </summary>
        /// <param name="rotationAxisAzimuthAngle"><see cref="HeelingForceResult.AngleOfRotation"/>.</param>
        /// <returns>Wind azimuth angle, where 0 corresponds to a right angle from the rotation axis.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetWindAzimuthAngle(double rotationAxisAzimuthAngle)
        {
            // The wind blows square to the rotation axis, to the side that heels the body to positive angles
            // (degrees): about the x axis (azimuth 0) it blows towards -y.
            return rotationAxisAzimuthAngle - 90;
        }

        /// <summary>
        /// Subclasses pass each finished sample here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void OnSampled(TOut sample)
        {
            callback?.Invoke(sample);
        }
    }
}
