/*
 * Base class for shell conversion. ConvertElement takes the element's GELREF1, chooses a geometry
 * number, reads the thickness and finds or creates a PSHELL. It then maps the element's nodes to
 * target grid ids and hands card creation to the subclass's CreateNastranElement. A PSHELL is
 * keyed by membrane flag, material and geometry number through the injected idMultiplexer. The
 * card is created and added only the first time that combination is seen, and later elements reuse
 * its id.
 */
using System;
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.ShellElements
{
    public abstract class ShellElementConverter
    {
        /// <summary>
        /// Static, so it is shared by all subclasses and instances, and the multiple-thickness
        /// warning is logged at most once per process.
        /// </summary>
        private static bool warned;
        private readonly IdMultiplexer<BoolIdCouple> idMultiplexer;

        protected ShellElementConverter(IdMultiplexer<BoolIdCouple> idMultiplexer)
        {
            this.idMultiplexer = idMultiplexer;
        }

        public void ConvertElement(Gelmnt1 gelmnt1, int targetElementId,
            SesamModelWrapper sesam, NastranModelWrapper nastran, SesamNodesNumbering nodesNumbering,
            bool isMembraneElement, LoggerBase logger)
        {
            var gelref1 = sesam.GetElementPropertyReference(Convert.ToInt32(gelmnt1.IdInternal));
            var materialId = Convert.ToInt32(gelref1.MATNO);
            var geono = GetGeono(gelref1, logger);
            var thickness = sesam.GetElementThickness(geono);
            var shellPropertyId = ConvertProperties(nastran, isMembraneElement, materialId, geono, thickness);
                      
            var nodes = gelmnt1.InternalNodes;
            // Grids stay in Sesam node order, and each subclass reorders them for its card.
            var grids = nodesNumbering.GetTargetIds(nodes);

            CreateNastranElement(targetElementId, grids, shellPropertyId, isMembraneElement, nastran.CardProviderService);
        }

        private int ConvertProperties(NastranModelWrapper nastran, bool isMembraneElement, int materialId, int geono, double thickness)
        {
            int shellPropertyId;
            // Elements with the same geometry number but a different material or membrane flag get
            // separate PSHELL cards.
            var boolIdCouple = new BoolIdCouple(isMembraneElement, materialId);
            if (!idMultiplexer.IsDefined(boolIdCouple, geono))
            {
                shellPropertyId = idMultiplexer.GenerateTargetId(boolIdCouple, geono);
                var pshell = new Pshell(shellPropertyId, thickness, materialId, isMembraneElement);
                nastran.AddCard(pshell);
            }
            else
            {
                shellPropertyId = idMultiplexer.GetTargetId(boolIdCouple, geono);
            }
            return shellPropertyId;
        }

        private int GetGeono(Gelref1 gelref1, LoggerBase logger)
        {
            var geono = (int)gelref1.GEONO;
            // A GEONO of -1 means geometry numbers are given per node in GEONOS; only the first
            // one is used, so thickness variation across the element is not carried over.
            if (geono == -1)
            {
                geono = gelref1.GEONOS[0];
                if(!warned)
                {
                    logger.Warn(this, "More than one thickness value per element is not supported. Found on element internal id =" + 
                                                                                            gelref1.ELNO + ".");
                    warned = true;
                }
            }
                
            return geono;
        }

        protected abstract void CreateNastranElement(int elementId, int[] grids, int shellPropertyId, bool isMembraneElement, ICardProvider nastran);
    }
}
