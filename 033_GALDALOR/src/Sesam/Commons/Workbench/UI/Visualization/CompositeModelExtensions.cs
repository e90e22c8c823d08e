/*
 * Flattens a composite model tree into a single list by depth-first recursion.
 */
using System.Collections.Generic;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization
{
    public static class CompositeModelExtensions
    {
        public static List<Model> GetAllModels(this CompositeModel compositeModel)
        {
            // The composite goes in before its children, so a root holding composite C with leaf L
            // gives [root, C, L].
            var result = new List<Model> { compositeModel };
            foreach (var child in compositeModel.Children)
            {
                if (child is CompositeModel subModel)
                {
                    result.AddRange(subModel.GetAllModels());
                }
                else
                {
                    result.Add(child);
                }
            }
            return result;
        }
    }
}
