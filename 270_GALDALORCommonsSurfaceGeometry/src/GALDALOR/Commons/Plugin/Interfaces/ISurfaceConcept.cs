/*
 * Declares a surface concept that combines surface, relational, data-flow and graphics roles and
 * exposes its surface, split surfaces, change time and id. A separate limit concept exposes an id
 * and an error limit.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface ISurfaceConcept : ISurface, IRelationalObject, IDataFlowSource, IDataFlowObject, IGraphicModelProvider
    {
        Surface Surface { get; }
        List<Surface> SplitSurfaces { get; }
        DateTime LastModified { get; }
        IDataFlowSource GraphicsContainer { get; }
        bool IncludeInGraphics { get; }
        Guid Id { get; }
        /// <summary>
        /// Returns whether the surface is part of a combined surface and passes the other members
        /// out through the parameter.
        /// </summary>
        bool IsPartOfCombined(out IList<object> others);
    }

    public interface ISurfaceLimitConcept : ISurfaceLimitBase, IGraphicModelProvider
    {
        Guid Id { get;  }

        ISurfaceLimit GetErrorLimit();
    }
}
