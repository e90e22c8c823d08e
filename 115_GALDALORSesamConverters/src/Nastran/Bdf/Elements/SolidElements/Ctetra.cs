/*
 * Represents a four-sided solid element as an element id, a property id and up to ten grid ids
 * stored in the inherited Nodes array. Initialize copies grid ids from input index 2 on, and
 * GetFields writes both ids and then every node slot.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements
{
    public class Ctetra : ElementWithProperty, INastranCard
    {
        /// <summary>
        /// Keeps the caller's node array as passed; its length sets how many grids GetFields
        /// writes.
        /// </summary>
        public Ctetra(int eid, int pid, int[] nodes) : base(nodes)
        {
            Eid = eid;
            Pid = pid;
        }
        public Ctetra()
            : base(new int[10])
        {
        }

        #region INastranCard Members

        public string Name => "CTETRA";

        public string AdditionalName { get; set; }

        public string Description => "Four-Sided Solid Element Connection";

        public void Initialize(object[] data)
        {
            nodes = new int[10];
            Eid = (int)data[0];
            Pid = (int)data[1];
            // Four corner grids (six entries) fill slots 0 to 3 and leave 4 to 9 at 0, which
            // GetFields still emits.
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
