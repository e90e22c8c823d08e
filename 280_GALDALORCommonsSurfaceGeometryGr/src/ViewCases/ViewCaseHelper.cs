/*
 * Finds view cases in a collection by name, or by category with a few cross-category aliases. It
 * creates palette, Ok/Not Ok and min/max view cases only when the name is not yet taken. It also
 * maps a view case to a panel mode and display name. Creation indexes each new case by the
 * collection's count before adding, and lookups return the first match in enumeration order.
 */
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public class ViewCaseHelper
    {
        /// <summary>
        /// An exact category match, or an alias: a Geometry view case matches CrossSections and
        /// Imports requests, and a Scantlings view case matches CrossSections and DrawingCheck. The
        /// relation is one-way: a CrossSections view case asked about Geometry returns false.
        /// </summary>
        public static bool CategoryEquals(IViewCase viewCase, string category)
        {
            if (viewCase.Category == category)
            {
                return true;
            }
            else if (viewCase.Category == ViewCaseCategoryEnum.Geometry.ToString() && category == ViewCaseCategoryEnum.CrossSections.ToString())
            {
                return true;
            }
            else if (viewCase.Category == ViewCaseCategoryEnum.Geometry.ToString() && category == ViewCaseCategoryEnum.Imports.ToString())
            {
                return true;
            }
            else if (viewCase.Category == ViewCaseCategoryEnum.Scantlings.ToString() && category == ViewCaseCategoryEnum.CrossSections.ToString())
            {
                return true;
            }
            else if (viewCase.Category == ViewCaseCategoryEnum.Scantlings.ToString() && category == ViewCaseCategoryEnum.DrawingCheck.ToString())
            {
                return true;
            }

            return false;
        }

        public static IViewCase GetViewCase(ICollection<IViewCase> viewCases, string name)
        {
            // Null when no case has this name; with duplicate names the first one enumerated wins.
            return viewCases.FirstOrDefault(viewCase => name == viewCase.Name);
        }

        public static IViewCase GetDefaultViewCase(ICollection<IViewCase> viewCases, string category)
        {
            // Goes through the view case's own CategoryEquals, so aliases apply. For example, a
            // default Geometry case is found for the Imports category.
            return viewCases.FirstOrDefault(viewCase => viewCase.CategoryEquals(category) && viewCase.IsDefault);
        }

        /// <summary>
        /// An existing case with this name is returned as it is, even if its type, category or
        /// default flag differ from the arguments.
        /// </summary>
        public static IViewCase AddIfNotExistingPalette(ICollection<IViewCase> viewCases, string viewCaseName, string displayName, string category, bool isDefault = false)
        {
            IViewCase viewCase = GetViewCase(viewCases, viewCaseName);

            if (viewCase == null)
            {
                viewCase = new ViewCasePalette
                {
                    Name = viewCaseName,
                    DisplayName = displayName,
                    Category = category,
                    Index = viewCases.Count,
                    IsDefault = isDefault
                };

                viewCases.Add(viewCase);
            }

            return viewCase;
        }

        public static IViewCase AddIfNotExistingOkNotOk(ICollection<IViewCase> viewCases, string viewCaseName, string displayName, string category, bool isDefault = false)
        {
            // Alpha shared by the three status colors.
            byte lightOpacity = 125;

            IViewCase viewCase = GetViewCase(viewCases, viewCaseName);

            if (viewCase == null)
            {
                ViewCasePalette viewCasePalette = new ViewCasePalette
                {
                    Name = viewCaseName,
                    DisplayName = displayName,
                    Category = category,
                    Index = viewCases.Count,
                    IsDefault = isDefault
                };

                // Three fixed entries in this order: undefined (yellowish), ok (green) and not ok
                // (red).
                viewCasePalette.AddToPalette("Undefined", "No updated results", new Color(lightOpacity, 255, 255, 55));
                viewCasePalette.AddToPalette("Ok", "Ok", new Color(lightOpacity, 55, 255, 55));
                viewCasePalette.AddToPalette("NotOk", "Not Ok", new Color(lightOpacity, 255, 55, 55));

                viewCases.Add(viewCasePalette);

                viewCase = viewCasePalette;
            }

            return viewCase;
        }

        public static IViewCase AddIfNotExistingMinMax(ICollection<IViewCase> viewCases, string viewCaseName, string displayName, string category, double defaultMin, double defaultMax, bool isDefault = false)
        {
            IViewCase viewCase = GetViewCase(viewCases, viewCaseName);

            if (viewCase == null)
            {
                // The defaults apply only on creation; an existing case keeps its own MinValue and
                // MaxValue.
                viewCase = new ViewCaseMinMax
                {
                    Name = viewCaseName,
                    DisplayName = displayName,
                    Category = category,
                    Index = viewCases.Count,
                    IsDefault = isDefault,
                    MinValue = defaultMin,
                    MaxValue = defaultMax
                };

                viewCases.Add(viewCase);
            }

            return viewCase;
        }

        #region Generated code for ColorCodingViewCaseFactory

        /// <summary>
        /// A null view case, or a category not listed here, gives Default. This uses exact Category
        /// comparison, not CategoryEquals, so aliases do not apply.
        /// </summary>
        public static PanelViewModeEnum GetPanelMode(IViewCase viewCase)
        {
            PanelViewModeEnum panelMode = PanelViewModeEnum.Default;
            if (viewCase?.Category == ViewCaseCategoryEnum.Geometry.ToString())
            {
                // Both the Compartments and CellTopology cases open the compartments panel; every
                // other Geometry-category case opens the geometry panel.
                if (viewCase.Name == ViewCaseNameEnum.Compartments.ToString() || viewCase.Name == ViewCaseNameEnum.CellTopology.ToString())
                {
                    panelMode = PanelViewModeEnum.Compartments;
                }
                else
                {
                    panelMode = PanelViewModeEnum.Geometry;
                }
            }
            else if (viewCase?.Category == ViewCaseCategoryEnum.Scantlings.ToString())
            {
                // Within Scantlings, only these two names get their own panel; any other name gets
                // the scantlings panel.
                if (viewCase.Name == ViewCaseNameEnum.AnalysisResults.ToString())
                {
                    panelMode = PanelViewModeEnum.Results;
                }
                else if (viewCase.Name == ViewCaseNameEnum.ImportDiagnostics.ToString())
                {
                    panelMode = PanelViewModeEnum.ImportDiagnostics;
                }
                else
                {
                    panelMode = PanelViewModeEnum.Scantlings;
                }
            }
            else if (viewCase?.Category == ViewCaseCategoryEnum.FiniteElements.ToString())
            {
                panelMode = PanelViewModeEnum.FiniteElementMesh;
            }

            return panelMode;
        }

        public static string GetViewCaseDisplayName(PanelViewModeEnum mode)
        {
            switch (mode)
            {
                case PanelViewModeEnum.Scantlings:
                    return "Scantlings";
                case PanelViewModeEnum.Compartments:
                    return "Compartments";
                case PanelViewModeEnum.Results:
                    return "Results";
                case PanelViewModeEnum.ImportDiagnostics:
                    return "Import Diagnostics";
                case PanelViewModeEnum.FiniteElementMesh:
                    return "Mesh";
                // Default and Geometry both display as "Geometry".
                default:
                    return "Geometry";
            }
        }

        #endregion Generated code for ColorCodingViewCaseFactory
    }
}
