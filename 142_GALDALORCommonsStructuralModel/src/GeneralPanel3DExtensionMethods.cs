using System;
using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;

using static GALDALOR.Commons.StructuralModel.Helpers.CreatePanelHelper;


namespace GALDALOR.Commons.StructuralModel
{
    public static class GeneralPanel3DExtensionMethods
    {
        public static Panel CreateScantlingsPanel(this GeneralPanel3DBase genPan3D, StructuralObject structure = null, bool useInitializationScope = true)
        {
            // When the scope is not wanted, using on null is allowed and disposes nothing.
            using (useInitializationScope ? new InitializationScope(false, false) : null)
            {
                StructuralPartModel spm = genPan3D.GetAncestor<StructuralPartModel>();
                if (spm == null)
                {
                    return null; //does not need to be an exception because this is a perfectly ok condition, not a error. 	
                }

                // A panel is bounded by the first and last general panel, so fewer than two means
                // there are no bounds.
                if (genPan3D.GeneralPanels.Count < 2)
                {
                    // You don't want to create a Panel with less than two defining Generalpanels, right?
                    return null;
                }

                if (structure == null)
                {
                    // Defaults to the last structural object. The xStart/xEnd overload below uses
                    // the first one instead.
                    structure = spm.StructuralObjects.Last();
                }

                // We need both the panels to fetch locationPlaneValue
                List<GeneralPanel> genPanels = genPan3D.GeneralPanelsSorted;

                // Checked again because the sorted list can hold fewer entries than GeneralPanels.
                if (genPanels.Count < 2)
                {
                    return null;  // Very specialized case.
                }

                // Cross-section parts take the literal plane expression, while other parts get a
                // script reference such as "Frame1.LocationPlaneValue" that follows later changes
                // of that panel.
                var expression1 = spm is ICrossSectionCalculationPart ? genPanels.First().LocationPlaneValue.Expression : genPanels.First().ScriptableName + ".LocationPlaneValue";
                var expression2 = spm is ICrossSectionCalculationPart ? genPanels.Last().LocationPlaneValue.Expression : genPanels.Last().ScriptableName + ".LocationPlaneValue";

                return CreatePanel(spm, structure, genPan3D, expression1, expression2, EnumStrakeDirection.Longitudinal);

            }
        }


        /// <summary>
        /// Transverse variant. It always uses script references and always opens an initialization
        /// scope.
        /// </summary>
        public static Panel CreateScantlingsPanelT(this GeneralPanel3DBase genPan3D, StructuralObject structure = null)
        {
            using (new InitializationScope(false, false))
            {
                StructuralPartModel spm = genPan3D.GetAncestor<StructuralPartModel>();
                if (spm == null)
                {
                    return null; //does not need to be an exception because this is a perfectly ok condition, not a error. 	
                }

                if (genPan3D.GeneralPanels.Count < 2)
                {
                    // You don't want to create a Panel with less than two defining Generalpanels, right?
                    return null;
                }

                if (structure == null)
                {
                    structure = spm.StructuralObjects.Last();
                }

                // We need both the panels to fetch locationPlaneValue
                List<GeneralPanel> genPanels = genPan3D.GeneralPanelsSorted;



                if (genPanels.Count < 2)
                {
                    return null;  // Very specialized case.
                }

                return CreatePanel(spm, structure, genPan3D, genPanels.First().ScriptableName + ".LocationPlaneValue", genPanels.Last().ScriptableName + ".LocationPlaneValue", EnumStrakeDirection.Transverse);
            }
        }

        /// <summary>
        /// No initialization scope is opened here. Positions, transform and ACIS choice are passed
        /// on unchanged.
        /// </summary>
        public static Panel CreateScantlingsPanel(this SurfaceConceptBase surface, StructuralObject structure = null,
            List<LengthParameter> positions = null, TransformFunctionUv3D transformStructuralObject = null,
            EnumStrakeDirection strakeDirection = EnumStrakeDirection.Longitudinal, bool useAcisIfPossible = false)
        {
            StructuralPartModel spm = surface.GetAncestor<StructuralPartModel>();
            if (spm == null)
                return null;

            if (structure == null)
            {
                structure = spm.StructuralObjects.Last();
            }

            return CreatePanel(spm, structure, surface, positions, strakeDirection, transformStructuralObject, useAcisIfPossible);
        }

        /// <summary>
        /// Throws if the model has no structural objects, because the default is
        /// StructuralObjects[0].
        /// </summary>
        public static Panel CreateScantlingsPanel(this SurfaceConceptBase surface, string xStart, string xEnd, StructuralObject structure = null)
        {
            StructuralPartModel spm = surface.GetAncestor<StructuralPartModel>();
            if (spm == null)
                return null;

            if (structure == null)
            {
                structure = spm.StructuralObjects[0];
            }

            return CreatePanel(spm, structure, surface, xStart, xEnd, EnumStrakeDirection.Longitudinal);
        }


        /// <summary>
        /// This extension method exists because we don't want to re-generate scantlings panel all over again when not needed.
        /// </summary>
        public static Panel GetScantlingsPanel(this SurfaceConceptBase surface)
        {
            if (surface.ScantlingsPanel != null)
                return surface.ScantlingsPanel as Panel;

            return surface.ParentPart is StructuralPartModel model ? model.GetScantlingsPanel(surface) : null;
        }
    }
}
