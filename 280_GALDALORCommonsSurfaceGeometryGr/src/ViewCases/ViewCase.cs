/*
 * Defines view cases: named entries with a value range, palette and color function, kept in a
 * collection the caller owns. GetViewCase searches that collection by name, and both
 * AddIfNotExisting overloads use it to return a matching case or append a new one indexed by its
 * insertion position.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public enum EnumViewCaseType
    { 
        Undefined = 0,
        MinMax = 1,
        Target = 2,
    }


    public class ViewCase : IViewCase
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Category { get; set; }
        public int Index { get; set; }
        public bool IsDefault { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }

        public ColorPalette Palette { get; set; }
        public IColorFunction ColorFunction { get; set; }

        public bool CategoryEquals(string category)
        {
            return ViewCaseHelper.CategoryEquals(this, category);
        }


        public static IViewCase GetViewCase(ICollection<IViewCase> viewCases, string name)
        {
            foreach (var viewCase in viewCases)
            {
                // Every element must be a ViewCase or this cast throws; string equality is ordinal
                // and case-sensitive, so the first exact match wins, and null comes back for an
                // empty collection or no match.
                if (name == ((ViewCase)viewCase).Name)
                {
                    return viewCase;
                }
            }
            return null;
        }

        public static IViewCase AddIfNotExisting(ICollection<IViewCase> viewCases, string viewCaseName)
        {
            var existingViewCase = GetViewCase(viewCases, viewCaseName);

            if (existingViewCase == null)
            {
                // Index is the count before the add, so a collection holding three cases gives the
                // new one index 3.
                var viewCase = new ViewCase() { Name = viewCaseName, Index = viewCases.Count };
                existingViewCase = viewCase;
                viewCases.Add(existingViewCase);
            }

            return existingViewCase;
        }

        /// <summary>
        /// The defaults apply only to a newly created case; an existing case is returned with its
        /// range unchanged.
        /// </summary>
        public static IViewCase AddIfNotExisting(ICollection<IViewCase> viewCases, string viewCaseName, double defaultMin, double defaultMax)
        {
            var existingViewCase = GetViewCase(viewCases, viewCaseName);

            if (existingViewCase == null)
            {
                var viewCase = new ViewCase() { Name = viewCaseName, Index = viewCases.Count, MinValue = defaultMin, MaxValue = defaultMax };
                existingViewCase = viewCase;
                viewCases.Add(existingViewCase);
            }

            return existingViewCase;
        }
    }
}
