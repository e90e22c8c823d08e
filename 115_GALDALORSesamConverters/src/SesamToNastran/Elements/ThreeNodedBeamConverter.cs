/*
 * Splits a three-noded Sesam beam into two straight two-noded beams that meet at the middle node,
 * and converts each one with BeamConverter.Convert2NodedBeamElement. The first segment passes the
 * original element, with a GELREF1 copy trimmed to node positions 0 and 1. The second segment is a
 * new Gelmnt1 built from nodes 1 and 2 with the next external element id, and its GELREF1 copy is
 * trimmed to positions 1 and 2. Both segments reuse the element's internal id, and both external
 * ids are logged afterwards.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements
{
    public sealed class ThreeNodedBeamConverter
    {
        private readonly BeamConverter beamConverter;
        private readonly SesamElementsNumbering elementsNumbering;

        public ThreeNodedBeamConverter(BeamConverter beamConverter, SesamElementsNumbering elementsNumbering)
        {
            this.elementsNumbering = elementsNumbering;
            this.beamConverter = beamConverter;
        }

        public void Convert(Gelmnt1 beam, SesamObjectModel sesam, SesamModelWrapper sesamWrapper, NastranModelWrapper nastran, List<IProfileFinder> profileFinders,
            LoggerBase logger)
        {
            var internalElId = beam.IdInternal;
            var elementPropertyReference = sesamWrapper.GetElementPropertyReference(internalElId);
            // The first segment is the original element object itself, with all three nodes,
            // together with the GELREF1 trimmed to positions 0 and 1.
            ConvertSegment(sesam, sesamWrapper, nastran, profileFinders, logger, beam, elementPropertyReference, 0, 1);
            // The second element is created only after the first segment has been converted, and
            // it takes a new external id from elementsNumbering.
            var secondBeam = CopyAndAddAsNewElement(beam, 1, 2);
            ConvertSegment(sesam, sesamWrapper, nastran, profileFinders, logger, secondBeam, elementPropertyReference, 1, 2);
            logger.Info(this, "3 Noded beam element with id {0} has been split into two straight beams with id: {0} and {1}", 
                                                                                                beam.IdExternal, secondBeam.IdExternal);
        }

        private void ConvertSegment(SesamObjectModel sesam, SesamModelWrapper sesamWrapper, NastranModelWrapper nastran, List<IProfileFinder> profileFinders, 
                                    LoggerBase logger, Gelmnt1 secondBeam, Gelref1 elementPropertyReference, int node1, int node2)
        {
            // Each segment gets its own fresh GELREF1, so the original record is never modified.
            var elementPropertyReference2 = ThreeNodedGelref1ToTwoNoded(elementPropertyReference, node1, node2);
            beamConverter.Convert2NodedBeamElement(secondBeam, elementPropertyReference2, nastran, sesamWrapper, profileFinders, logger);
        }

        /// <summary>
        /// Copies every reference number unchanged; when ECCNO or TRANSNO is -1 the per-node arrays
        /// are cut down to the two chosen positions, for example ECCNOS [7, 8, 9] with positions 1
        /// and 2 becomes [8, 9].
        /// </summary>
        private static Gelref1 ThreeNodedGelref1ToTwoNoded(Gelref1 elementPropertyReference, int nodeNum1, int nodeNum2)
        {
            var elementPropertyReference2 = new Gelref1();
            elementPropertyReference2.INTNO = elementPropertyReference.INTNO;
            elementPropertyReference2.MATNO = elementPropertyReference.MATNO;
            elementPropertyReference2.MINTNO = elementPropertyReference.MINTNO;
            elementPropertyReference2.STRANO = elementPropertyReference.STRANO;
            elementPropertyReference2.STRENO = elementPropertyReference.STRENO;
            elementPropertyReference2.STREPONO = elementPropertyReference.STREPONO;
            elementPropertyReference2.FIXNO = elementPropertyReference.FIXNO;
            elementPropertyReference2.GEONO = elementPropertyReference.GEONO;
            elementPropertyReference2.ECCNO = elementPropertyReference.ECCNO;
            if (elementPropertyReference.ECCNO == -1)
            {
                elementPropertyReference2.ECCNO = -1;
                elementPropertyReference2.ECCNOS = new[]
                    { elementPropertyReference.ECCNOS[nodeNum1], elementPropertyReference.ECCNOS[nodeNum2] };
            }

            elementPropertyReference2.TRANSNO = elementPropertyReference.TRANSNO;
            if (elementPropertyReference.TRANSNO == -1)
            {
                elementPropertyReference2.TRANSNO = -1;
                elementPropertyReference2.TRANSNOS = new[]
                    { elementPropertyReference.TRANSNOS[nodeNum1], elementPropertyReference.TRANSNOS[nodeNum2] };
            }

            return elementPropertyReference2;
        }

        private Gelmnt1 CopyAndAddAsNewElement(Gelmnt1 gelmnt1, int nodeId1, int nodeId2)
        {
            // The out value, despite its name, is the new external element id given to the second
            // beam; the returned source id is not used.
            elementsNumbering.CreateNextId(out int nodeExternalId);
            // The copy keeps the original IdInternal, so the second beam shares the first beam's
            // internal id.
            var secondBeam = new Gelmnt1(nodeExternalId, gelmnt1.IdInternal, gelmnt1.ELTYP, gelmnt1.ELTYAD, new[]
            {
                gelmnt1.InternalNodes[nodeId1],
                gelmnt1.InternalNodes[nodeId2]
            });
            return secondBeam;
        }
    }
}
