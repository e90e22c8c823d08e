/*
 * Workspace object for loading conditions, built either bare or under a parent concept with a
 * given name, both passed to the base.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    public class LoadingConditions : WorkspaceObject
    {
        public LoadingConditions()
            : base()
        {
        }

        public LoadingConditions(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        public void SetInput(LoadingConditions lcs)
        {
        }
    }
}
