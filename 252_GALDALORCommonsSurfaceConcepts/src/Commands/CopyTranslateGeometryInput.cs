/*
 * Abstract base for copy or translate requests: each subclass supplies the script command for the
 * given surfaces and the matching transformation info, and Copy is a shared flag.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Commands;

public abstract class CopyTranslateGeometryInput
{
    public bool Copy { get; set; }

    public abstract string GetCopyTranslateScriptCommand(IReadOnlyCollection<SurfaceConceptBase> surfaces);

    public abstract TransformationInfo CreateTransformationInfo();
}
