/*
 * Declares a panel combining the relational, Guid-referencable, scriptable, data-flow,
 * graphic-model-provider and sortable contracts. On top of these it answers geometry queries: the
 * normal at a point, the bounding-box centre, and the surfaces and concepts on it. It also gives
 * an external reference, settable bending and shear efficiencies and a plates-coverage check.
 * Reversal, relation updates and two split notifications, with and without a panel, complete it.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IPanel : IRelationalObject, IReferencable<Guid>, IScriptableObject, IDataFlowObject, IGraphicModelProvider, ISortableObject
    {
        string ScriptableName { get; }

        void UpdateRelations(bool deleteBadResults);

        void Reverse();

        Vector3D GetPanelNormal(Point3D point);

        Point3D GetBoundingBoxCentre();

        IExternalReference GetExternalReference();

        List<ISurface> GetSurfacesOnPanel();

        List<IScriptableObject> GetConceptsOnPanel();

        double BendingEfficiency { get; set; }
        double ShearEfficiency { get; set; }

        bool IsCoveredByPlates();

        void OnPanelSplit();

        void OnPanelSplit(IPanel panel);

        bool IsOuterShell { get; }
    }
}
