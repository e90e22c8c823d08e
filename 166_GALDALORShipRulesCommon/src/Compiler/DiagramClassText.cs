/*
 * Emits its buffered lines into the main method, each complete line prefixed by Indent tab units;
 * a pending partial line follows without indent or line end.
 */
using System.Collections.Generic;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class DiagramClassText : DiagramClassSection
    {
        private TextLineBuffer _text = new TextLineBuffer();

        public TextLineBuffer Text
        {
            get => _text;
            set => _text = value;
        }

        public override void CreateMainMethod(DcStringBuilder classString, List<DiagramClassParameter> parameterList)
        {
            classString.Append(_text.ToString(this.Indent));
        }
    }
}
