/*
 * Builds one surface from several transformed source surfaces, copying each one with its own axis,
 * modification and vector before its geometry is merged into this surface.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using System;
    using System.Collections.Generic;
    using OBBEBEX.One.Geometry;

    [Serializable]
    public class SurfaceCombined : Surface
    {
        public SurfaceCombined()
        {
            
        }
        public SurfaceCombined(List<TransformedSurface> surfList)
        {
            foreach(var surf in surfList)
            {
                AddSurfaceToCombine(surf);
            }
        }
        public override void Prepare()
        {
            // Clearing first lets Prepare be called again without keeping geometry from an earlier
            // run.
            Vertices.Clear();
            Faces.Clear();
            Edges.Clear();

            foreach (var surfToCopy in SurfacesToCombine)
            {
                var newSurf = surfToCopy.Surface.CreateCopy(null, surfToCopy.Surface.Name, new TransformationInfo()
                {
                    Axis = surfToCopy.Axis,
                    Modification = surfToCopy.Modification,
                    TransformationVector = surfToCopy.TransformationVector,
                    TransformationValue = surfToCopy.GetValueFromAxisAndVector()
                });
                // FunctionType is set on the copy explicitly after CreateCopy, taking it from the
                // source surface.
                newSurf.FunctionType = surfToCopy.Surface.FunctionType;

                AddCurvesFacesAndEdgesToCombinedSurface(newSurf);
            }
        }
        
    }
}
