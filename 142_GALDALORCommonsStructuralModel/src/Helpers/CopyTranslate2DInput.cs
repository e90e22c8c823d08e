using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using System.Collections.Generic;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Result status of a copy/translate operation
    /// </summary>
    public enum CopyTranslateResultStatus
    {
        /// <summary>
        /// Completed is first, so default(CopyTranslateResultStatus) reads as success.
        /// </summary>
        Completed,
        OverlappingExisting,
        OutsidePanel
    }

    /// <summary>
    /// Defining how scantling objects should be copied/translated along
    /// </summary>
    public interface ICopyTranslate2DInput : ICopyTranslateInput
    {
        /// <summary>
        /// The vector which defines the distance to translate each section
        /// </summary>
        Vector2D TranslationVector { get; }

        /// <summary>
        /// Whether panel geometry is copied as well as the scantling objects;
        /// CreateCopySurfaceInput builds that geometry input.
        /// </summary>
        bool CopyGeometry { get; }

        /// <summary>
        /// Send in a catalog of all the 2d objects/sections (which can be copied) and sort based on position and possible panels selected
        /// </summary>
        /// <param name="scantlingsObjectsList"></param>
        /// <param name="panelsToCopy"></param>
        /// <returns></returns>
        List<CopyTranslatePositionWithPossiblePanels> GetPossiblePanelsByPosition(IReadOnlyList<IScantlingsObjectWithPathDefinition> scantlingsObjectsList,
                                                                                  IReadOnlyList<Panel> panelsToCopy);

        /// <summary>
        /// Builds one geometry copy input per panel request; the count of returned items is not
        /// tied to the number of panels by this contract.
        /// </summary>
        List<CopyTranslateGeometryInput> CreateCopySurfaceInput(IEnumerable<Panel> panels);

    }

    /// <summary>
    /// Defining how scantling objects should be copied/translated along
    /// </summary>
    public interface ICopyTranslate3DInput : ICopyTranslateInput
    {
        /// <summary>
        /// The vector which defines the distance to translate each section
        /// </summary>
        OBBEBEX.One.Geometry.Vector3D TranslationVector { get; }
    }

    /// <summary>
    /// Defining how scantling objects should be copied/translated along
    /// </summary>
    public interface ICopyTranslateInput
    {
        /// <summary>
        /// If the scantlings objects should be copy or only Translated
        /// </summary>
        bool Copy { get; }
        
        /// <summary>
        /// The number of copies and translate to created if copy is enabled
        /// </summary>
        int NumberOfCopies { get; } 

        /// <summary>
        /// Gets the copy and/or translate command to use i.e. will pop load cases etc if multiple copies and not copy
        /// </summary>
        /// <returns></returns>
        string GetCopyTranslateScriptCommand(IReadOnlyCollection<IScantlingsObjectWithPathDefinition> scantlingsObjects);
    }
}
