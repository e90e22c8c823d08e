/*
 * Value type that holds a main node together with the node numbers set by the three-argument
 * constructor for its clockwise and counterclockwise neighbours.
 */
namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements
{
    public struct NodeMapElement
    {
        public NodeMapElement(int main, int first, int sec) : this()
        {
            MainNode = main;
            NodeInClockwiseDirection = first;
            NodeInCounterclowiseDirection = sec;
        }

        public int MainNode { get; set; }

        public int NodeInClockwiseDirection { get; set; }

        public int NodeInCounterclowiseDirection { get; set; }
    }
}
