using System.Resources;

namespace GALDALOR.Commons.GenericDataControl.Properties
{
    /// <summary>The texts of the print-out, read from Resources.resx beside this file.</summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("GALDALOR.Commons.GenericDataControl.Properties.Resources", typeof(Resources).Assembly));
    }
}
