/*
 * Builds a Nastran CQUAD4 from the first four target grid ids that
 * ShellElementConverter.ConvertElement passes in, and adds it to the provider's CQUAD4 container.
 * The membrane flag is not read here, because the four corners map to G1 to G4 in the same order
 * either way.
 */
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.ShellElements
{
    public class Quad4Converter : ShellElementConverter
    {
        public Quad4Converter(IdMultiplexer<BoolIdCouple> idMultiplexer) : base(idMultiplexer)
        {
        }

        /// <summary>
        /// grids must hold at least four entries, in the order the Sesam element lists its nodes.
        /// </summary>
        protected override void CreateNastranElement(int elementId, int[] grids,
            int shellPropertyId, bool isMembraneElement, ICardProvider nastran)
        {
            var cquad4 = new Cquad4
            {
                Eid = elementId,
                Pid = shellPropertyId,
                G1 = grids[0],
                G2 = grids[1],
                G3 = grids[2],
                G4 = grids[3],
            };
            nastran.GetContainer<Cquad4>().Add(cquad4);
        }
    }
}
