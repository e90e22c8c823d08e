/*
 * Builds a Nastran CQUAD8 from the eight target grid ids that ShellElementConverter passes in. The
 * membrane flag picks which Sesam node layout is assumed. In both layouts the corners go to G1 to
 * G4 and the midside nodes to G5 to G8, and the card is then added to the CQUAD8 container.
 */
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.ShellElements
{
    public class Quad8Converter : ShellElementConverter
    {
        public Quad8Converter(IdMultiplexer<BoolIdCouple> idMultiplexer) : base(idMultiplexer)
        {
        }

        protected override void CreateNastranElement(int elementId, int[] grids,
            int shellPropertyId, bool isMembraneElement, ICardProvider nastran)
        {
            var cquad8 = new Cquad8
            {
                Eid = elementId,
                Pid = shellPropertyId
            };

            if (isMembraneElement)
            {
                ConvertAsMembrane(grids, cquad8);
            }
            else
            {
                ConvertNormal(grids, cquad8);
            }

            nastran.GetContainer<Cquad8>().Add(cquad8);
        }

        /// <summary>
        /// In the membrane layout grids lists four corners and then four midsides, so grids[0..3]
        /// go to G1 to G4 and grids[4..7] go to G5 to G8.
        /// </summary>
        private void ConvertAsMembrane(int[] grids, Cquad8 element)
        {
            element.G1 = grids[0];
            element.G5 = grids[4];
            element.G2 = grids[1];
            element.G6 = grids[5];
            element.G3 = grids[2];
            element.G7 = grids[6];
            element.G4 = grids[3];
            element.G8 = grids[7];
        }

        /// <summary>
        /// Here corners and midsides alternate around the element; for example grids [c1, m1, c2,
        /// m2, c3, m3, c4, m4] give G1 = c1, G5 = m1, G2 = c2, G6 = m2 and so on.
        /// </summary>
        private static void ConvertNormal(int[] grids, Cquad8 element)
        {
            element.G1 = grids[0];
            element.G5 = grids[1];
            element.G2 = grids[2];
            element.G6 = grids[3];
            element.G3 = grids[4];
            element.G7 = grids[5];
            element.G4 = grids[6];
            element.G8 = grids[7];
        }
    }
}
