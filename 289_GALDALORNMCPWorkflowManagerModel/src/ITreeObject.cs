using System;
using System.Collections.Generic;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// Base contract for tree nodes, which hold attachments, calculations, drawings, functions and
    /// child components.
    /// </summary>
    public interface ITreeObject
    {
        #region Pros
        Guid OID { get; }
        IList<IAttachment> Attachments { get; }
        IList<ICalculation> Calculations { get; }
        IList<IDrawing> Drawings { get; }
        IList<IMachineryFunction> Functions { get; }
        IList<ILightCalculation> LightCalculations { get; }
        bool IsFreehandFunction { get; }
        bool IsTemplateFunction { get; }
        bool IsComponent { get; }
        #endregion

        //TreeObject type functions
        IMachineryFunction DuplicateFunction(IMachineryFunction functions);
        /// <summary>
        /// Calculations and attachments can be added from a name or file path, or from an existing
        /// object.
        /// </summary>
        ICalculation AddCalculation(string calculation);
        ICalculation AddCalculation(ICalculation calculation);
        IAttachment AddAttachment(IAttachment attachment);
        IAttachment AddAttachment(string file);
        void DeleteDrawing(IDrawing drawing);
        void AddComponent(ITreeObject obj);
        /// <summary>
        /// RemoveComponent and DeleteComponent are separate members, both keyed by OID.
        /// </summary>
        void RemoveComponent(Guid oid);
        void DeleteComponent(Guid oid);
        IDrawing AddDrawing(string name);
        IMachineryFunction AddFunction(string longname, string shortname, string iconkey);
        /// <summary>
        /// IsParent tests this node against the given OID.
        /// </summary>
        bool IsParent(Guid oid);
        /// <summary>
        /// Moves the calculation with the given OID from this node to the target; false when it is not here, is already
        /// in the target, or the target is of another store.
        /// </summary>
        bool MoveCalculationTo(Guid calculationOid, ITreeObject targetTreeObject);
    }
}
