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
            OrderNodes(grids, ctria6);
            ctria6.Pid = shellPropertyId;
            nastran.GetContainer<Ctria6>().Add(ctria6);
        }

        /// <summary>
        /// Copies the six grids in source order: three corners, then three midsides, with no
        /// reordering.
        /// </summary>
        private static void OrderNodes(int[] grids, Ctria6 element)
        {
            element.G1 = grids[0];
            element.G2 = grids[1];
            element.G3 = grids[2];
            element.G4 = grids[3];
            element.G5 = grids[4];
            element.G6 = grids[5];
        }
    }
}
