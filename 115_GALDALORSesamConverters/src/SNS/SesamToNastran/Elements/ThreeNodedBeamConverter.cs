/*
 * Splits a three-node Sesam beam into two two-node beams and passes each one to the shared
 * BeamConverter. The first segment uses the original element with internal nodes 0 and 1. The
 * second is a copy with a newly generated element number over nodes 1 and 2. Each segment gets its
 * own GELREF1, built from the original reference, whose per-node eccentricity and transformation
 * arrays are cut down to that segment's two nodes.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements;
using GALDALOR.Sesam.Converters.Common.Services.Logging;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements
{
    /// <summary>
    /// Since NASTRAN doesn't handle 3 noded beams, they are split into
    /// two 2 noded beams.
    /// </summary>
    public sealed class ThreeNodedBeamConverter
    {
        #region Contants & Fields

        private readonly SesamElementsNumbering elementsNumbering;
        private readonly BeamConverter beamConverter;

        #endregion Contants and Fields

        #region C-Tors

        public ThreeNodedBeamConverter(BeamConverter beamConverter, SesamElementsNumbering elementsNumbering)
        {
            this.elementsNumbering = elementsNumbering;
            this.beamConverter = beamConverter;
        }

        #endregion C-Tors

        #region Methods

        /// <summary>
        /// Converts the 3 noded beam element into two 2 noded beams,
        /// the first between internal nodes 0 and 1, the second between internal nodes 1 and 2.
        /// </summary>
        public void Convert(
            GELMNT1 beam,
            SesamObjectModel sesam,
            SesamModelWrapper sesamWrapper,
            NastranObjectModel nastran,
            List<IProfileFinder> profileFinders,
            LoggerBase logger)
        {
            int elementId = beam.ELNO;

            // One property reference is looked up by ELNO and serves as the source for both
            // segments.
            GELREF1 elementPropertyReference = sesamWrapper.GetElementPropertyReference(elementId);

            // The original element itself is passed for the first segment; only its property
            // reference is cut down to nodes 0 and 1.
            ConvertSegment(sesam, sesamWrapper, nastran, profileFinders, logger, beam, elementPropertyReference, 0, 1);

            // The copy is created before the second conversion so that it carries the new element
            // number and nodes 1 and 2.
            GELMNT1 secondBeam = CopyAndAddAsNewElement(beam, 1, 2);

            ConvertSegment(sesam, sesamWrapper, nastran, profileFinders, logger, secondBeam, elementPropertyReference, 1, 2);

            // The original ELNOX appears twice in the message because the first segment keeps that
            // id.
            logger.Info(this, "3 Noded beam element with id {0} has been split into two straight beams with id: {0} and {1}", beam.ELNOX, secondBeam.ELNOX);
        }

        /// <summary>
        /// Cuts the shared reference down to the two given node positions and converts one two-node
        /// segment; a new NastranModelWrapper is built around the Nastran model on every call.
        /// </summary>
        private void ConvertSegment(
            SesamObjectModel sesam,
            SesamModelWrapper sesamWrapper,
            NastranObjectModel nastran,
            List<IProfileFinder> profileFinders,
            LoggerBase logger,
            GELMNT1 secondBeam,
            GELREF1 elementPropertyReference,
            int node1,
            int node2)
        {
            GELREF1 elementPropertyReference1 = ThreeNodedGelref1ToTwoNoded(elementPropertyReference, node1, node2);

            beamConverter.Convert2NodedBeamElement(secondBeam, elementPropertyReference1, profileFinders, new NastranModelWrapper(nastran), sesam, sesamWrapper, logger);
        }

        /// <summary>
        /// Copies every scalar field. When ECCNO or TRANSNO is -1 the values are given per node, so
        /// two-entry arrays are built from the segment's entries. Example: ECCNOS {4, 0, 9} with
        /// nodes 1 and 2 gives {0, 9}.
        /// </summary>
        private static GELREF1 ThreeNodedGelref1ToTwoNoded(GELREF1 elementPropertyReference, int nodeNum1, int nodeNum2)
        {
            var twoNodedGelref = new GELREF1();

            twoNodedGelref.INTNO = elementPropertyReference.INTNO;
            twoNodedGelref.MATNO = elementPropertyReference.MATNO;
            twoNodedGelref.MINTNO = elementPropertyReference.MINTNO;
            twoNodedGelref.STRANO = elementPropertyReference.STRANO;
            twoNodedGelref.STRENO = elementPropertyReference.STRENO;
            twoNodedGelref.STREPONO = elementPropertyReference.STREPONO;
            twoNodedGelref.FIXNO = elementPropertyReference.FIXNO;
            twoNodedGelref.GEONO = elementPropertyReference.GEONO;
            twoNodedGelref.ECCNO = elementPropertyReference.ECCNO;
            // An ECCNO of -1 marks per-node eccentricities in ECCNOS; for any other ECCNO the
            // ECCNOS array is not copied.
            if (elementPropertyReference.ECCNO == -1)
            {
                twoNodedGelref.ECCNO = -1;
                twoNodedGelref.ECCNOS = new int[] { elementPropertyReference.ECCNOS[nodeNum1], 
                                                    elementPropertyReference.ECCNOS[nodeNum2] };
            }
            twoNodedGelref.TRANSNO = elementPropertyReference.TRANSNO;
            // The same -1 rule applies to TRANSNOS, and the source arrays must have an entry at
            // each node index used, here up to 2.
            if (elementPropertyReference.TRANSNO == -1)
            {
                twoNodedGelref.TRANSNO = -1;
                twoNodedGelref.TRANSNOS = new int[] { elementPropertyReference.TRANSNOS[nodeNum1], 
                                                      elementPropertyReference.TRANSNOS[nodeNum2] };
            }
            return twoNodedGelref;
        }

        /// <summary>
        /// Draws a new element number through the out parameter and builds a GELMNT1 from that
        /// number, the source's ELNO, ELTYP and ELTYAD, and the two chosen internal nodes.
        /// </summary>
        private GELMNT1 CopyAndAddAsNewElement(GELMNT1 gelmnt1, int nodeId1, int nodeId2)
        {
            int newElmntId;
            elementsNumbering.CreateNextId(out newElmntId);

            var gelmnt1Cpy = new GELMNT1(newElmntId,
                                         gelmnt1.ELNO,
                                         gelmnt1.ELTYP,
                                         gelmnt1.ELTYAD,
                                         new[] {gelmnt1.InternalNodes[nodeId1], gelmnt1.InternalNodes[nodeId2]});
            return gelmnt1Cpy;
        }

        #endregion
    }
}
