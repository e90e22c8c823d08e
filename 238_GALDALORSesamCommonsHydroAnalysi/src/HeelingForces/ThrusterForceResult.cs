/*
 * A heeling-force result that adds one value, ThrusterForce, to the inherited moment, arm and
 * rotation angle. It has no logic, and the value stays 0 until a producer sets it.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    public class ThrusterForceResult : HeelingForceResult
    {
        #region ctor(s)

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ThrusterForceResult()
        {
        }

        #endregion ctor(s)

        private double thrusterForce;

        public double ThrusterForce
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.thrusterForce;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.thrusterForce = value;
        }
    }
}
