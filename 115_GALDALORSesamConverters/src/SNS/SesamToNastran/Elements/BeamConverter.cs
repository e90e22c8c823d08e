/*
 * Converts a two-noded Sesam beam element into Nastran element and property cards. The material is
 * either the element's own or, for non-structural beams, one supplied by a generator. The beam
 * vector is validated, end offsets are computed, and the first profile finder that knows the
 * geometry number is chosen. With a finder, PBEAML/CBEAM cards are written, or PBARL/CBAR when the
 * finder handles GBARM. Without one, a CBEAM and a PBEAM built from area and inertias are written.
 * The multiplexer maps each material and geometry pair to one Nastran property id for the
 * converter's lifetime, so property cards are emitted once per pair.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.Common;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements
{
    public class BeamConverter
    {
        private readonly INumbering nodesNumbering;
        private readonly EccentricitiesCalculator eccentricitiesCalculator;
        /// <summary>
        /// Shared by every conversion on this instance, in both the profile and no-profile paths,
        /// so a given material and geometry pair always resolves to the same Nastran PID.
        /// </summary>
        private readonly IdMultiplexer<int> multiplexer;
        private readonly NonStructuralMaterialGenerator nonStructuralMaterialGenerator;

        public BeamConverter(INumbering nodesNumbering, IIdGenerator materialIdGenerator)
        {
            this.nodesNumbering = nodesNumbering;
            this.eccentricitiesCalculator = new EccentricitiesCalculator();
            this.nonStructuralMaterialGenerator = new NonStructuralMaterialGenerator(materialIdGenerator);
            this.multiplexer = new IdMultiplexer<int>();
        }

        public void Convert2NodedBeamElement(GELMNT1 element, GELREF1 elementPropertyReference,
                                             List<IProfileFinder> finders,
                                             NastranModelWrapper nastran, SesamObjectModel sesam,
                                             SesamModelWrapper sesamWrapper, LoggerBase logger)
        {
            var externalElementId = element.ELNOX;
            // These lookups run before the try block, so any exception they raise propagates
            // instead of becoming a warning.
            var materialId = GetMaterialId(element, elementPropertyReference, nastran);
            var propertyId = Convert.ToInt32(elementPropertyReference.GEONO);
            var profileProperties = sesamWrapper.GetProfileProperties(propertyId);

            try
            {
                // Validation runs first, so a zero or undefined beam vector stops the conversion
                // before the eccentricity calculation reads the same vector.
                ValidateBeam(element, sesamWrapper);
                // The orientation vector taken at node A is used for the whole element.
                var orientation = elementPropertyReference.GetOrientationVectorForNode(sesamWrapper, (int)NodeNumbers.A);
                Vector3D wa;
                Vector3D wb;
                eccentricitiesCalculator.ConvertBeamEccentricities(elementPropertyReference, profileProperties, orientation,
                    element, sesamWrapper, out wa, out wb);
                // Finders are tried in list order and the first one that defines the geometry
                // number wins.
                var profileFinder = GetProfileFinder(propertyId, finders);
                if (profileFinder != null)
                {
                    ConvertWithProfileConverter(element, nastran, sesamWrapper, materialId, wa, wb, profileFinder,
                                                externalElementId, orientation, propertyId);
                }
                else
                {
                    ConvertBeamWithNoProfile(element, profileProperties, externalElementId,
                            materialId, propertyId, orientation, wa, wb, nastran);
                }
            }
            catch (InvalidDataException ex)
            {
                // Only InvalidDataException is turned into a warning and the beam is skipped.
                // Other exceptions reach the caller.
                logger.Warn(this,
                    "Beam definition is invalid. Skipping this beam in conversion. Detailed message: {0}.", ex.Message);
            }
        }

        private int GetMaterialId(GELMNT1 element, GELREF1 elementPropertyReference, NastranModelWrapper nastran)
        {
            return IsBeamNonstructural(element) ? nonStructuralMaterialGenerator.GetMaterialId(nastran) : elementPropertyReference.MATNO;
        }

        private static bool IsBeamNonstructural(GELMNT1 element)
        {
            // ELTYAD is compared as a double: 1.0 marks the beam as non-structural, while 0.0
            // keeps the element's MATNO.
            return element.ELTYAD > 0.5;
        }

        /// <summary>
        /// Looks up the property reference by the element's internal ELNO and delegates to the full
        /// overload.
        /// </summary>
        public void Convert2NodedBeamElement(GELMNT1 element, List<IProfileFinder> finders, NastranModelWrapper nastran,
                                             SesamObjectModel sesam, SesamModelWrapper sesamWrapper, LoggerBase logger)
        {
            var elementId = element.ELNO;
            var sesamElementProperties = sesamWrapper.GetElementPropertyReference(elementId);

            Convert2NodedBeamElement(element, sesamElementProperties, finders, nastran, sesam, sesamWrapper, logger);
        }

        private static IProfileFinder GetProfileFinder(int propertyId, IEnumerable<IProfileFinder> profileFinders)
        {
            return profileFinders.FirstOrDefault(finder => finder.IsProfileDefined(propertyId));
        }

        private void ConvertWithProfileConverter(GELMNT1 element, NastranModelWrapper nastran, SesamModelWrapper sesamWrapper, int materialId,
                                                 Vector3D wa, Vector3D wb,
                                                 IProfileFinder finder, int externalElementId,
                                                 Vector3D orientationVector, int propertyId)
        {
            var vectorAB = element.GetBeamVector(sesamWrapper);
            ProfileOrientationHolder orientation = finder.ConvertSesamOrientationToNastran(propertyId, orientationVector,
                                                                                           vectorAB);
            // Only a finder for GBARM profiles produces bar cards; every other finder produces
            // beam cards.
            bool convertToCbar = finder is ProfileFinder<GBARM>;
            // The parameter is overwritten with the multiplexed Nastran PID, so the element card
            // refers to the generated property rather than the Sesam geometry number.
            propertyId = ConvertProperties(nastran, materialId, finder, propertyId, convertToCbar);
            var cbeam = ConvertToCbeam(element, externalElementId, propertyId, orientation, wa, wb);

            AddCbeamOrCbar(nastran, convertToCbar, cbeam);
        }

        private int ConvertProperties(NastranModelWrapper nastran, int materialId, IProfileFinder finder,
                                      int sesamPropertyId, bool generateCbar)
        {
            int nastranPropertyId;
            // Suppose two beams have material 3 and geometry 12. The first generates a PID and
            // adds the property card. The second only reads back that PID, so no duplicate card is
            // written.
            if (!multiplexer.IsDefined(materialId, sesamPropertyId))
            {
                nastranPropertyId = multiplexer.GenerateTargetId(materialId, sesamPropertyId);
                Pbeaml pbeaml = finder.ConvertSesamProfileToNastranProperty(sesamPropertyId, materialId);
                // The converter receives the Sesam geometry number as its id, so Pid is replaced
                // with the multiplexed id before the card is added.
                pbeaml.Pid = nastranPropertyId;
                AddPbeamlOrPbarl(nastran, generateCbar, pbeaml);
            }
            else
            {
                nastranPropertyId = multiplexer.GetTargetId(materialId, sesamPropertyId);
            }

            return nastranPropertyId;
        }

        private void AddCbeamOrCbar(NastranModelWrapper nastran, bool generateCbar, Cbeam cbeam)
        {
            if (generateCbar)
            {
                // The bar is derived from the already built beam card, so it keeps the same node
                // order and offsets.
                var cbar = CbeamToCbar(cbeam);
                nastran.AddCard(cbar);
            }
            else
            {
                nastran.AddCard(cbeam);
            }
        }

        private void AddPbeamlOrPbarl(NastranModelWrapper nastran, bool generateCbar, Pbeaml pbeam)
        {
            if (generateCbar)
            {
                var pbar = PbeamlToPbarl(pbeam);
                nastran.AddCard(pbar);
            }
            else
            {
                nastran.AddCard(pbeam);
            }
        }

        private static void ValidateBeam(GELMNT1 element, SesamModelWrapper dataContainer)
        {
            var vectorAB = element.GetBeamVector(dataContainer);
            // Both the null vector and the Undefined marker are rejected.
            if (vectorAB == Vector3D.Null || vectorAB == Vector3D.Undefined)
            {
                throw new
                    InvalidDataException(string.Format(
                        "FE model is not coherent. Beam vector of beam id {0} is [0, 0, 0].", element.ELNO));
            }
        }

        private Pbarl PbeamlToPbarl(Pbeaml pbeaml)
        {
            var pbarl = new Pbarl(pbeaml.Pid, pbeaml.Mid, pbeaml.Type, pbeaml.Dim);
            return pbarl;
        }

        private Cbar CbeamToCbar(Cbeam cbeam)
        {
            // CBAR takes the orientation and offsets as vectors, so they are rebuilt from the beam
            // card's component fields.
            var cbar = new Cbar(cbeam.Eid, cbeam.Pid, cbeam.GA, cbeam.GB, new Vector3D(cbeam.X1, cbeam.X2, cbeam.X3),
                                new Vector3D(cbeam.W1A, cbeam.W2A, cbeam.W3A),
                                new Vector3D(cbeam.W1B, cbeam.W2B, cbeam.W3B));
            return cbar;
        }
        
        private void ConvertBeamWithNoProfile(GELMNT1 gelmnt1, GBEAMG profileProperties, int externalElementId,
                                              int materialId, int propertyId,
                                              Vector3D orientation, Vector3D wa, Vector3D wb, NastranModelWrapper nastran)
        {
            // Without a profile converter the node order is never reversed.
            const bool reverseOrder = false;
            var orientationHolder = new ProfileOrientationHolder(orientation, reverseOrder);
            // The multiplexer is the same one used by the profile path, so a pair first seen there
            // reuses that PID here, and the reverse also holds.
            var nastranPropertyId = multiplexer.IsDefined(materialId, propertyId)
                ? multiplexer.GetTargetId(materialId, propertyId)
                : multiplexer.GenerateTargetId(materialId, propertyId);
            var cbeam = ConvertToCbeam(gelmnt1, externalElementId, nastranPropertyId, orientationHolder, wa, wb);

            nastran.AddCard(cbeam);

            var iy = profileProperties.IY;
            var iz = profileProperties.IZ;
            var iyz = profileProperties.IYZ;
            var pbeam = new Pbeam(nastranPropertyId, materialId, profileProperties.AREA, iy, iz, iyz);
            // The PBEAM is added only when its id is not already defined, so the first beam with a
            // given material and property pair fixes its section values.
            nastran.AddPbeamIfNotDefined(pbeam);
        }

        private Cbeam ConvertToCbeam(GELMNT1 gelmnt1, int externalElementId, int propertyId,
                                     ProfileOrientationHolder orientationVector, Vector3D wa, Vector3D wb)
        {
            // When OrderOfNodes is true the ends swap: GA becomes node B, GB becomes node A, and
            // the offsets swap with them. With OrderOfNodes true, WA on the card is wb.
            var gaId = orientationVector.OrderOfNodes ? (int)NodeNumbers.B : (int)NodeNumbers.A;
            var gbId = orientationVector.OrderOfNodes ? (int)NodeNumbers.A : (int)NodeNumbers.B;
            int nodeNumberA = GetTargetId(gelmnt1, gaId);
            int nodeNumberB = GetTargetId(gelmnt1, gbId);

            var cbeam = new Cbeam(externalElementId, propertyId, nodeNumberA, nodeNumberB, 
                orientationVector.BeamOrientation, orientationVector.OrderOfNodes ? wb : wa, orientationVector.OrderOfNodes ? wa : wb);
            return cbeam;
        }

        private int GetTargetId(GELMNT1 gelmnt1, int ga)
        {
            // InternalNodes is indexed by the NodeNumbers value, and the Sesam node is mapped to
            // its Nastran grid id.
            return nodesNumbering.GetTargetId(gelmnt1.InternalNodes[ga]);
        }
    }
}
