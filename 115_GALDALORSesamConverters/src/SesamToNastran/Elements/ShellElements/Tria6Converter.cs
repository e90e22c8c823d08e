/*
 * Builds a Nastran CTRIA6 from six target grid ids that ShellElementConverter passes in. It
 * reorders them with OrderNodes according to the membrane flag, sets the shell property id and
 * adds the card to the CTRIA6 container.
 */
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.ShellElements
{
    public class Tria6Converter : ShellElementConverter
    {
        public Tria6Converter(IdMultiplexer<BoolIdCouple> idMultiplexer) : base(idMultiplexer)
        {
        }
        protected override void CreateNastranElement(int elementId, int[] grids, int shellPropertyId,
            bool isMembraneElement, ICardProvider nastran)
        {
            var ctria6 = new Ctria6
            {
                Eid = elementId,
            };
            OrderNodes(grids, ctria6, isMembraneElement);
            ctria6.Pid = shellPropertyId;
            nastran.GetContainer<Ctria6>().Add(ctria6);
        }

        /// <summary>
        /// A membrane lists three corners, then three midsides; otherwise corners and midsides
        /// alternate. Corners go to G1-G3 and midsides to G4-G6.
        /// </summary>
        private static void OrderNodes(int[] grids, Ctria6 element, bool isMembraneElement)
        {
            element.G1 = grids[0];
            // Example: for a non-membrane element, grids [c1, m1, c2, m2, c3, m3] give G1 = c1, G2
            // = c2, G3 = c3, G4 = m1, G5 = m2 and G6 = m3; in both layouts grids[0] and grids[5]
            // land in G1 and G6 unchanged.
            element.G2 = grids[isMembraneElement ? 1 : 2];
            element.G3 = grids[isMembraneElement ? 2 : 4];
            element.G4 = grids[isMembraneElement ? 3 : 1];
            element.G5 = grids[isMembraneElement ? 4 : 3];
            element.G6 = grids[5];
        }
    }
}
