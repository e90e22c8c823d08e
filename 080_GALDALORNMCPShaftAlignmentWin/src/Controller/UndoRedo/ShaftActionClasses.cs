/*
 * Produces the script text recorded for adding and splitting shafts. Each action formats its text
 * once in the constructor and returns it unchanged from Script().
 */
using System.Globalization;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win.Controller.UndoRedo
{
    class NewShaftAction : SaBaseUndoRedoAction
    {
        private readonly string _script = string.Empty;

        internal NewShaftAction(DataModel dataModel, Shaft shaft, double position)
        {
            // Doubled braces emit literal braces, and values are formatted with invariant culture.
            // This line declares the new shaft under its script name with its four dimensions.
            _script += string.Format(CultureInfo.InvariantCulture, "var {0} = new Shaft() {{ Length={1}; DiameterOuterAft={2}; DiameterOuterFwd={3}; DiameterInner={4} }};\r\n", shaft.ScriptableName, shaft.Length, shaft.DiameterOuterAft, shaft.DiameterOuterFwd, shaft.DiameterInner);
            // position is the end of the element the shaft was added after, as passed in by
            // SaController.AddShaft.
            _script += string.Format(CultureInfo.InvariantCulture, "{0}.AddShaft({1}, {2});", dataModel.ScriptableName, shaft.ScriptableName, position);
        }

        public override string Script()
        {
            return _script;
        }
    }

    class SplitShaftAction : SaBaseUndoRedoAction
    {
        private readonly string _script = string.Empty;

        internal SplitShaftAction(DataModel dataModel, Shaft shaft)
        {
            _script += string.Format("{0}.SplitShaft({1});", dataModel.ScriptableName, shaft.ScriptableName);
        }

        public override string Script()
        {
            return _script;
        }
    }
}
