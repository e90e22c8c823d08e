/*
 * Converts every Gelmnt1 element card of a Sesam model into Nastran cards by sending each one,
 * according to its ELTYP code, to a converter for that element type. ConvertElementGeometry walks
 * the elements in order, reports progress and checks for cancellation, and wraps any failure
 * together with the card that caused it. ConvertElement does the dispatch. Ignored and unhandled
 * types are logged and added to a list that the caller supplies. The same beam converter, spring
 * converter, mass converter and shell-property id multiplexer are used for all elements, so their
 * state lasts for the whole run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.ScalarBushingElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.ProgressReporting;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Nodes;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;
using GALDALOR.Sesam.Converters.SesamToNastran.Elements;
using GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements;
using GALDALOR.Sesam.Converters.SesamToNastran.Elements.ShellElements;
using Convert = System.Convert;

#pragma warning disable 1591

namespace GALDALOR.Sesam.Converters.SesamToNastran
{
    public class ElementConverter
    {

        #region Fields

        /// <summary>
        /// Element types in this list are rejected before any Nastran wrapper is built. They are
        /// logged as unsupported and recorded as not converted, in the same way as types the switch
        /// does not handle.
        /// </summary>
        private readonly List<ElementType> _ignoredElementTypes = new List<ElementType>
                                                            {
                                                                ElementType.ITET,
                                                                ElementType.IPRI,
                                                                ElementType.LHEX,
                                                                ElementType.TPRI,
                                                                ElementType.TETR,
                                                                ElementType.IHEX
                                                            };

        private readonly BeamConverter _beamConverter;
        private readonly SesamElementsNumbering _elementsNumbering;
        private readonly MassConverter _massConverter;
        private readonly SesamNodesNumbering _nodesNumbering;
        /// <summary>
        /// This list is supplied by the caller through the constructor, and this class only appends
        /// to it. After conversion the caller can read from it which elements were skipped.
        /// </summary>
        private readonly List<Gelmnt1> _notConvertedElements;
        private readonly MgsprngConverter _springConverter;
        /// <summary>
        /// This converter is built on top of _beamConverter, so three-noded beams go through the
        /// same beam converter instance as two-noded beams.
        /// </summary>
        private readonly ThreeNodedBeamConverter _threeNodedBeamConverter;
        /// <summary>
        /// Each shell element gets a new Quad4, Tria3, Tria6 or Quad8 converter, but all of them
        /// receive this one multiplexer. Whatever it keeps therefore carries over between elements
        /// and between shell types.
        /// </summary>
        private readonly IdMultiplexer<BoolIdCouple> _shellPropertiesIdGenerator = new IdMultiplexer<BoolIdCouple>();
        #endregion

        /// <summary>
        /// Keep the order of assignments: _beamConverter must be set before
        /// _threeNodedBeamConverter is built, because it is passed into that constructor.
        /// </summary>
        public ElementConverter(SesamNodesNumbering nodesNumbering,
                                SesamElementsNumbering elementsNumbering,
                                INumbering materialNumbering, List<Gelmnt1> notConvertedElements)
        {
            _nodesNumbering = nodesNumbering;
            _elementsNumbering = elementsNumbering;
            _notConvertedElements = notConvertedElements;
            _beamConverter = new BeamConverter(nodesNumbering, materialNumbering);
            _springConverter = new MgsprngConverter(nodesNumbering, elementsNumbering, materialNumbering);
            _threeNodedBeamConverter = new ThreeNodedBeamConverter(_beamConverter, _elementsNumbering);
            _massConverter = new MassConverter(_nodesNumbering);
        }

        /// <summary>
        /// Converts the elements one at a time in container order, writing into the nastran model.
        /// If cancellation stops the loop early, the elements already converted stay in the nastran
        /// model.
        /// </summary>
        public void ConvertElementGeometry(SesamObjectModel sesam,
                                           SesamModelWrapper sesamWrapper,
                                           NastranObjectModel nastran,
                                           List<IProfileFinder> profileFinders,
                                           IProgressListener oProgress,
                                           LoggerBase logger)
        {
            var elements = sesam.GetContainer<Gelmnt1>();
            CardContainer<Gusyi> cusylist = sesam.GetContainer<Gusyi>();

            var totalElements = elements.Count;
            // The progress stride gives about 150 updates per run. For example, 30000 elements
            // give a stride of 200. With fewer than 150 elements the division gives 0, and the
            // clamp below raises it to 1, so that counter % nStep never divides by zero.
            int nStep = totalElements / 150;
            if (nStep < 1)
            {
                nStep = 1;
            }

            // The warning is written once per run if any Gusyi cards exist, not once per element.
            if (cusylist.Count > 0)
            {
                logger.Warn(this, "Unsymmetrical I-sections are converted to single-symmetrical profile.");
            }
            int counter = 0;
            foreach (Gelmnt1 gelmnt in elements)
            {
                counter++;
                // Cancellation is checked only on progress steps. With a stride of 200, up to 199
                // more elements can be converted after a cancel request before the loop returns.
                if (counter % nStep == 0)
                {
                    oProgress.UpdateProgress(
                        string.Format("Converting Element no " + counter + " of " + totalElements + " "), 47);
                    if (oProgress.CancelRequested)
                    {
                        return;
                    }
                }

                // Every exception from a single element is rethrown as CardConversionException,
                // which carries the failing card and its container. This tells the caller which
                // element broke the conversion and ends the loop.
                try
                {
                    ConvertElement(gelmnt, sesam, sesamWrapper, nastran, profileFinders, logger);
                }
                catch (Exception ex)
                {
                    throw new CardConversionException<Gelmnt1>(gelmnt, elements, ex);
                }
            }
        }

        private void ConvertElement(Gelmnt1 gelmnt1,
                                    SesamObjectModel sesam,
                                    SesamModelWrapper sesamWrapper,
                                    NastranObjectModel nastran,
                                    List<IProfileFinder> profileFinders,
                                    LoggerBase logger)
        {
            // ELTYP is converted to an int once. It is cast to ElementType for the ignore check,
            // and the switch compares it against the enum values cast to int.
            var elementType = Convert.ToInt32(gelmnt1.ELTYP);
            // The target id is looked up before the ignore check. Only the mass, shell and solid
            // branches pass it on.
            int targetElementId = _elementsNumbering.GetTargetId(gelmnt1.IdInternal);
            if (IsIgnored((ElementType)elementType))
            {
                LogNotSupported(gelmnt1, logger);
                _notConvertedElements.Add(gelmnt1);
                return;
            }

            // A new wrapper is made for each element, but it wraps the same nastran model, so
            // every branch adds to the same shared containers.
            var nastranWrapper = new NastranModelWrapper(nastran);

            switch (elementType)
            {
                case (int)ElementType.TRUSS:
                    var trussConverter = new TrussConverter(_nodesNumbering);
                    trussConverter.ConvertTrussElement(gelmnt1, sesamWrapper, nastranWrapper);
                    break;
                case (int)ElementType.MASS:
                    var massContainer = sesam.GetContainer<Mgmass>();
                    _massConverter.ConvertMassElement(targetElementId, gelmnt1, sesamWrapper, nastran, massContainer);
                    break;
                case (int)ElementType.BEAM:
                    _beamConverter.Convert2NodedBeamElement(gelmnt1, profileFinders, nastranWrapper, sesamWrapper, logger);
                    break;
                // ConvertAll receives the whole Mgsprng container and the existing Pelas and
                // Celas1 containers together with this one element.
                case (int)ElementType.MGSPRNG:
                    var pelasOriginalContainer = nastran.GetContainer<Pelas>();
                    var celasOriginalContainer = nastran.GetContainer<Celas1>();
                    var mgsprngContainer = sesam.GetContainer<Mgsprng>();
                    _springConverter.ConvertAll(mgsprngContainer, sesamWrapper, celasOriginalContainer, pelasOriginalContainer, gelmnt1);
                    break;
                case (int)ElementType.TNBEAM:
                case (int)ElementType.TNTUBE:
                    _threeNodedBeamConverter.Convert(gelmnt1, sesam, sesamWrapper, nastranWrapper, profileFinders, logger);
                    break;
                // Here the element is only warned about. It is not added to _notConvertedElements,
                // unlike ignored or unhandled types, so the caller's list does not show it.
                case (int)ElementType.MGLSPRNG:
                    logger.Warn(this, "Conversion of 2-noded springs is not supported in current version.");
                    break;
                // QUAD4X and QUADCP pass true as the boolean flag, while QUADP below passes false.
                // Tria3, Tria6 and Quad8 follow the same split, and the shell converter decides
                // what the flag means.
                case (int)ElementType.QUAD4X:
                case (int)ElementType.QUADCP:
                    new Quad4Converter(_shellPropertiesIdGenerator).ConvertElement(gelmnt1, targetElementId, sesamWrapper, nastranWrapper, _nodesNumbering, true, logger);
                    break;
                case (int)ElementType.QUADP:
                    new Quad4Converter(_shellPropertiesIdGenerator).ConvertElement(gelmnt1, targetElementId, sesamWrapper, nastranWrapper, _nodesNumbering, false, logger);
                    break;
                case (int)ElementType.TRIA3X:
                case (int)ElementType.TRIAPLX:
                    new Tria3Converter(_shellPropertiesIdGenerator).ConvertElement(gelmnt1, targetElementId, sesamWrapper, nastranWrapper, _nodesNumbering, true, logger);
                    break;
                case (int)ElementType.TRIANP:
                    new Tria3Converter(_shellPropertiesIdGenerator).ConvertElement(gelmnt1, targetElementId, sesamWrapper, nastranWrapper, _nodesNumbering, false, logger);
                    break;
                case (int)ElementType.TRIA6X:
                case (int)ElementType.TRIA6CP:
                    new Tria6Converter(_shellPropertiesIdGenerator).ConvertElement(gelmnt1, targetElementId, sesamWrapper, nastranWrapper, _nodesNumbering, true, logger);
                    break;
                case (int)ElementType.TR6PL:
                case (int)ElementType.TR6CSV:
                case (int)ElementType.TRI6V:
                    new Tria6Converter(_shellPropertiesIdGenerator).ConvertElement(gelmnt1, targetElementId, sesamWrapper, nastranWrapper, _nodesNumbering, false, logger);
                    break;
                case (int)ElementType.QUD8X:
                case (int)ElementType.QUAD8C:
                    new Quad8Converter(_shellPropertiesIdGenerator).ConvertElement(gelmnt1, targetElementId, sesamWrapper, nastranWrapper, _nodesNumbering, true, logger);
                    break;
                case (int)ElementType.QULPL:
                case (int)ElementType.QUD8CS:
                case (int)ElementType.Q8FQ:
                new Quad8Converter(_shellPropertiesIdGenerator).ConvertElement(gelmnt1, targetElementId, sesamWrapper, nastranWrapper, _nodesNumbering, false, logger);
                    break;
                // Each solid branch takes the matching Nastran element container, the shared
                // Psolid container and the Sesam Gelref1 container, and passes its own ElementType
                // value. That value is how TETRA and TETRAQ, and likewise PRISM and PRISML and
                // HEX8 and HEX20, are told apart while they fill the same Nastran card container.
                case (int)ElementType.TETRA:
                    var tetroContainer = nastran.GetContainer<Ctetra>();
                    var psolidFemapContainer = nastran.GetContainer<Psolid>();
                    var gelrefContainer = sesam.GetContainer<Gelref1>();
                    var tetrahedronConverter = new TetrahedronConverter(_nodesNumbering);
                    tetrahedronConverter.ConvertTetrahedron(gelrefContainer, targetElementId, gelmnt1, tetroContainer, psolidFemapContainer, (int)ElementType.TETRA);
                    break;
                case (int)ElementType.TETRAQ:
                    var tetroContainerQ = nastran.GetContainer<Ctetra>();
                    var psolidFemapContainerQ = nastran.GetContainer<Psolid>();
                    var gelrefContainerQ = sesam.GetContainer<Gelref1>();
                    var tetrahedronConverterQ = new TetrahedronConverter(_nodesNumbering);
                    tetrahedronConverterQ.ConvertTetrahedron(gelrefContainerQ, targetElementId, gelmnt1, tetroContainerQ, psolidFemapContainerQ, (int)ElementType.TETRAQ);
                    break;
                case (int)ElementType.PRISM:
                    var prismContainer = nastran.GetContainer<Cpenta>();
                    var psolidFemapContainer2 = nastran.GetContainer<Psolid>();
                    var gelrefContainer2 = sesam.GetContainer<Gelref1>();
                    var prismConverter = new PrismConverter(_nodesNumbering);
                    prismConverter.ConvertPrism(gelrefContainer2, targetElementId, gelmnt1, prismContainer, psolidFemapContainer2, (int)ElementType.PRISM);
                    break;
                case (int)ElementType.PRISML:
                    var prismContainerL = nastran.GetContainer<Cpenta>();
                    var psolidFemapContainer2L = nastran.GetContainer<Psolid>();
                    var gelrefContainer2L = sesam.GetContainer<Gelref1>();
                    var prismConverterL = new PrismConverter(_nodesNumbering);
                    prismConverterL.ConvertPrism(gelrefContainer2L, targetElementId, gelmnt1, prismContainerL, psolidFemapContainer2L, (int)ElementType.PRISML);
                    break;
                case (int)ElementType.HEX8:
                    var hexagonElementContainer = nastran.GetContainer<Chexa>();
                    var psolidFemapContainer3 = nastran.GetContainer<Psolid>();
                    var gelrefContainer3 = sesam.GetContainer<Gelref1>();
                    var hexagonConverter = new HexahedronConverter(_nodesNumbering);
                    hexagonConverter.ConvertHexahedronElement(gelrefContainer3, targetElementId, gelmnt1, hexagonElementContainer, psolidFemapContainer3, (int)ElementType.HEX8);
                    break;
                case (int)ElementType.HEX20:
                    var hexagonElementContainer2 = nastran.GetContainer<Chexa>();
                    var psolidFemapContainer4 = nastran.GetContainer<Psolid>();
                    var gelrefContainer4 = sesam.GetContainer<Gelref1>();
                    var hexagonConverter2 = new HexahedronConverter(_nodesNumbering);
                    hexagonConverter2.ConvertHexahedronElement(gelrefContainer4, targetElementId, gelmnt1, hexagonElementContainer2, psolidFemapContainer4, (int)ElementType.HEX20);
                    break;
                // Unhandled types end up in the same state as ignored ones: recorded as not
                // converted and warned about. Only the order of the two calls differs.
                default:
                    _notConvertedElements.Add(gelmnt1);
                    LogNotSupported(gelmnt1, logger);
                    break;
            }
        }

        /// <summary>
        /// This is a linear search over the six listed types.
        /// </summary>
        private bool IsIgnored(ElementType elementType)
        {
            return _ignoredElementTypes.Contains(elementType);
        }

        /// <summary>
        /// The message uses IdExternal, so the id the user sees matches the model's own numbering
        /// and not the internal index.
        /// </summary>
        private void LogNotSupported(Gelmnt1 gelmnt1, LoggerBase logger)
        {
            logger.Warn(this,
                        string.Format("Element id {0} of type id {1} is not supported by converter.",
                                      gelmnt1.IdExternal,
                                      gelmnt1.ELTYP));
        }
    }
}
