using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.Solver
{
    /// <summary>
    /// Input of the whirling and axial vibration solver: the shaft line as point and beam
    /// elements in SI units, sorted by position, and the frequency step of the search.
    /// </summary>
    public class SolverContext
    {
        public List<ElementContext> Elements { get; set; } = new List<ElementContext>();

        public double FrequencyStep { get; set; }
    }

    /// <summary>
    /// One element of the vibration model. SortOrder orders elements at the same position:
    /// beams first, then masses, then bearings.
    /// </summary>
    public abstract class ElementContext
    {
        public double Position { get; set; }
        public double Length { get; set; }
        public double Mass { get; set; }
        public double Density { get; set; }
        public double ElasticModulus { get; set; }
        public double ShearModulus { get; set; }
        public virtual int SortOrder => 0;
    }

    public class ShaftContext : ElementContext
    {
        public double DiameterOuterAft { get; set; }
        public double DiameterOuterFwd { get; set; }
        public double DiameterInner { get; set; }
    }

    public class ConeShaftContext : ShaftContext
    {
    }

    public class FlangeContext : ShaftContext
    {
    }

    public class SpacerRingContext : ShaftContext
    {
    }

    public class ShrinkFitContext : ShaftContext
    {
        public double AftwardLength { get; set; }
        public double ForwardLength { get; set; }
    }

    public class JointContext : ShaftContext
    {
        public double BendingStiffness { get; set; }
        public double ShearingStiffness { get; set; }
        public double AxialStiffness { get; set; }
    }

    public class ExternalMassContext : ElementContext
    {
        public double MassAxial { get; set; }
        public double PolarMassMomentOfInertia { get; set; }
        public double DiameterMassMomentOfInertia { get; set; }
        public override int SortOrder => 1;
    }

    public class PropellerContext : ExternalMassContext
    {
    }

    public class BearingContext : ElementContext
    {
        public double LubricationOilFilmStiffness { get; set; }
        public double StructuralStiffness { get; set; }
        public double AxialStiffness { get; set; }
        public override int SortOrder => 2;
    }
}
