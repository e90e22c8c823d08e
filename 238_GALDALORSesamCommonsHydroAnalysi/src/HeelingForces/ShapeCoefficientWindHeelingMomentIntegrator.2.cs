/*
 * Computes a wind heeling moment by voxelising the model. The base class's triangle shapes are
 * transformed into the heeled global frame and rotated so the wind runs along the Y axis, then
 * projected into a CalculationSpace grid of the given resolution. If the space reports that it is
 * under water, a zero result with undefined centers is returned. Otherwise wind cells are marked,
 * and each mass cell whose neighbour at y - 1 is a wind cell receives a force from the height- and
 * shape-coefficient formula. CalculateWindForceAndMoment sums these forces and their moments about
 * the underwater area center.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ElementModel;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    public class ShapeCoefficientWindHeelingMomentIntegrator : ShapeCoefficientWindHeelingMomentIntegratorBase
    {
        /// <summary>
        /// Passed unchanged to each CalculationSpace built in Integrate.
        /// </summary>
        protected readonly int Resolution;
        public ShapeCoefficientWindHeelingMomentIntegrator(SuperElementModel superElementModel, 
            Vector3D translation, 
            double windVelocity, 
            double airDensity, 
            int resolution, 
            IShapeCoefficientsProvider shapeCoefficientsProvider, 
            double defaultBeamShapeCoefficient, 
            double defaultPlateShapeCoefficient, 
            double defaultSolidShapeCoefficient, 
            Dictionary<string, double> setShapeCoefficients = null, 
            Dictionary<double, double> heightCoefficients = null) 
            : base(superElementModel, 
                translation, 
                windVelocity, 
                airDensity, 
                shapeCoefficientsProvider, 
                defaultBeamShapeCoefficient, 
                defaultPlateShapeCoefficient, 
                defaultSolidShapeCoefficient, 
                setShapeCoefficients, 
                heightCoefficients)
        {
            Resolution = resolution;
        }
        
        public override ShapeCoefficientWindHeelingMomentResult Integrate(Matrix3D inputToGlobalTransformation, double projectionAzimuth, double rotationalAngle)
        {
            var combinedMatrix = Matrix3D.Translation(Translation) * inputToGlobalTransformation;
            var triangles = GetTriangleShapes();

            foreach (var triangle in triangles)
            {
                // TransformTriangle overwrites the triangle corners in place, so from here on the
                // list is in the rotated global frame.
                TransformTriangle(combinedMatrix, projectionAzimuth, triangle);
            }

            var calculationSpace = new CalculationSpace(
                triangles,
                Resolution,
                ShapeCoefficientsProvider);
            // Check if the element is submerged
            if (calculationSpace.IsUnderWater())
            {

                // In the under-water case the moment and arm are zero and both centers are
                // Point3D.Undefined; the thruster sampler detects this and then falls back to its
                // area integrator.
                return new ShapeCoefficientWindHeelingMomentResult
                {
                    AngleOfRotation = rotationalAngle,
                    HeelingArm = 0, 
                    HeelingMoment = 0,
                    CenterOfLateralResistance = Point3D.Undefined, 
                    CenterOfLateralResistanceGlobal = Point3D.Undefined
                };
            }
            foreach (var triangle in triangles)
            {
                calculationSpace.Project(triangle);                
            }

            // Wind cells are marked only after every triangle has been projected; the force loop
            // below reads the cell types set here.
            calculationSpace.MarkWindCells();
            var underwaterAreaCenter = CalculateUnderwaterAreaCenter(combinedMatrix, projectionAzimuth);
            CalculateWindForceAndMoment(calculationSpace, underwaterAreaCenter.Z, out double windForce, out double windHeelingMoment);

            // The underwater area center is in global coordinates; the inverse of the
            // input-to-global transform brings it back to input coordinates for
            // CenterOfLateralResistance.
            var centerOfLateralResistance = inputToGlobalTransformation.Inverse().Transform(underwaterAreaCenter);
            
            return new ShapeCoefficientWindHeelingMomentResult
            {
                HeelingArm = windForce == 0 ? 0 : windHeelingMoment / windForce,
                HeelingMoment = windHeelingMoment,
                AngleOfRotation = rotationalAngle,
                CenterOfLateralResistance = centerOfLateralResistance,
                CenterOfLateralResistanceGlobal = underwaterAreaCenter,
                LeverToCenterOfLateralResistance = windHeelingMoment/windForce
            };
        }
        
        private static void TransformTriangle(Matrix3D inputToGlobal, double windDirection, TriangleShape triangle)
        {
            // Transform triangle
            var newP1 = inputToGlobal.Transform(triangle.P1);
            var newP2 = inputToGlobal.Transform(triangle.P2);
            var newP3 = inputToGlobal.Transform(triangle.P3);

            // Rotates X and Y by windDirection + 90 degrees about Z and keeps Z. Example:
            // windDirection 0 gives angle -pi/2, cos 0 and sin -1, so (x, y) becomes (-y, x).
            var angle = (windDirection + 90) * (-1) / 180 * Math.PI;
            var xSin = Math.Cos(angle);
            var ySin = Math.Sin(angle);
            
            triangle.P1 = new Point3D(xSin * newP1.X + ySin * newP1.Y, (-1) * ySin * newP1.X + xSin * newP1.Y, newP1.Z);
            triangle.P2 = new Point3D(xSin * newP2.X + ySin * newP2.Y, (-1) * ySin * newP2.X + xSin * newP2.Y, newP2.Z);
            triangle.P3 = new Point3D(xSin * newP3.X + ySin * newP3.Y, (-1) * ySin * newP3.X + xSin * newP3.Y, newP3.Z);
        }
     
        
        private double GetWindForce(double height, double area, ShapeType shapeType = ShapeType.LargeFlatSurface)
        {
            double hCoef;
            // A missing or empty HeightCoefficients table falls back to the provider's height
            // coefficient; otherwise the base class's table lookup is used.
            if (HeightCoefficients == null || HeightCoefficients.Count == 0)
            {
                hCoef = ShapeCoefficientsProvider.GetHeightCoefficient(height);
            }
            else
            {
                hCoef = GetHeightCoefficient(height);
            }
            
            var sCoef = ShapeCoefficientsProvider.GetShapeCoefficient(shapeType);
            // Dynamic pressure 0.5 * rho * V^2, scaled by the shape coefficient, the height
            // coefficient and the area. Example: rho 1.225, V 10, both coefficients 1 and area 1
            // give 61.25.
            return 0.5 * sCoef * hCoef * AirDensity * Math.Pow(WindVelocity, 2) * area;
        } 
        
        private void CalculateWindForceAndMoment(CalculationSpace calculationSpace, double underwaterAreaCenterZ, 
            out double windForce, out double windHeelingMoment)
        {
            // Layer z spans from zMin + z * cellSize to one cell higher; only the part above
            // global Z = 0 contributes.
            var zMin = calculationSpace.Bounds.Z;
            var cellSize = calculationSpace.CellSize;
            var areaOfCell = Math.Pow(cellSize, 2);
            var space = calculationSpace;
            windForce = 0;
            windHeelingMoment = 0;
            
            for (int z = 1; z < calculationSpace.CellNumberZ; z++)
            {
                var zMinCell = zMin + z * cellSize;
                var zMaxCell = zMinCell + cellSize;
                if (zMaxCell > 0)
                {
                    var zCenter = zMinCell + 0.5 * cellSize;
                    var area = areaOfCell;
                    // A cell that straddles Z = 0 keeps only its part above zero. Example:
                    // cellSize 2, zMinCell -0.5 and zMaxCell 1.5 give zCenter 0.75 and area 3
                    // instead of 4.
                    if (zMinCell < 0)
                    {
                        zCenter = zMaxCell / 2;
                        area = zMaxCell * cellSize;
                    }

                    // Vertical lever from the underwater area center to the height of the cell's
                    // center.
                    var moment = zCenter - underwaterAreaCenterZ;
                    // Computed once per layer with the default LargeFlatSurface shape, then scaled
                    // per cell by that cell's own shape coefficient.
                    var windForceAtHeight = GetWindForce(zCenter, area);
                    for (int x = 1; x < calculationSpace.CellNumberX; x++)
                    {
                        // y starts at 1 so that the neighbour at y - 1 exists. A cell counts only
                        // when it is mass and the cell directly before it along Y is wind, which
                        // makes it an exposed face; mass cells behind other mass add nothing.
                        for (int y = 1; y < calculationSpace.CellNumberY; y++)
                        {
                            if (space[x, y, z].CellType == SpaceCellType.Mass &&
                                space[x, y-1, z].CellType == SpaceCellType.Wind)
                            {
                                var currentWindForce = space[x, y, z].ShapeCoefficinet * windForceAtHeight;  
                                windForce += currentWindForce;           
                                windHeelingMoment += currentWindForce * moment;
                            }
                        }
                    }
                }
            }
        }        
    }
}
