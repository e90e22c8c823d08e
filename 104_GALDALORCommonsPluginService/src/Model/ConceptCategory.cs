using System;
using System.IO;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using log4net;
using QuantityTypes;
using Length = QuantityTypes.Length;
using Mass = QuantityTypes.Mass;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// Check CanAdd for the child type before calling Add.
    /// </summary>
    public interface ICompositeConcept
    {
        bool CanAdd(Type childType, bool throwException = false);
        void Add(Concept concept);
    }

    /// <summary>
    /// Open reads from a stream the caller supplies, and Save writes to one. Both must use the same
    /// format so a saved category can be opened again.
    /// </summary>
    public interface IConceptCategory : IWorkspaceItem, IHasChanged
    {
        string Name { get; set; }

        string Category { get; }

        string FileName { get; set; }

        string RelativePath { get; }

        string ImageUri { get; set; }

        void GetBrowserView(IBrowserNode parentNode);

        void Open(Stream stream);

        void Save(Stream stream);
    }

    public interface IDynamicObject : GALDALOR.BRIX.Rules.Scripting.IDynamicObject, IRelationalContainer, IRelationalObject
    {
        /// <summary>
        /// Script-Expression to be used in the scripting-pase
        /// </summary>
        String DynamicName { get; set; }

        /// <summary>
        /// Value to be used in the scripting-phase or after eval took place.
        /// </summary>
        Object DynamicValue { get; set; }

        /// <summary>
        /// Flag indicatind if the DynamicValue is a simpleType (string, int, double) and can not hold a Relational Object. </summary>
        bool IsSimpleType { get; }

        /// <summary>
        /// Pair this with BeginSuspendValidation, called first, so validation resumes once the
        /// edits are done.
        /// </summary>
        void EndSuspendValidation();
        void BeginSuspendValidation();
    }

    public interface IGridLine
    {
        /// <summary>
        /// Gives the grid line's position as a Length at the given reference coordinate.
        /// GetScriptExpression gives the same line in script form.
        /// </summary>
        Length GetValue(double referenceCoordinate);
        string GetScriptExpression();
    }

    public interface IGridLineConcept : IModelParameter, IRelationalObject, IGridLine
    {
        string GetLabel();
    }

    public interface IImportDiagnosisCategory
    {
        string Category { get; }
    }

    public delegate void NotifyFunc();

    public interface IModelChangedImplementor
    {
        NotifyFunc NotifyStructurePropertiesChanged { get;  }

        NotifyFunc NotifyGeometryChanged { get; }
    }
}
