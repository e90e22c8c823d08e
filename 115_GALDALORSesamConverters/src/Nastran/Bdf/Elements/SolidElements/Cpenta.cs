/*
 * Represents a five-sided solid element as an element id, a property id and up to fifteen grid ids
 * held in the inherited Nodes array. Initialize copies grid ids starting at input index 2, and
 * GetFields emits both ids followed by every node slot.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements
{
    public class Cpenta : ElementWithProperty, INastranCard
    {
        public Cpenta(int eid, int pid, int[] nodes) : base(nodes)
        {
            Eid = eid;
            Pid = pid;
        }


        /// <summary>
        /// The default form reserves fifteen slots, which Initialize replaces with a fresh array of
        /// the same size.
        /// </summary>
        public Cpenta()
            : base(new int[15])
        {
        }

        #region INastranCard Members

        public string Name => "CPENTA";

        public string AdditionalName { get; set; }

        public string Description => "Five-Sided Solid Element Connection";

        public void Initialize(object[] data)
        {
            nodes = new int[15];
            Eid = (int)data[0];
            Pid = (int)data[1];
            // With six corner grids (eight entries), slots 0 to 5 are filled and 6 to 14 remain 0;
            // all fifteen are still written by GetFields.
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
