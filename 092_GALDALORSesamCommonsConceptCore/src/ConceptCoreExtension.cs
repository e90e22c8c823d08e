/*
 * Registers WorkspaceHistoryItem with the injected script builder when the extension is composed,
 * creating each instance through a parameterless factory.
 */
using System.ComponentModel.Composition;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [Export(typeof (IExtension))]
    public class ConceptCoreExtension : ConceptExtension
    {
        /// <summary>
        /// Static, so the registration runs once per process however many instances are
        /// constructed.
        /// </summary>
        private static bool isInitialized;

        [ImportingConstructor]
        public ConceptCoreExtension([Import] IScriptBuilder scriptBuilder)
        {
            if (isInitialized)
            {
                return;
            }

            isInitialized = true;
            var builder = scriptBuilder;

            RegisterType<WorkspaceHistoryItem>(builder, x => new WorkspaceHistoryItem());
        }
    }
}
