/*
 * Base class that gives surface models a Name set through SetValue, and uses that Name as their
 * scripting variable name. The journal, script builder and scripting service are resolved from
 * ServiceContainer.Current on each request, so the container must be set up before any of them is
 * needed.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class SurfaceModelBase : ScriptableObject
    {
        #region Members
        private string name;
        public string Name { get { return name; } set { SetValue(ref name, value, () => Name); } }
        #endregion

        #region IDynamicStringProperty implementation

        protected override IJournalService GetJournalService()
        {
            return ServiceContainer.Current.Resolve<IJournalService>();
        }

        protected override IScriptBuilder GetScriptBuilder()
        {
            return ServiceContainer.Current.Resolve<IScriptBuilder>();
        }

        protected override IScriptingService GetScriptingService()
        {
            return ServiceContainer.Current.Resolve<IScriptingService>();
        }

        protected override string GetVariableName()
        {
            // Returns Name as is, so an unnamed model gives a null variable name.
            return Name;
        }

        #endregion
    }

}
