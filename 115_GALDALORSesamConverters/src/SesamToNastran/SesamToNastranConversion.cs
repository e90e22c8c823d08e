/*
 * Drives the conversion of a Sesam object model into a Nastran object model, wrapping the whole
 * run in a license checkout whose release sits in a finally block. The private implementation runs
 * a fixed sequence of steps, each writing into containers of the Nastran model and several reading
 * what earlier steps produced. The node, element and material numbering objects are built in the
 * constructor, shared by reference with most converters, and initialized from the source model
 * before any step runs. A false result means either the license was refused or the progress
 * listener asked for cancellation between steps.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.Services.Licensing;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Constraint;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.MassElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.RigidElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.Isotropic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.ProgressReporting;
using GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.IdentificationData;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Nodes;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sets;
using GALDALOR.Sesam.Converters.SesamToNastran.Contraints;
using GALDALOR.Sesam.Converters.SesamToNastran.Elements;
using GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements;
using GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements.ProfileConverters;
using GALDALOR.Sesam.Converters.SesamToNastran.Elements.RigidElements;
using GALDALOR.Sesam.Converters.SesamToNastran.Loads;
using GALDALOR.Sesam.Converters.SesamToNastran.Materials;
using GALDALOR.Sesam.Converters.SesamToNastran.Nodes;
using IProfileFinder = GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements.IProfileFinder;

namespace GALDALOR.Sesam.Converters.SesamToNastran
{
    public sealed class SesamToNastranConversion
    {
        /// <summary>
        /// Shared list handed to the element converter in the constructor and later to the surface
        /// load step, so element conversion has to run before element loads.
        /// </summary>
        private readonly List<Gelmnt1> notConvertedElements = new List<Gelmnt1>();

        private readonly BeisteConverter beisteConverter;
        private readonly BgravConverter bgravConverter;
        private readonly BoundaryConditionConverter bnbcdConverter;
        private readonly DisplacementConverter bndisplConverter;
        private readonly ElementConverter elementConverter;
        private readonly SesamElementsNumbering elementsNumbering;
        private readonly LoadcasesConverter loadcasesConverter;
        private readonly SesamMaterialNumbering materialNumbering;
        private readonly MisoselConverter misoselConverter;
        private readonly SesamNodesNumbering nodesNumbering;
        private readonly RigidBodyConverter rigidBodyConverter;
        private readonly SurfaceLoadConverter surfaceLoadConverter;

        /// <summary>
        /// The numbering objects are created empty here; ConvertFemToBdfImpl initializes them from
        /// the source model before any converter that holds them is used.
        /// </summary>
        public SesamToNastranConversion()
        {
            nodesNumbering = new SesamNodesNumbering();
            elementsNumbering = new SesamElementsNumbering();
            materialNumbering = new SesamMaterialNumbering();
            surfaceLoadConverter = new SurfaceLoadConverter(nodesNumbering, elementsNumbering);
            beisteConverter = new BeisteConverter(elementsNumbering);
            misoselConverter = new MisoselConverter();
            rigidBodyConverter = new RigidBodyConverter(nodesNumbering, elementsNumbering);
            bnbcdConverter = new BoundaryConditionConverter(nodesNumbering);
            bndisplConverter = new DisplacementConverter(nodesNumbering);
            bgravConverter = new BgravConverter();
            loadcasesConverter = new LoadcasesConverter();
            elementConverter = new ElementConverter(nodesNumbering, elementsNumbering, materialNumbering, notConvertedElements);
        }
        
        /// <summary>
        /// Returns false if the license checkout fails or the conversion stops early; exceptions
        /// from the conversion still reach the caller. The finally block also runs after a failed
        /// checkout, so release is called in that case too.
        /// </summary>
        public bool ConvertFemToBdf(SesamObjectModel oFem, NastranObjectModel oBdf, IProgressListener oProgress, LoggerBase logger)
        {
            try
            {
                if (SesamConvertersLicenseManager.CheckoutLicense(logger, "SES_NAS", false) == false)
                {
                    return false;
                }
            
                if (ConvertFemToBdfImpl(oFem, oBdf, oProgress, logger) == false)
                {
                    return false;
                }
            }
            finally
            {
                SesamConvertersLicenseManager.ReleaseLicense(logger, "SES_NAS");
            }
            return true;
        }

        private bool ConvertFemToBdfImpl(SesamObjectModel femData, NastranObjectModel bdfData, IProgressListener oProgress, LoggerBase logger)
        {
            // The wrapper is given to element conversion, beam line loads and load-case
            // conversion, and its card model is queried for Bndispl cards further down.
            var sesamModelWrapper = new SesamModelWrapper(femData);
            // The task length is 100, and the values passed to UpdateProgress below are absolute
            // positions on that scale, not increments.
            oProgress.StartTask("Conversion.", 100);
            logger += "Starting conversion.";
            
            // Numbering must be initialized before any conversion step runs, because converters
            // receive these shared instances.
            nodesNumbering.Initialize(femData.GetContainer<Gnode>());
            elementsNumbering.Initialiaze(femData.GetContainer<Gelmnt1>());
            materialNumbering.Initialize(femData.GetCards<IMaterial>());

            oProgress.UpdateProgress("Converting Nodes. ", 35);
            logger += "Converting Nodes.";
            // Cancellation is only checked between steps, so a step that has started runs to
            // completion, and a cancelled run returns false with the Nastran model partly filled.
            if (oProgress.CancelRequested)
            {
                return false;
            }

            new NodeConverter().ConvertNodeCoordinates(femData.GetContainer<Gnode>(), femData.GetContainer<Gcoord>(), bdfData.GetContainer<Grid>());

            oProgress.UpdateProgress("Converting elements and beams. ", 40);
            if (oProgress.CancelRequested)
            {
                return false;
            }

            // One finder per supported cross-section card type, each pairing that type's container
            // with a converter; element conversion receives the list to resolve beam profiles.
            List<IProfileFinder> finders = new List<IProfileFinder>
                                               {
                                                   new ProfileFinder<Gbox>(femData.GetContainer<Gbox>(), new GboxProfileConverter()),
                                                   new ProfileFinder<Giorh>(femData.GetContainer<Giorh>(), new GiorhProfileConverter()),
                                                   new ProfileFinder<Gusyi>(femData.GetContainer<Gusyi>(), new GusyiProfileConverter()),
                                                   new ProfileFinder<GLSEC>(femData.GetContainer<GLSEC>(), new GlsecProfileConverter()),
                                                   new ProfileFinder<GCHAN>(femData.GetContainer<GCHAN>(), new GchanProfileConverter()),
                                                   new ProfileFinder<Gpipe>(femData.GetContainer<Gpipe>(), new GpipeProfileConverter()),
                                                   new ProfileFinder<Gbarm>(femData.GetContainer<Gbarm>(), new GbarmProfileConverter())
                                               };

            logger += "Converting beams and surface Elements.";
            // Fills the Nastran element containers that the shell-material step near the end
            // reads.
            elementConverter.ConvertElementGeometry(femData, sesamModelWrapper, bdfData, finders, oProgress, logger);

            oProgress.UpdateProgress("Converting Rigid body Elements. ", 45);
            logger += "Converting Rigid body Elements.";
            if (oProgress.CancelRequested)
            {
                return false;
            }

            rigidBodyConverter.ConvertRigidBodyElement(femData.GetContainer<Bldep>(),
                                                       bdfData.GetContainer<Rbe2>(),logger);

            oProgress.UpdateProgress("Converting Beam Loads. ", 50);
            logger += "Converting Beam Loads.";
            if (oProgress.CancelRequested)
            {
                return false;
            }

            var beamLineLoadConverter = new BeamLineLoadConverter(elementsNumbering);
            beamLineLoadConverter.ConvertBeamLineLoad(femData.GetContainer<Beload1>(), sesamModelWrapper,
                                                      bdfData.GetContainer<Pload1>(), logger);
            
            oProgress.UpdateProgress("Converting Element Loads. ", 55);
            if (oProgress.CancelRequested)
            {
                return false;
            }

            logger += "Converting Element Loads.";
            surfaceLoadConverter.ConvertElementLoad(femData.GetContainer<Beuslo>(), bdfData.GetContainer<Pload4>(), bdfData.GetContainer<Cpenta>(), bdfData.GetContainer<Chexa>(), bdfData.GetContainer<Ctetra>(), notConvertedElements, oProgress, logger);

            // This step and the rigid body step both report 55 again, so the bar stays put across
            // the element, gravity and rigid body load steps.
            oProgress.UpdateProgress("Converting Gravity Loads. ", 55);
            if (oProgress.CancelRequested)
            {
                return false;
            }

            // True when the source model has at least one Bndispl card; the load-case converter
            // receives this flag.
            bool hasConvertedBndispl = sesamModelWrapper.CardBasedObjectModel.GetContainer<Bndispl>().Any();

            // The subcases are stored in SubcaseAllCards before gravity and temperature
            // conversion, which both take that list, and are later used to choose the SPC ids for
            // boundary conditions.
            var subcases = loadcasesConverter.ConvertLoadcases(sesamModelWrapper, bdfData, hasConvertedBndispl);
            bdfData.SubcaseAllCards.AddRange(subcases);
            logger += "Converting Gravity Loads.";
            bgravConverter.ConvertGravityLoad(femData.GetContainer<Bgrav>(), bdfData.SubcaseAllCards, bdfData.GetContainer<Load>(), bdfData.GetContainer<Grav>());

            oProgress.UpdateProgress("Converting Rigid Body Loads. ", 55);
            if (oProgress.CancelRequested)
            {
                return false;
            }

            new RigibBodyLoadsConverter().ConvertRigidBodyLoad(femData.GetContainer<Brigac>(), femData.GetContainer<Brigdi>(), femData.GetContainer<Brigve>(), bdfData.GetContainer<Rforce>(),logger);

            oProgress.UpdateProgress("Converting Nodal Loads. ", 60);
            if (oProgress.CancelRequested)
            {
                return false;
            }

            logger += "Converting Nodal Loads.";
            var nodalLoadConverter = new NodalLoadConverter(nodesNumbering);
            nodalLoadConverter.ConvertNodalLoad(femData.GetContainer<Bnload>(), bdfData.GetContainer<Force>(),
                                                bdfData.GetContainer<Moment>());
            
            var pointMassConverter = new PointMassConverter(nodesNumbering, elementsNumbering);
            // Point masses have no progress update or cancellation check of their own and run
            // straight after nodal loads.
            pointMassConverter.ConvertNodalPointMasses(femData.GetContainer<Bnmass>(),bdfData.GetContainer<Conm1>());
            
            oProgress.UpdateProgress("Converting Boundary Conditions. ", 62);
            if (oProgress.CancelRequested)
            {
                return false;
            }

            // Runs before ConvertBoundaryConditions, in the same cancellation window.
            BntrcosConverter.ConvertBntrcosCards(femData, bdfData);
            ConvertBoundaryConditions(femData, bdfData, subcases, logger);

            oProgress.UpdateProgress("Converting thickness and material definition. ", 65);
            if (oProgress.CancelRequested)
            {
                return false;
            }
            
            logger += "Converting thickness and material definition.";
            
            // Collects the four shell element kinds into one list typed as ElementWithProperty so
            // the anisotropic shell material step can treat them together; it depends on element
            // conversion having filled these containers.
            var elementsWithMaterial = bdfData.GetContainer<Cquad4>().Cast<ElementWithProperty>().ToList();
            elementsWithMaterial.AddRange(bdfData.GetContainer<Cquad8>());
            elementsWithMaterial.AddRange(bdfData.GetContainer<Ctria3>());
            elementsWithMaterial.AddRange(bdfData.GetContainer<Ctria6>());

            // Isotropic materials are written to Mat1; anisotropic shell materials additionally
            // touch Pshell, the shell elements and Cord2R, while solid ones produce Mat9.
            misoselConverter.ConvertAll(femData.GetContainer<Misosel>(), bdfData.GetContainer<Mat1>());
            AnisotropicMaterialCoverter.ConvertAnisotropicShellMaterial(femData.GetContainer<Morsmel>(),
                                                                        bdfData.GetContainer<Pshell>(), elementsWithMaterial,
                                                                        bdfData.GetContainer<Mat2>(), bdfData.GetContainer<Cord2R>(), logger);

            AnisotropicMaterialCoverter.ConvertAnisotropicSolidMaterial(femData.GetContainer<Morssol>(), bdfData.GetContainer<Mat9>(), logger);

            oProgress.UpdateProgress("Converting Set to Groups. ", 70);
            logger += "Converting Set to Groups.";
            if (oProgress.CancelRequested)
            {
                return false;
            }

            var setConverter = new SetConverter(nodesNumbering, elementsNumbering);
            setConverter.ConvertSetToGroup(femData.GetContainer<Tdsetnam>(), femData.GetContainer<Gsetmemb>(), bdfData.GroupCards);

            // Temperature loads run last with no cancellation check before them and add to the
            // same SubcaseAllCards and Load containers used by gravity conversion.
            beisteConverter.ConvertBeamAndElementTemperature(femData.GetContainer<Beiste>(), bdfData.SubcaseAllCards,
                                                             bdfData.GetContainer<Load>(), bdfData.GetContainer<Temprb>(), bdfData.GetContainer<Tempp1>(),
                                                             logger);

            // FinishTask is reached only on the success path; every early return for cancellation
            // skips it.
            oProgress.FinishTask();
            return true;
        }

        /// <summary>
        /// Converts degree-of-freedom coordinate systems, fixed boundary conditions and prescribed
        /// displacements, in that order.
        /// </summary>
        private void ConvertBoundaryConditions(SesamObjectModel femData, NastranObjectModel bdfData,
                                               IEnumerable<Subcase> subcases, LoggerBase logger)
        {
            logger += "Converting Boundary Conditions.";
            // Works on the Grid cards already produced by node conversion, so it must run after
            // that step.
            BndofConverter.ConvertCoordinateSystemsForBoundaryConditions(femData.GetContainer<Bndof>(),bdfData.GetContainer<Grid>(), nodesNumbering);

            // Boundary conditions are collected in a local list first, not written straight into
            // the output container.
            var spc1s = new List<Spc1>();
            bnbcdConverter.ConvertBoundaryCondition(femData.GetContainer<Bnbcd>(), spc1s,
                                                    bdfData.GetContainer<Csupext>(), logger);
            // A copy of the collected SPC1 cards is made for each distinct SPC id the subcases
            // reference; for subcases with SPC ids 1, 1 and 2, two copies are written, one for set
            // 1 and one for set 2. With no subcases, nothing is copied.
            var usedSetIds = subcases.Select(subcase => subcase.SPC).Distinct();
            foreach (var spcId in usedSetIds) 
            {
                bnbcdConverter.CopySpc1sToSet(spc1s, spcId, bdfData.GetContainer<Spc1>());
            }
            // Prescribed displacements become Spcd cards, independent of the SPC ids chosen above.
            bndisplConverter.ConvertBndispl(femData.GetContainer<Bndispl>(), bdfData.GetContainer<Spcd>(), logger);
        }
    }
}
