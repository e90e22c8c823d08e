/*
 * Makes a ConceptExtension available to the application through MEF, with the composition
 * container supplying the script builder and scripting service that the base class receives.
 */
using GALDALOR.Commons.ModelCore;
using System.ComponentModel.Composition;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [Export(typeof(GALDALOR.Sesam.Commons.ApplicationCore.IExtension))]
    public class ConceptCoreReportingExtension : ConceptExtension
    {
        [ImportingConstructor]
        public ConceptCoreReportingExtension(
            [Import]IScriptBuilder scriptBuilder, 
            [Import]IScriptingService scriptingService) :
            base(scriptingService, scriptBuilder)
        {
        }
    }
}
