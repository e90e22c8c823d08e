using System;
using System.Collections.Generic;
using System.Linq;
using SyteLio.GUI.Model.Materials;

namespace SyteLio.GUI.Model.Sections
{
    /// <summary>
    /// A named run of elements with one material. Coated sections carry a coating factor (a
    /// fraction, 0 to 1); fixed current anodes carry their current. The .elm file stores the one
    /// or the other in the same column.
    /// </summary>
    public class Section
    {
        private int materialID;

        public Section()
        {
        }

        public Section(int startElement, int endElement, int materialID, double coatingFactor, string name)
        {
            Elements.Add(new Tuple<int, int>(startElement, endElement));
            this.materialID = materialID;
            CoatingFactor = coatingFactor;
            Name = name;
        }

        public string Name { get; set; }

        public List<Tuple<int, int>> Elements { get; set; } = new List<Tuple<int, int>>();

        public Material Material { get; set; }

        public double CoatingFactor { get; set; }

        public double Current { get; set; }

        public bool IsIccpAnode
        {
            get { return Material != null && Material.IsIccpAnode(); }
        }

        /// <summary>
        /// A material, exactly one element range in ascending order, and a valid coating factor.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return Material != null && Elements.Count == 1 && Elements[0].Item1 <= Elements[0].Item2
                    && ValidCoatingFactor(CoatingFactor);
            }
        }

        public static bool ValidCoatingFactor(double coatingFactor)
        {
            return coatingFactor >= 0 && coatingFactor <= 1;
        }

        public static Section GetSectionContainingElement(List<Section> sections, int elementID)
        {
            return sections.FirstOrDefault(s => s.Elements.Any(r => r.Item1 <= elementID && elementID <= r.Item2));
        }

        public static int NumberOfElements(List<Section> sections)
        {
            return sections.Sum(s => s.Elements.Sum(r => r.Item2 - r.Item1 + 1));
        }

        /// <summary>
        /// Gives each section read from a file the material of its ID, or none when the ID is not
        /// defined. For an anode the file value is its current, not a coating factor.
        /// </summary>
        public static void SetSectionMaterials(List<Section> sections, SortedDictionary<int, Material> materials)
        {
            foreach (Section section in sections)
            {
                materials.TryGetValue(section.materialID, out Material material);
                section.Material = material;
                if (material != null && material.IsAnode())
                {
                    section.Current = section.CoatingFactor;
                    section.CoatingFactor = 0;
                }
            }
        }
    }
}
