/*
 * Workspace object for hatch covers, built either bare or under a parent concept with a given
 * name, both handed to the base.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    public class HatchCovers: WorkspaceObject
    {
        public HatchCovers()
            :base()
        {
        }

        public HatchCovers(CompositeConcept parent, string name)
            :base(parent, name)
        {
        }

        public void SetInput(HatchCovers lcs)
        {
        }
    }
}
