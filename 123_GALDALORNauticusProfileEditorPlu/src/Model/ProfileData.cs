/*
 * Holds one double property, H, backed by a private field and written through the base class's
 * SetValue under the name "H" with no flags.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.ProfileEditor.Plugin.Model
{
        public class ProfileData : PluginModelBase
        {
            private double height;
            public double H
            {
                get { return this.height; }
                set
                {
                    this.SetValue(ref this.height, value, "H", PropertyChangedFlags.None);
                }
            }
        }
}
