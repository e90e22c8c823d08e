/*
 * Holds beam meshing settings and the abstract base for beam cross sections. Each concrete section
 * supplies its own type name, its geometry built from the given mesh options, its scaling and its
 * outline area.
 */
namespace GALDALOR.Sesam.Commons.ElementModel
{
    public class BeamMeshOptions
    {
        public BeamMeshOptions()
        {
            // The defaults are twenty divisions, pipes not triangulated and optimization for
            // calculations on. Callers can change them through the setters before passing the
            // options to GetGeometry.
            this.NumberOfDivisions = 20;
            this.TriangulatePipes = false;
            this.OptimizeForCalculations = true;
        }

        public int NumberOfDivisions
        {
            get;
            set;
        }

        public bool OptimizeForCalculations
        {
            get;
            set;
        }

        public bool TriangulatePipes
        {
            get;
            set;
        }
    }

    public abstract partial class BeamSection
    {
        public abstract string TypeName { get; }

        public int GeometryNumber { get; set; }
        public string Name { get; set; }

        public double ShearFactorY { get; set; }
        public double ShearFactorZ { get; set; }

        protected BeamSection()
        {
        }

        public abstract BeamSectionGeometry GetGeometry(BeamMeshOptions options);

        public abstract void Scale(double lengthScaleFactor, double densityScaleFactor);

        public abstract double GetOutlineArea();
    }


}
