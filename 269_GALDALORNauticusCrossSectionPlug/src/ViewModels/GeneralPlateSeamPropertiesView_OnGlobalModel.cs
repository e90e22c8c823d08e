/*
 * Shows read-only the scriptable name of the nearest ScantlingsObjectBase ancestor of the current
 * path, and accepts selections only on panels whose part is a global model.
 */
using System.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public sealed class GeneralPlateSeamPropertiesView_OnGlobalModel : GeneralPlateSeamPropertiesViewBase
    {
        [Category("General")]
        [ReadOnly(true)]
        [Description("Scriptable name")]
        [DisplayName("Scriptable name")]
        public override string Name
        {
            get
            {
                GeneralUVPath path = Path;
                if (path == null)
                {
                    return null;
                }
                return path.GetAncestor<ScantlingsObjectBase>(false)?.ScriptableName;
            }
            // Assignments are ignored, matching the ReadOnly attribute.
            set
            {
            }
        }

        protected override bool IsOk(bool isGlobalModel)
        {
            return isGlobalModel;
        }
    }
}
