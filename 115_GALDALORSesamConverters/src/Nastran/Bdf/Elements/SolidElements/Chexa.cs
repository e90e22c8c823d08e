/*
 * Represents a six-sided solid element as an element id, a property id and up to twenty grid ids
 * stored in the inherited Nodes array. Initialize copies the grid ids from position 2 of the input
 * onward, and GetFields writes the ids followed by every node slot.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements
{
    public class Chexa : ElementWithProperty, INastranCard
    {
        /// <summary>
        /// Uses the supplied node array as given, with no size check against twenty.
        /// </summary>
        public Chexa(int eid, int pid, int[] nodes) : base(nodes)
        {
            Eid = eid;
            Pid = pid;
        }

        public Chexa()
            : base(new int[20])
        {
        }

        #region INastranCard Members

        public string Name => "CHEXA";

        public string AdditionalName { get; set; }

        public string Description => "Six-Sided Solid Element Connection";

        public void Initialize(object[] data)
        {
            nodes = new int[20];
            Eid = (int)data[0];
            Pid = (int)data[1];
            // Grids fill slots from 0; with eight corner grids (ten entries) slots 8 to 19 stay 0,
            // and GetFields still writes all twenty.
            for (int i = 0; i < data.Length - 2; i++)
            {
                Nodes[i] = (int)data[i + 2];
            }
        }

        public IList<ICardField> GetFields()
        {
            var fields = new List<ICardField>() {
                new IntField(Eid),
                new IntField(Pid)};
            fields.AddRange(Nodes.Select(node => new IntField(node)));
            return fields;
        }

        #endregion
    }
}
