using System.ComponentModel;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Boundary condition at stiffener ends.
    /// </summary>
    public enum StiffenerEndFixity
    {
        /// <summary>
        /// Both ends are fixed against rotation.
        /// </summary>
        [Description("Both ends fixed")]
        BothEndsFixed,

        /// <summary>
        /// Stiffener end is simply supported from axial forces and is fixed to rotation if at the scantling end
        /// </summary>
        [Description("One end simply supported")]
        OneEndSimplysupported,
        
        /// <summary>
        /// By setting both member ends to simply supported the combined effect of the bending moments and shear forces in stiffeners will be calculated.
        /// </summary>
        [Description("Simply supported ends")]
        NonContinousSimplySupportedEnds,

        /// <summary>
        /// Specify boundary conditions reflecting continuous stiffeners. The reduced reduced bending moment and reduced shear force in supports are calculated.
        /// </summary>
        [Description("Specify")]
        Specified = 5,
        // names the transverse bulkhead plugin (206) uses
        EndFixed,
        Free,
        // the end fixity choices of the scantlings stiffener page (189): a sniped end, and an end continuous over its support
        Sniped,
        Continuous,
    }
}
