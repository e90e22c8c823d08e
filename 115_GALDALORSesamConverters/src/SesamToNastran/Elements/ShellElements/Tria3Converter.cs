/*
 * Builds a Nastran CTRIA3 from the first three target grid ids that ShellElementConverter passes
 * in, keeping their order, and adds it to the provider's CTRIA3 container; the membrane flag is
 * not read.
 */
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.ShellElements
{
    public class Tria3Converter : ShellElementConverter
    {
        public Tria3Converter(IdMultiplexer<BoolIdCouple> idMultiplexer) : base(idMultiplexer)
        {
        }

        protected override void CreateNastranElement(int elementId, int[] grids, int shellPropertyId,
            bool isMembraneElement, ICardProvider nastran)
        {
            var ctria3 = new Ctria3
            {
                Eid = elementId,
                G1 = grids[0],
                G2 = grids[1],
                G3 = grids[2],
                Pid = shellPropertyId
            };

            nastran.GetContainer<Ctria3>().Add(ctria3);
        }
    }
}
