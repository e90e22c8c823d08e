/*
 * Describes a plane through three points for the surface wizard. CreateUntrimmedOwnerGeometry
 * needs all three points, builds the plane in Part under the untrimmed owner name, and wraps it as
 * an independent owner. The same three points, in order, become the script parameters.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public class Global3DModel3PointPlaneWizardInput : Global3DModelSurfaceWizardInput
    {
        public PointInput? Point1 { get; set; }
        public PointInput? Point2 { get; set; }
        public PointInput? Point3 { get; set; }      

        protected override string ScriptMethodName => "Create3PointPlane";

        private protected override Global3DModelOwnerSurface CreateUntrimmedOwnerGeometry()
        {
            // A missing point throws before anything is created in Part.
            if (Point1 == null || Point2 == null || Point3 == null)
            {
                throw new Exception("Error creating 3-point plane: Less than 3 points defined.");
            }
            var plane = CreatePlaneCommand.CreatePlane(Part!, GetUntrimmedOwnerName(), Point1, Point2, Point3);
            return Global3DModelOwnerSurface.CreateIndependentOwner(plane);
        }

        protected override List<object> GetGeometryScriptParameters() => new List<object> { Point1!, Point2!, Point3! };
    }
}
