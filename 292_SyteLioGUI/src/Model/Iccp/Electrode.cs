namespace SyteLio.GUI.Model.Iccp
{
    /// <summary>
    /// A reference electrode placed at one node of an element (node numbers start at 1).
    /// </summary>
    public class Electrode
    {
        public Electrode()
        {
        }

        public Electrode(int elementID, int elementNode)
        {
            ElementID = elementID;
            ElementNode = elementNode;
        }

        public int ElementID { get; set; }

        public int ElementNode { get; set; }
    }
}
