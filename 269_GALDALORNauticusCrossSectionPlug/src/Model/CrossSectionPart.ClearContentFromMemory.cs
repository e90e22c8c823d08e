using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart
    {
        /// <summary>
        /// Nothing to set up: the part is its own model facade.
        /// </summary>
        void IWorkspaceItem.Initialize()
        {
        }

        /// <summary>
        /// Frees the structural content; OpenLocalCache loads it again.
        /// </summary>
        public void ClearContentFromMemory()
        {
            StructuralObjects.Clear();
            EnumCacheState = EnumCacheState.NotLoaded;
        }
    }
}
