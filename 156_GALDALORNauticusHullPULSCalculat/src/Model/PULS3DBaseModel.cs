/*
 * Overrides IsEnabled so that every instance of this model is enabled, whatever the shared debug
 * flag says.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public class PULS3DBaseModel : PULSBaseModel
    {

        public PULS3DBaseModel(PULSData PULSData)
            : base(PULSData)
        {
        }

        public PULS3DBaseModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// The base version returns DebugAllTreeEntriesOn; this override ignores that flag.
        /// </summary>
        public override bool IsEnabled()
        {
            return true;
        }
    }
}
