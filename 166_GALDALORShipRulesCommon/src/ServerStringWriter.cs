/*
 * StringWriter whose two WriteLine overloads forward to an attached ClientTextBuffer and drop the
 * line when none is attached; Write calls are not overridden and still go to the writer's own
 * text.
 */
using System.IO;

namespace GALDALOR.ShipRules.Common
{
    public class ServerStringWriter : StringWriter
    {
        public ClientTextBuffer ClientBuffer { get; set; }

        public override void WriteLine()
        {
            if (ClientBuffer != null)
                ClientBuffer.WriteLine();
        }

        public override void WriteLine(string value)
        {
            if (ClientBuffer != null)
                ClientBuffer.WriteLine(value);
        }
    }
}
