/*
 * Converts two-noded Sesam beam elements into Nastran line elements and their property cards. The
 * main entry resolves the material, section values, orientation and end offsets. It then picks the
 * first profile finder that knows the element's Sesam property. A bar profile yields CBAR with
 * PBARL, and any other known profile yields CBEAM with PBEAML. An element with no finder yields
 * CBEAM with a PBEAM built from the general section values. One IdMultiplexer serves both paths,
 * so each material and property pair maps to one Nastran property id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements;

public class BeamConverter
{
    private readonly EccentricitiesCalculator eccentricitiesCalculator;
    /// <summary>
    /// Keyed by material id plus Sesam property id. Because the material is part of the key, one
    /// Sesam section used with two materials gives two Nastran properties.
    /// </summary>
    private readonly IdMultiplexer<int> multiplexer;
    /// <summary>
    /// Translates Sesam internal node ids into Nastran grid ids for the beam end points.
    /// </summary>
    private readonly INumbering nodesNumbering;
    /// <summary>
    /// Creates at most one shared material for non-structural beams per converter instance.
    /// </summary>
    private readonly NonStructuralMaterialGenerator nonStructuralMaterialGenerator;

    public BeamConverter(INumbering nodesNumbering, IIdGenerator materialIdGenerator)
    {
        this.nodesNumbering = nodesNumbering;

        eccentricitiesCalculator = new EccentricitiesCalculator();

        nonStructuralMaterialGenerator = new NonStructuralMaterialGenerator(materialIdGenerator);

        multiplexer = new IdMultiplexer<int>();
    }

    /// <summary>
    /// An InvalidDataException raised inside the try block makes the beam be logged as a warning
    /// and skipped. The material lookup and GetProfileProperties run before the try, so their
    /// failures, and every other exception type, reach the caller.
    /// </summary>
    public void Convert2NodedBeamElement(Gelmnt1 element,
                                         Gelref1 elementPropertyReference,
                                         NastranModelWrapper nastran,
                                         SesamModelWrapper sesamWrapper,
                                         List<IProfileFinder> finders,
                                         LoggerBase logger)
    {
        // Get sesam
        int externalElementId = element.IdExternal;


        // A non-structural element gets the generated material instead of its MATNO.
        int materialId = GetMaterialId(element, elementPropertyReference, nastran);
        int propertyId = Convert.ToInt32(elementPropertyReference.GEONO);

        Gbeamg profileProperties = sesamWrapper.GetProfileProperties(propertyId);

        try
        {
            ValidateBeam(element, sesamWrapper);

            // The orientation is taken at node index 0 and is used for the whole element.
            Vector3D orientation = elementPropertyReference.GetOrientationVectorForNode(sesamWrapper, 0);

            // The offsets come back as wa and wb in the Sesam node order; ConvertToBeam may swap
            // them later.
            eccentricitiesCalculator.ConvertBeamEccentricities(elementPropertyReference,
                                                               profileProperties,
                                                               orientation,
                                                               element,
                                                               sesamWrapper,
                                                               out Vector3D wa,
                                                               out Vector3D wb);

            // Null when no finder defines this property id, which selects the PBEAM path below.
            IProfileFinder finder = GetProfileFinder(propertyId, finders);

            if (finder != null)
            {
                ConvertWithProfileConverter(element, nastran, sesamWrapper, materialId, wa, wb, finder, externalElementId, orientation,
                                            propertyId);
            }
            else
            {
                ConvertBeamWithNoProfile(element, profileProperties, externalElementId, materialId, propertyId, orientation, wa, wb,
                                         nastran);
            }
        }
        catch (InvalidDataException ex)
        {
            logger.Warn(this, "Beam definition is invalid. Skipping this beam in conversion. Detailed message: {0}.", ex.Message);
        }
    }

    private int GetMaterialId(Gelmnt1 element, Gelref1 elementPropertyReference, NastranModelWrapper nastran)
    {
        return IsBeamNonstructural(element) ? nonStructuralMaterialGenerator.CreateMaterial(nastran) : elementPropertyReference.MATNO;
    }

    private static bool IsBeamNonstructural(Gelmnt1 element)
    {
        // ELTYAD is read as a double flag: values above 0.5 count as non-structural, so 1 is
        // non-structural and 0 is structural.
        return element.ELTYAD > 0.5;
    }

    /// <summary>
    /// Convenience overload: it finds the element's Gelref1 by internal id and delegates to the
    /// main overload.
    /// </summary>
    public void Convert2NodedBeamElement(Gelmnt1 element,
                                         List<IProfileFinder> finders,
                                         NastranModelWrapper nastran,
                                         SesamModelWrapper sesamWrapper,
                                         LoggerBase logger)
    {
        int elementId = element.IdInternal;
        Gelref1 elementPropertyReference = sesamWrapper.GetElementPropertyReference(elementId);

        Convert2NodedBeamElement(element, elementPropertyReference, nastran, sesamWrapper, finders, logger);
    }

    private static IProfileFinder GetProfileFinder(int propertyId, IEnumerable<IProfileFinder> profileFinders)
    {
        // The order of the list matters: if several finders define the same id, the first one
        // wins.
        return profileFinders.FirstOrDefault(finder => finder.IsProfileDefined(propertyId));
    }

    private void ConvertWithProfileConverter(Gelmnt1 element, NastranModelWrapper nastran, SesamModelWrapper sesamWrapper, int materialId,
                                             Vector3D wa, Vector3D wb, IProfileFinder finder, int externalElementId,
                                             Vector3D orientationVector, int propertyId)
    {
        Vector3D beamVector = element.GetBeamVector(sesamWrapper);

        ProfileOrientationHolder orientationData = finder.ConvertSesamOrientationToNastran(propertyId, orientationVector, beamVector);

        // Only a finder over Gbarm profiles produces a CBAR and PBARL pair; every other profile
        // type becomes CBEAM and PBEAML.
        var generateCbar = finder is ProfileFinder<Gbarm>;

        // From here on, propertyId holds the Nastran target id, not the Sesam GEONO.
        propertyId = ConvertProperties(nastran, materialId, finder, propertyId, generateCbar);

        OrientedBeam beam = ConvertToBeam(element, externalElementId, propertyId, orientationData, wa, wb);

        if (generateCbar)
        {
            nastran.AddCard(new Cbar(beam));
        }
        else
        {
            nastran.AddCard(new Cbeam(beam));
        }
    }

    private int ConvertProperties(NastranModelWrapper nastran,
                                  int materialId,
                                  IProfileFinder finder,
                                  int sesamPropertyId,
                                  bool generateCbar)
    {
        int targetPropertyId;
        // The property card is created only for the first element with this material and property
        // pair; later elements reuse the id and add no card. Example: two beams with MATNO 3 and
        // GEONO 7 produce one PBEAML. A third beam with MATNO 4 and GEONO 7 gets a new id and its
        // own card.
        if (multiplexer.IsDefined(materialId, sesamPropertyId) == false)
        {
            targetPropertyId = multiplexer.GenerateTargetId(materialId, sesamPropertyId);
            Pbeaml pbeaml = finder.ConvertSesamProfileToNastranProperty(sesamPropertyId, materialId);

            // The converter writes the Sesam id into the card, so it is overwritten here with the
            // target id.
            pbeaml.Pid = targetPropertyId;

            AddPbeamlOrPbarl(nastran, generateCbar, pbeaml);
        }
        else
        {
            targetPropertyId = multiplexer.GetTargetId(materialId, sesamPropertyId);
        }

        return targetPropertyId;
    }

    private void AddPbeamlOrPbarl(NastranModelWrapper nastran, bool generateCbar, Pbeaml pbeaml)
    {
        if (generateCbar)
        {
            // The PBARL copies the id, material, type, name and dimensions of the PBEAML.
            Pbarl pbarl = PbeamlToPbarl(pbeaml);
            nastran.AddCard(pbarl);
        }
        else
        {
            nastran.AddCard(pbeaml);
        }
    }

    private static void ValidateBeam(Gelmnt1 element, SesamModelWrapper dataContainer)
    {
        Vector3D beamVector = element.GetBeamVector(dataContainer);

        // Null and Undefined both mean the end nodes give no usable direction. Throwing
        // InvalidDataException sends the element to the warn-and-skip handler.
        if (beamVector == Vector3D.Null || beamVector == Vector3D.Undefined)
        {
            throw new InvalidDataException($"FE model is not coherent. Beam vector of beam id {element.IdInternal} is [0, 0, 0].");
        }
    }


    private Pbarl PbeamlToPbarl(Pbeaml pbeaml)
    {
        return new Pbarl(pbeaml.Pid, pbeaml.Mid, pbeaml.Type, pbeaml.AdditionalName, pbeaml.Dim);
    }

    private void ConvertBeamWithNoProfile(Gelmnt1 gelmnt1,
                                          Gbeamg profileProperties,
                                          int externalElementId,
                                          int materialId,
                                          int propertyId,
                                          Vector3D orientation,
                                          Vector3D wa,
                                          Vector3D wb,
                                          NastranModelWrapper nastran)
    {
        // No profile converter applies here, so the node order is kept (flag false) and the
        // orientation passes through unchanged.
        var profileOrientationHolder = new ProfileOrientationHolder(orientation, false);

        // Uses the same id scheme as ConvertProperties, but the card itself is registered through
        // AddPbeamIfNotDefined below.
        propertyId = multiplexer.IsDefined(materialId, propertyId)
            ? multiplexer.GetTargetId(materialId, propertyId)
            : multiplexer.GenerateTargetId(materialId, propertyId);

        OrientedBeam beam =
            ConvertToBeam(gelmnt1, externalElementId, propertyId, profileOrientationHolder, wa, wb);

        nastran.AddCard(new Cbeam(beam));

        // I1 & I2 - from cross-section
        double I1 = profileProperties.IY;
        double I2 = profileProperties.IZ;
        // IYZ fills the PBEAM I12 slot, next to IY for I1 and IZ for I2.
        double I12 = profileProperties.IYZ;

        // J - torsional constant from cross-section
        double J = profileProperties.IX;

        // Add the PBEAM
        var newPbeam = new Pbeam(propertyId, materialId, profileProperties.AREA, I1, I2, I12, J);
        // The first PBEAM registered for a material and property pair fixes its section values.
        nastran.AddPbeamIfNotDefined(newPbeam);
    }

    private OrientedBeam ConvertToBeam(Gelmnt1 gelmnt1, int externalElementId, int propertyId,
        ProfileOrientationHolder orientationVector, Vector3D wa, Vector3D wb)
    {
        // When OrderOfNodes is true the ends are swapped: GA takes node index 1 and GB index 0,
        // and the offsets swap with them, so wb becomes the first offset. Example: nodes [10, 20]
        // with the flag set give GA = target(20) and GB = target(10).
        int ga = orientationVector.OrderOfNodes ? 1 : 0;
        int gb = orientationVector.OrderOfNodes ? 0 : 1;

        // Get internal id for nodes
        int ga1 = GetTargetId(gelmnt1, ga);
        int ga2 = GetTargetId(gelmnt1, gb);

        // Create
        return new OrientedBeam(externalElementId, propertyId, ga1, ga2, orientationVector.BeamOrientation,
                                orientationVector.OrderOfNodes ? wb : wa, orientationVector.OrderOfNodes ? wa : wb);
    }

    private int GetTargetId(Gelmnt1 gelmnt1, int ga)
    {
        // Takes index 0 or 1 into the element's node list and returns the Nastran grid id.
        return nodesNumbering.GetTargetId(gelmnt1.InternalNodes[ga]);
    }
}
