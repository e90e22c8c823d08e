using System.Linq;
using SyteLio.GUI.DataAccess;
using SyteLio.GUI.Logging;

namespace SyteLio.GUI.DataTypes.Mesh
{
    /// <summary>
    /// Checks the mesh of the data store before it is run: at least one element, every element
    /// valid with one flux per node, every element node defined, and every section valid.
    /// </summary>
    public static class MeshValidation
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(MeshValidation));

        public static bool IsMeshValid()
        {
            var mesh = DataStore.Instance.MeshData;
            if (mesh.Elements.Count == 0)
            {
                logger.Warning("The mesh has no elements.");
                return false;
            }
            var nodeIDs = new System.Collections.Generic.HashSet<int>(mesh.Nodes.Select(n => n.ID));
            bool valid = true;
            foreach (var element in mesh.Elements.Values)
            {
                if (!element.IsValid || element.BoundaryFluxes.Count != element.NumberOfNodes)
                {
                    logger.Warning("Element {0} is invalid.", element.ID);
                    valid = false;
                }
                else if (!element.NodeIDs.All(nodeIDs.Contains))
                {
                    logger.Warning("Element {0} uses undefined nodes.", element.ID);
                    valid = false;
                }
            }
            foreach (var section in DataStore.Instance.Sections.Where(s => !s.IsValid))
            {
                logger.Warning("Section \"{0}\" is invalid.", section.Name);
                valid = false;
            }
            return valid;
        }
    }
}
