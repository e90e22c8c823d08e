using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using IOpening = GALDALOR.Sesam.Commons.Hydro.Analysis.IOpening;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using System.Collections.Generic;
using System.Linq;


namespace GALDALOR.HydroD.Analysis.Stability
{
    /// <summary>
    /// Computes the still-water sectional loads of the load case at each vertical load cross section of its hydro model:
    /// the buoyancy and the weight of the part aft of the section, with their moments about the section's point.
    /// </summary>
    public class StrengthAnalysisTask : ExecutableTaskBase<StrengthAnalysisContext>
    {
        /// <summary>Strips the hull is cut into between its aft end and a section (the buoyancy aft of it).</summary>
        private const int Strips = 200;

        protected override void ExecuteTask(IScope scope, StrengthAnalysisContext context)
        {
            var results = new List<LoadCrossSectionResult>();
            results.AddRange(CalculateSectionalLoads(scope, context));
            CalculateDistribution(results, context);
            // Results are published only after every step above has succeeded.
            context.Results = new StrengthAnalysisResults() { LoadCrossSectionResults = results };
        }

        private void CalculateDistribution(List<LoadCrossSectionResult> results, StrengthAnalysisContext context)
        {
        }

        private IEnumerable<LoadCrossSectionResult> CalculateSectionalLoads(IScope scope, StrengthAnalysisContext context)
        {
            var loadCase = context.LoadCase;
            var hydroModel = context.LoadingCondition.GetHydroModel();
            var panelModel = hydroModel.GetPanelModel();
            var g = loadCase.Gravity.ConvertTo(Acceleration.MetrePerSecondSquared);
            var rhoG = loadCase.WaterDensity.ConvertTo(Density.KilogramPerCubicMetre) * g;
            if (loadCase.AnalysisLoadCase == null)
                loadCase.Initialize();
            var analysis = loadCase.AnalysisLoadCase;
            var unit = loadCase.LengthUnit.ConvertTo(Length.Metre);
            // The floating position: balanced by the compartments where they hold fluid, else the hull's free equilibrium.
            if (!new CompartmentBalanceSolver().Balance(analysis, new int[0]))
                new DynamicHydrostaticSolver().FindEquilibrium(analysis, false);
            // The fluid of the intact compartments where the balance leaves it: below its free surface (level in global
            // coordinates; a full one to its top), in kilograms per model unit of volume with its permeability.
            var kilograms = loadCase.MassUnit.ConvertTo(Mass.Kilogram);
            var compartments = analysis.Evaluate().Compartments;
            var tanks = compartments.Where(c => !c.Compartment.IsDamaged && c.FluidVolume > 0).Select(c => (Mesh: ((CompartmentBase)c.Compartment).GetGeometry(),
                Density: c.Compartment.FluidDensity * c.Compartment.IntactPermeability * kilograms, Full: c.Compartment.FillingFraction >= 1, Level: c.FreeSurfaceZ)).ToList();
            // The damage case's flooded compartments: lost buoyancy in each section (in the model's units).
            var flooded = compartments.Where(c => c.Compartment.IsDamaged)
                .Select(c => (Mesh: ((CompartmentBase)c.Compartment).GetGeometry(), Permeability: c.Compartment.IntactPermeability)).ToList();
            // The height (metres) at x, along the centre plane of the hull where it floats, of the waterline (or of the level h
            // in global coordinates, in model units).
            var toInput = analysis.InputToGlobalTransform.Inverse();
            var normal = toInput.Transform(Vector3D.UnitZ);
            double Zw(double x, double h = 0)
            {
                var origin = toInput.Transform(new Point3D(0, 0, h));
                return unit * (origin.z - (normal.x * (x / unit - origin.x) - normal.y * origin.y) / normal.z);
            }
            // The hull: the panels of the panel model where the load case's hull is (moved by its translation), upright.
            var hull = SuperElementModelUtilities.GetPanelMesh(panelModel.GetModel(),
                new SuperElementModelUtilities.ModelOptions { LoadCase = 1, SymmetryXZ = panelModel.SymmetryXZ, SymmetryYZ = panelModel.SymmetryYZ });
            var translation = panelModel.Translation.ToTranslationMatrix3D(Length.Metre);
            hull = new GALDALOR.Sesam.Commons.Geometry.Evaluation.TriangularMesh3D(hull.Positions.Select(p => translation.Transform(p)), hull.TriangleIndices);
            var aftEnd = hull.Positions.Min(p => p.x);
            foreach (var section in hydroModel.CrossSectionPlanes.Where(s => s.PlaneType == SectionPlaneType.YZ).OrderBy(s => s.Position3D.X.ConvertTo(Length.Metre)))
            {
                var point = section.Position3D.ToPoint3D(Length.Metre);
                // Buoyancy aft of the section: the Bon-Jean areas integrated strip by strip (midpoints).
                double fb = 0, mb = 0, fw = 0, mw = 0;
                var dx = (point.x - aftEnd) / Strips;
                for (int i = 0; i < Strips && dx > 0; i++)
                {
                    var x = aftEnd + (i + 0.5) * dx;
                    var f = rhoG * dx * (Helpers.SectionAreaIntegrator.GetAreaBelowWaterline(hull, new Point3D(x, point.y, point.z), Vector3D.UnitX, Zw(x))
                        - flooded.Sum(c => c.Permeability * unit * unit * Helpers.SectionAreaIntegrator.GetAreaBelowWaterline(c.Mesh, new Point3D(x / unit, point.y / unit, point.z / unit), Vector3D.UnitX, Zw(x) / unit)));
                    fb += f;
                    mb += (point.x - x) * f;
                    var w = g * dx * tanks.Sum(t => t.Density / unit * Helpers.SectionAreaIntegrator.GetAreaBelowWaterline(t.Mesh,
                        new Point3D(x / unit, point.y / unit, point.z / unit), Vector3D.UnitX, t.Full ? double.PositiveInfinity : Zw(x, t.Level) / unit));
                    fw += w;
                    mw += (point.x - x) * w;
                }
                // Weight aft of the section: the hull's and the loading condition's mass models on the plane's negative side.
                var plane = new Plane(point, Vector3D.UnitX);
                var mass = hydroModel.GetDryMassMatrixIncludingMooringForce(loadCase.Gravity, plane);
                foreach (var massModel in context.LoadingCondition.GetDescendants<MassModel>())
                {
                    var own = massModel.GetMassMatrix(plane);
                    if (own != null)
                        mass.Add(own);
                }
                var fm = -mass.Mass * g - fw;
                var mm = (mass.Mass == 0 ? 0 : (point.x - mass.Center.x) * -mass.Mass * g) - mw;
                yield return new LoadCrossSectionResult
                {
                    SectionName = section.SectionName ?? section.CrossSectionName,
                    Name = section.CrossSectionName,
                    Position = section.PositionLength,
                    PositionX = section.Position3D.X,
                    PositionY = section.Position3D.Y,
                    PositionZ = section.Position3D.Z,
                    PlaneType = section.PlaneType,
                    Side = section.IntegrationSide,
                    BuoyancyForceZ = fb * Force.Newton,
                    BuoyancyMomentY = mb * Torque.NewtonMetre,
                    MassForceZ = fm * Force.Newton,
                    MassMomentY = mm * Torque.NewtonMetre,
                    TotalForceZ = (fb + fm) * Force.Newton,
                    TotalMomentY = (mb + mm) * Torque.NewtonMetre,
                };
            }
        }
    }
}
