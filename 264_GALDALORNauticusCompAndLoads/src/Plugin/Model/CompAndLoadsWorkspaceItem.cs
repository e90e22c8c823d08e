/*
 * Declares an empty model type that has only a parameterless constructor and holds no state or
 * behaviour.
 */
using GALDALOR.Commons;

namespace GALDALOR.Nauticus.CompAndLoads.Plugin.Model
{
    public class CompAndLoadsWorkspaceItem
	{

		#region Constructors & destructors. =======================================

        public CompAndLoadsWorkspaceItem()
        {
        }

		#endregion //Constructors & destructors.
	}
}
