using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win.Controller.UndoRedo
{
    class NewFlangeAction : SaBaseUndoRedoAction
    {
        private string _script = string.Empty;

        internal NewFlangeAction(DataModel dataModel, Shaft shaft,double position)
        {
            // The declaration must come before the AddShaft line, which refers to the variable by
            // ScriptableName. Numbers go through string.Format, so they use the current culture's
            // decimal separator.
            _script += string.Format("var {0} = new Flange() {{ Length={1}; DiameterOuterAft={2}; DiameterOuterFwd={3}; DiameterInner={4} }};\r\n",  shaft.ScriptableName, shaft.Length, shaft.DiameterOuterAft, shaft.DiameterOuterFwd, shaft.DiameterInner);
            // No trailing line break is added, so the caller decides how lines of separate actions
            // are joined.
            _script += string.Format("{0}.AddShaft({1}, {2});", dataModel.ScriptableName, shaft.ScriptableName, position) ;
        }

        public override string Script()
        {
            return _script;
        }
    }
}
