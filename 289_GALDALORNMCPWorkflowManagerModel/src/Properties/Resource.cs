using System.IO;

namespace GALDALOR.NMCP.WorkflowManager.Models.Properties
{
    /// <summary>
    /// Resources embedded in this assembly.
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// The schema of the engine excitation XML file.
        /// </summary>
        internal static string ExcitationXsd
        {
            get
            {
                using (var stream = typeof(Resource).Assembly.GetManifestResourceStream("Excitation.xsd"))
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
