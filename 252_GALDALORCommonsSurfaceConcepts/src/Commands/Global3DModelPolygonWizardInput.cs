/*
 * Polygon surface input for the wizard. Free edges are allowed from construction. The owner
 * surface is built in Part from the point list under the untrimmed owner name, then wrapped as an
 * independent owner. The same list is the single script parameter.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public class Global3DModelPolygonWizardInput : Global3DModelSurfaceWizardInput
    {
        public Global3DModelPolygonWizardInput()
        {
            AllowFreeEdges = true;
        }

        /// <summary>
        /// List of points defining the polygon curve (may be closed or un-closed)
        /// </summary>
        public List<PointInput>? Points { get; set; }
        protected override string ScriptMethodName => "CreatePolygonSurface";

        private protected override Global3DModelOwnerSurface CreateUntrimmedOwnerGeometry()
        {
            // The count covers every list entry, so a closed list that repeats its first point
            // counts that point twice. A list of two points, or no list at all, throws before any
            // geometry exists.
            if (Points is null || Points.Count < 3)
            {
                throw new Exception("Error creating polygon surface: Less than 3 points defined.");
            }
            var polygon = CreatePolygonCommand.Create(Part!, GetUntrimmedOwnerName(), Points);
            return Global3DModelOwnerSurface.CreateIndependentOwner(polygon);
        }

        protected override List<object> GetGeometryScriptParameters() => new() { Points! };
    }
}
