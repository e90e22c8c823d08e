using System.Globalization;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win.Controller.UndoRedo
{
    class NewFlangeAction : SaBaseUndoRedoAction
    {
        private string _script = string.Empty;

        internal NewFlangeAction(DataModel dataModel, Shaft shaft,double position)
        {
            // The declaration must come before the AddShaft line, which refers to the variable by
            // ScriptableName. Numbers go through string.Format with the invariant culture, so they
            // always use a period as decimal separator.
            _script += string.Format(CultureInfo.InvariantCulture, "var {0} = new Flange() {{ Length={1}; DiameterOuterAft={2}; DiameterOuterFwd={3}; DiameterInner={4} }};\r\n",  shaft.ScriptableName, shaft.Length, shaft.DiameterOuterAft, shaft.DiameterOuterFwd, shaft.DiameterInner);
            // No trailing line break is added, so the caller decides how lines of separate actions
            // are joined.
            _script += string.Format(CultureInfo.InvariantCulture, "{0}.AddShaft({1}, {2});", dataModel.ScriptableName, shaft.ScriptableName, position) ;
        }

        public override string Script()
        {
            return _script;
        }
    }
}
