/*
 * GoPort with a settable name; ConsequentGraphNode names its ports "Left" and "Right".
 */
using Northwoods.Go;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    public class NamedPort : GoPort
    {
        private string portName;
        public string PortName
        {
            get { return portName; }
            set { portName = value; }
        }
    }
}
