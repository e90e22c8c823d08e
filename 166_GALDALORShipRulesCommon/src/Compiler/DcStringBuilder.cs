/*
 * Collects generated source text; every line ending written here is TextLineBuffer.NewLine, a
 * static setting, so output line ends follow that one value rather than the platform default.
 */
using System;
using System.Text;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class DcStringBuilder
    {
        private readonly StringBuilder _builder = new StringBuilder();

        public void AppendLine(string line)
        {
            _builder.Append(line);
            _builder.Append(TextLineBuffer.NewLine);
        }

        public void AppendLine()
        {
            _builder.Append(TextLineBuffer.NewLine);
        }

        public void Append(string line)
        {
            _builder.Append(line);
        }

        public override String ToString()
        {
            return _builder.ToString();
        }
    }
}
