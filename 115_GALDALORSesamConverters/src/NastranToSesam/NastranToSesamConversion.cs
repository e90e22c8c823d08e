/*
 * Converts a parsed Nastran bulk-data model into a Sesam SIF model while a license is checked out.
 * The SIF card containers are filled in a fixed sequence: nodes and elements, external-id
 * adjustment, coordinate systems, loads, boundary conditions, thicknesses and materials, then
 * groups as sets. Each run builds shared numbering objects for nodes, elements, loads and
 * generated ids, and hands the same instances to every card converter so they agree on internal
 * numbers. Progress is reported at each stage, and a cancel request seen at a checkpoint makes the
 * run return false. An InvalidOperationException raised during the run is logged as an error and
 * returned as false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Licensing;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.NastranToSesam.Constraint;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements.Base;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements.Cbar;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements.Cbeam;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements.Crod;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.MassElements;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.RigidElements;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.ScalarBushingElements;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.SolidElements;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.NastranToSesam.Geometry;
using GALDALOR.Sesam.Converters.NastranToSesam.Loads;
using GALDALOR.Sesam.Converters.NastranToSesam.Materials.Isotropic;
using GALDALOR.Sesam.Converters.NastranToSesam.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.ProgressReporting;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.MassElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.RigidElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.ScalarBushingElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.Isotropic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.Ses;
using GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.IdentificationData;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Nodes;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sets;
using GALDALOR.Sesam.Converters.Sesam.Sif.Transformation;

namespace GALDALOR.Sesam.Converters.NastranToSesam
{
    /// <summary>
    /// This class handles the conversions from NASTRAN to SIF
    /// </summary>
    public sealed class NastranToSesamConversion
    {
        /// <summary>
        /// Largest number of internal ids one Gsetmemb record takes in ConvertSetGroup before it is
        /// added and a new member list starts. A full record gets NFIELD 1019 + 5 = 1024.
        /// </summary>
        private const int GSET_MAX_MEMBERS = 1019;

        /// <summary>
        /// One list instance handed to the LoadAggregator, LoadNumbering and LoadFactorFinder of a
        /// run, so all three work on the same load-case connections. It is cleared at the start of
        /// every run, so a reused instance starts empty.
        /// </summary>
        private readonly List<LoadCaseConnector> loadCombinationsList;

        /// <summary>
        /// The converter fields stay null until InitializeConverters runs inside a conversion. Each
        /// run replaces them with new instances wired to that run's numbering objects.
        /// </summary>
        private IElementConverter<Cbar> cbarConverter;
        private IElementConverter<Cbeam> cbeamConverter;
        private ChexaConverter chexaConverter;
        private CmassConverter cmassConverter;
        private Conm1Converter conm1Converter;
        private Conm2Converter conm2Converter;
        private CpentaConverter cpentaConverter;
        private Cquad4Converter cquad4Converter;
        private Cquad8Converter cquad8Converter;
        private IElementConverter<Crod> crodConverter;
        private CtetraConverter ctetraConverter;
        private Ctria3Converter ctria3Converter;
        private Ctria6Converter ctria6Converter;
        /// <summary>
        /// Element numbering shared by the element, load, temperature and set steps of a run.
        /// ConvertSetGroup reads internal element numbers from it.
        /// </summary>
        private ElementsNumbering elementsNumbering;
        private FixedBoundaryConditionsConverter fixedBoundaryConditionsConverter;
        private ForceConverter forceConverter;
        private GravConverter gravConverter;
        private GridPointConverter gridPointConverter;
        private LoadAggregator loadAggregator;
        private LoadCaseNameConverter loadCaseNameConverter;
        private LoadFactorFinder loadFactorFinder;
        private LoadNumbering loadNumbering;
        private Mat1Converter mat1Converter;
        private Mat2Converter mat2Converter;
        private Mat9Converter mat9Converter;
        private MomentConverter momentConverter;
        /// <summary>
        /// Node numbering built from the Grid cards and the coordinate-system provider. The
        /// super-element and set steps map external grid ids through it and treat a result of zero
        /// or less as not found.
        /// </summary>
        private NastranNodes nodesNumbering;
        private Pload1Converter pload1Converter;
        private Pload4Converter pload4Converter;
        private Rbe1Converter rbe1Converter;
        private Rbe2Converter rbe2Converter;
        private Rbe3Converter rbe3Converter;
        private RforceConverter rforceConverter;
        private ScalarSpringConverter scalarSpringConverter;
        private TempConverter tempConverter;
        private TempdConverter tempdConverter;
        private Tempp1Converter tempp1Converter;
        private TemprbConverter temprbConverter;
        /// <summary>
        /// Seeded with the highest element number and the highest Mat1, Pshell or Celas1 number of
        /// the input, then passed to the three mass converters.
        /// </summary>
        private WarpedGeneratorOfIds warpedGeneratorIds;

        /// <summary>
        /// Constructs a new instance of the NastranToSesamConversion class
        /// </summary>
        public NastranToSesamConversion()
        {
            // Only the load-combination list is created here; the numbering objects and converters
            // are built fresh inside each conversion run.
            loadCombinationsList = new List<LoadCaseConnector>();
        }

        /// <summary>
        /// Perform conversion from NasObjectModel to SIF FEMObjectModel
        /// </summary>
        /// <param name="nom">Source NastranObject Model to be converted</param>
        /// <param name="som">Destination FEMObjectModel</param>
        /// <param name="eid">Sets the starting external element number for the first element converted.</param>
        /// <param name="egap">Reserves some space for external element numbers in internal numbering.</param>
        /// <param name="nid">Sets the external node number for the first node converted from Nastran to Sif in the output to the SIF file.</param>
        /// <param name="ngap">Resevers space for external node numbers in the internal numbering.</param>
        /// <param name="pid">Specifies the first external thickness number for the output to the SIF File.</param>
        /// <param name="boundaryConditionSet">Sub-case to convert.</param>
        /// <param name="progress">ProgressListener posting incremental progress</param>
        /// <param name="logger">An output sink to which unexpected conversion results are logged</param>
        public bool ConvertBdfToFem(NastranObjectModel nom, SesamObjectModel som, int? eid, bool egap, int? nid,
            bool ngap, int? pid, BoundaryConditionSet boundaryConditionSet, IProgressListener progress, LoggerBase logger)
        {
            // The finally below runs on every exit path: a failed checkout, a false result, or an
            // exception escaping the conversion. In each case ReleaseLicense is called.
            try
            {
                // License Checking
                if (!SesamConvertersLicenseManager.CheckoutLicense(logger, "NAS_SES", false))
                {
                    return false;
                }

                // A false from the implementation, whether from a cancel request or a caught
                // InvalidOperationException, is passed straight to the caller.
                if (!ConvertBdfToFemImpl(nom, som, eid, egap, nid, ngap, pid, boundaryConditionSet, progress, logger))
                {
                    return false;
                }
            }
            finally
            {
                SesamConvertersLicenseManager.ReleaseLicense(logger, "NAS_SES");
            }

            return true;
        }

        /// <summary>
        /// Does the actual conversion; it runs only while the license is held by ConvertBdfToFem
        /// and reports its own failures as false.
        /// </summary>
        private bool ConvertBdfToFemImpl(NastranObjectModel oBdf, SesamObjectModel oFem, int? eid, bool egap, int? nid,
            bool ngap, int? pid,
            BoundaryConditionSet subCaseFile,
            IProgressListener oProgress, LoggerBase logger)
        {
            // The task is sized to 100, so the UpdateProgress values passed later read as
            // percentages. FinishTask is reached only when every stage has succeeded.
            oProgress.StartTask("Converting Nastran to Sif. ", 100);

            try
            {
                var nastranWrapper = new NastranModelWrapper(oBdf);
                // Cleared before the LoadAggregator below is built on it, so load cases from an
                // earlier run on this instance cannot leak into this one.
                loadCombinationsList.Clear();
                oProgress.UpdateProgress(10);
                logger += "Started converting.";

                loadAggregator = new LoadAggregator(loadCombinationsList);
                // The combined id list found for the chosen subcase overwrites SpcIds on the
                // caller's BoundaryConditionSet. The same object is then passed to the load,
                // boundary-condition and load-case-name steps below.
                loadAggregator.IdentifySubCase(subCaseFile.SubcasesIds, subCaseFile.Id, oBdf, out var combinedList);
                subCaseFile.SpcIds = combinedList;

                // These numbering objects must exist before InitializeConverters, because each
                // converter receives them through its constructor. Creating them later would hand
                // converters null or the previous run's objects.
                nodesNumbering = new NastranNodes(oBdf.GetContainer<Grid>(), nastranWrapper.CoordinateSystemProvider);
                loadNumbering = new LoadNumbering(loadCombinationsList);
                loadFactorFinder = new LoadFactorFinder(loadCombinationsList);
                elementsNumbering = new ElementsNumbering();

                // The two maxima found here are stored on the WarpedGeneratorOfIds that the mass
                // converters receive.
                var lastExternalElementNumber = GetHighestElementNumber(oBdf.GetListsWithCards<IElementCard>());
                var lastExternalMaterialNumber =
                    CheckHighestMaterialNumber(oBdf.GetContainer<Mat1>(), oBdf.GetContainer<Pshell>(),
                        oBdf.GetContainer<Celas1>());
                // Must be created before InitializeConverters, which passes it to the mass
                // converters.
                warpedGeneratorIds = new WarpedGeneratorOfIds
                {
                    LastExternalElementNumber = lastExternalElementNumber,
                    LastMaterialId = lastExternalMaterialNumber
                };

                InitializeConverters(oBdf, nastranWrapper.CoordinateSystemProvider, logger);
                // Besides filling SIF nodes and elements, this yields three tables for the load
                // step: a Gnode lookup by internal id, element id to SIF element type, and element
                // id to the node count recorded for it.
                ConvertNodesAndElements(oBdf, nodesNumbering.UniqueGrids, oFem, oProgress, logger, nastranWrapper, out var nodeLookup, out var elementIdAndTypes, out var otherData);

                // External element ids are renumbered when a start number is given or when no gap
                // is reserved; eid null with egap true skips it. This must follow element
                // conversion, because it works on the first Gelmnt1 list filled there.
                if ((eid != null || egap == false))
                {
                    ExternalIdAdjuster.AdjustExternalIds(oFem.GetListsWithCards<Gelmnt1>()[0], "Element", eid, egap);
                }

                // Same rule for nodes: a given nid or ngap false triggers renumbering of the first
                // Gnode list.
                if ((nid != null || ngap == false))
                {
                    ExternalIdAdjuster.AdjustExternalIds(oFem.GetListsWithCards<Gnode>()[0], "Node", nid, ngap);
                }

                ConvertCoordinateSystems(oBdf, oFem);

                // Loads
                if (!ConvertLoads(oBdf, oFem, subCaseFile, oProgress, logger, nastranWrapper.CoordinateSystemProvider, otherData, elementIdAndTypes, nodeLookup))
                {
                    return false;
                }

                // Boundary Conditions
                if (!ConvertBoundaryConditions(oBdf, oFem, subCaseFile, oProgress, ref logger))
                {
                    return false;
                }

                // Thickness & Materials
                ConvertThicknessAndMaterials(oBdf, oFem, logger);

                if (!ConvertGroups(oBdf, oFem, oProgress, ref logger))
                {
                    return false;
                }

                // The warning about unsupported systems is logged only after every stage that uses
                // the provider has run.
                LogUnsupportedCoordinteSystems(nastranWrapper.CoordinateSystemProvider, logger);
                // Load-case names are written last, into the Tdload container, through a converter
                // built on the same LoadNumbering as the load converters.
                loadCaseNameConverter.ConvertLoadCaseNames(oBdf.SubcaseAllCards, subCaseFile,
                    oFem.GetContainer<Tdload>());
                oProgress.FinishTask();
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is turned into a logged false. Other exception
                // types leave this method and reach the caller after the finally in
                // ConvertBdfToFem releases the license.
                logger.Error(this, "{0}", ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts each Cord2R card, by its CID, into a Bntrcos transformation card in the SIF
        /// model. No other coordinate card type is read here.
        /// </summary>
        private static void ConvertCoordinateSystems(NastranObjectModel oBdf, SesamObjectModel oFem)
        {
            var cordConverter = new CoordinateSystemConverter();
            var bntrcoses = oFem.GetContainer<Bntrcos>();
            var cord2Rs = oBdf.GetCards<Cord2R>();

            foreach (var cord2R in cord2Rs)
            {
                cordConverter.ConvertCordinateSystem(oBdf, cord2R.CID, bntrcoses);
            }
        }

        private void LogUnsupportedCoordinteSystems(NastranCoordinateSystemProvider coordinateSystemProvider,
            LoggerBase logger)
        {
            var ids = coordinateSystemProvider.GetIdsOfNotSupportedCoordinateSytems();
            var builder = new System.Text.StringBuilder();
            // Each id is followed by ", ", so ids 5 and 7 give "5, 7, ". With no ids the message
            // stays empty and no warning is logged.
            foreach (var id in ids)
            {
                builder.Append(id);
                builder.Append(", ");
            }

            var message = builder.ToString();
            if (!string.IsNullOrEmpty(message))
            {
                logger.Warn(this,
                    "Unsupported coordinate systems have been detected during the conversion. \n" +
                    "Those are ignored by the converter and all the related cards are interpreted \n" +
                    "as if defined in the global coordinate system. Detected Cid are: " + message);
            }
        }

        /// <summary>
        /// Cancel is checked after the 90% update and before any set is written. Returning false
        /// ends the run without FinishTask. The logger is passed by ref so the value produced by +=
        /// reaches the caller.
        /// </summary>
        private bool ConvertGroups(NastranObjectModel oBdf, SesamObjectModel oFem, IProgressListener oProgress,
            ref LoggerBase logger)
        {
            oProgress.UpdateProgress("Converting Group to Set.", 90);
            logger += "Converting Group to Set.";
            if (oProgress.CancelRequested) return false;

            ConvertSetGroup(oBdf.GroupCards, oFem.GetContainer<Tdsetnam>(), oFem.GetContainer<Gsetmemb>());
            return true;
        }

        /// <summary>
        /// Every converter built here captures numbering objects that ConvertBdfToFemImpl creates
        /// before this call. The Initialize calls do not use each other's results.
        /// </summary>
        private void InitializeConverters(NastranObjectModel oBdf, ICoordinateSystemProvider provider, LoggerBase logger)
        {
            InitializeGridConverter();
            InitializeConstraintConverter(logger, provider);
            InitializeSolidElementsConverter();
            InitializeScalarBushingConverter();
            InitializeCtriaConverter();
            InitializeCquadConverter();
            InitializeBeamConverters();
            InitializeMassConverter();
            InitializeRigidBodyConverter(logger);
            InitializeTemperatureDependent(oBdf);
            InitializeMaterialConverter();
            InitializeLoadConverter();
            InitializeLoadCaseNameConverter();
        }

        private void InitializeLoadCaseNameConverter()
        {
            loadCaseNameConverter = new LoadCaseNameConverter(loadNumbering);
        }

        /// <summary>
        /// Default temperatures go to Bntemp together with the Gnode list. Temp, Tempp1 and Temprb
        /// results all append to the single Beiste container, in that order. Tempp1 also needs the
        /// per-element node counts from GetDetailsForSurfaceAndSolidElements.
        /// </summary>
        private void ConvertTempretures(ICardProvider nastranCardProvider, SesamObjectModel oFem, LoggerBase logger,
            SortedDictionary<int,int> numberOfNodesInElement)
        {
            tempdConverter.ConvertDefaultTemperature(nastranCardProvider.GetContainer<Tempd>(),
                oFem.GetContainer<Bntemp>(), oFem.GetContainer<Gnode>(), logger);
            oFem.GetContainer<Beiste>().AddRange(
                tempConverter.ConvertTemp(nastranCardProvider.GetContainer<Temp>()));
            tempp1Converter.ConvertPlateTemperature(nastranCardProvider.GetContainer<Tempp1>(), numberOfNodesInElement, oFem.GetContainer<Beiste>());
            temprbConverter.ConvertBeamTemperature(nastranCardProvider.GetContainer<Temprb>(), oFem.GetContainer<Beiste>());
        }

        /// <summary>
        /// Mat1, Mat2 and Mat9 conversions all write into the one Tdmater container. Mat9 also
        /// receives Cord3g cards and the Bntrcos container that ConvertCoordinateSystems has
        /// already filled.
        /// </summary>
        private void ConvertThicknessAndMaterials(NastranObjectModel oBdf, SesamObjectModel oFem, LoggerBase logger)
        {
            logger += "Converting Thickness and material definition.";
            // One GELTH per Pshell, keyed by the Pshell Pid.
            ConvertPlateThick(oBdf.GetContainer<Pshell>(), oFem.GetContainer<GELTH>());
            mat1Converter.ConvertAll(oBdf.GetContainer<Mat1>(), oFem.GetContainer<Misosel>(), oFem.GetContainer<Tdmater>(), logger);
            mat2Converter.ConvertAnisotropicShellMaterial(oBdf.GetContainer<Mat2>(), oFem.GetContainer<Morsmel>(), oFem.GetContainer<Mtrmel>(), oFem.GetContainer<Tdmater>(), logger);
            mat9Converter.ConvertAnisotropicSolidMaterial(oBdf.GetContainer<Mat9>(), oBdf.GetContainer<Cord3g>(), oFem.GetContainer<Morssol>(), oFem.GetContainer<Bntrcos>(), oFem.GetContainer<Mtrsol>(),
                oFem.GetContainer<Tdmater>(), logger);
            scalarSpringConverter.ConvertAll(oFem, oBdf.GetContainer<Celas1>(), oBdf.GetContainer<Pelas>(), oFem.GetContainer<Mshglsp>(), oFem.GetContainer<Mgsprng>(), oFem.GetContainer<Gelmnt1>(),
                oFem.GetContainer<Gelref1>());
        }

        /// <summary>
        /// Two cancel checkpoints bracket the constraint and super-element conversion. The 80%
        /// update announces the next stage, thickness and materials, which has no checkpoint of its
        /// own.
        /// </summary>
        private bool ConvertBoundaryConditions(NastranObjectModel oBdf, SesamObjectModel oFem,
            BoundaryConditionSet subCaseFile, IProgressListener oProgress, ref LoggerBase logger)
        {
            oProgress.UpdateProgress("Converting Boundary Conditions. ", 70);
            if (oProgress.CancelRequested) return false;

            logger += "Converting Boundary Conditions.";
            fixedBoundaryConditionsConverter.ConvertBoundaryConditions(oBdf, oFem, subCaseFile);
            // Csupext nodes become Bnbcd cards after the fixed constraint converter has run.
            ConvertSuperElementNodes(oBdf.GetContainer<Csupext>(), oFem.GetContainer<Bnbcd>());
            oProgress.UpdateProgress("Thickness and material definition. ", 80);
            if (oProgress.CancelRequested) return false;
            return true;
        }

        private bool ConvertLoads(NastranObjectModel nastranCardSource,
            SesamObjectModel sesamObjectModel, BoundaryConditionSet boundaryConditionSet,
            IProgressListener progressListener, LoggerBase logger,
            ICoordinateSystemProvider coordinateSystemProvider,
            SortedDictionary<int, int> numberOfNodesInElement, SortedDictionary<int, int> elementIdAndTypes,
            CardsLookupCache<int, Gnode> nodeLookup)
        {
            // Pload1 beam loads are converted before this method's first progress update, so a
            // cancel request can only stop the run after they are written.
            pload1Converter.ConvertBeamLoad(nastranCardSource.GetContainer<Pload1>(), nastranCardSource.GetContainer<Cbar>(), nastranCardSource.GetContainer<Cbeam>(),
                nastranCardSource.GetContainer<Grid>(), boundaryConditionSet, sesamObjectModel.GetContainer<Beload1>(), logger);
            progressListener.UpdateProgress("Element Loads. ", 35);
            if (progressListener.CancelRequested) return false;
            logger += "Converting Element Loads.";
            // Element pressure loads need the node counts and element types gathered before
            // element conversion, keyed by Eid.
            pload4Converter.ConvertAll(nastranCardSource.GetContainer<Pload4>(), nastranCardSource.GetContainer<Grid>(), boundaryConditionSet, numberOfNodesInElement, elementIdAndTypes, sesamObjectModel.GetContainer<Beuslo>(),
                progressListener, coordinateSystemProvider, logger);
            progressListener.UpdateProgress("Gravity Loads.", 40);
            if (progressListener.CancelRequested) return false;
            logger += "Converting Gravity Loads.";
            gravConverter.ConvertLoads(nastranCardSource.GetContainer<Grav>(), sesamObjectModel.GetContainer<Bgrav>(), coordinateSystemProvider);
            rforceConverter.ConvertRigidBodyLoad(nastranCardSource.GetContainer<Rforce>(), nastranCardSource.GetContainer<Grid>(), sesamObjectModel.GetContainer<Brigac>(), sesamObjectModel.GetContainer<Brigdi>(),
                sesamObjectModel.GetContainer<Brigve>(), coordinateSystemProvider, logger);
            progressListener.UpdateProgress("Nodal Loads. ", 55);
            if (progressListener.CancelRequested) return false;
            logger += "Converting Nodal Loads.";
            // Force and Moment both write into the same Bnload container.
            forceConverter.ConvertLoads(nastranCardSource.GetContainer<Force>(), sesamObjectModel.GetContainer<Bnload>(), coordinateSystemProvider, logger);
            momentConverter.ConvertLoads(nastranCardSource.GetContainer<Moment>(), sesamObjectModel.GetContainer<Bnload>(), coordinateSystemProvider, logger);
            ConvertTempretures(nastranCardSource, sesamObjectModel, logger, numberOfNodesInElement);

            // Must come after every load converter has written its cards. It works over the whole
            // SIF model using the Gnode lookup built during node conversion.
            LoadsDofUpdater.UpdateDofOnLoads(sesamObjectModel, nodeLookup);
            return true;
        }

        private void ConvertNodesAndElements(NastranObjectModel oBdf, IList<Grid> uniqueGrids, SesamObjectModel oFem, IProgressListener oProgress, LoggerBase logger, NastranModelWrapper nastranWrapper, out CardsLookupCache<int, Gnode> nodeLookup, out SortedDictionary<int, int> elementIdAndTypes,
            out SortedDictionary<int, int> numberOfNodesInElement)
        {
            // Computed from the Nastran cards before any SIF element exists. Eid keys must be
            // unique across all seven lists, because SortedDictionary.Add throws ArgumentException
            // on a repeated key.
            numberOfNodesInElement =
                GetDetailsForSurfaceAndSolidElements(oBdf.GetContainer<Ctria3>(), oBdf.GetContainer<Ctria6>(),
                    oBdf.GetContainer<Cquad4>(), oBdf.GetContainer<Cquad8>(), oBdf.GetContainer<Ctetra>(),
                    oBdf.GetContainer<Cpenta>(), oBdf.GetContainer<Chexa>(), out elementIdAndTypes);
            // Writes constant Slevel, Seltyp and Selmod values to the model's Ident card.
            ConvertSuperElementLevel(oFem._arIDENT);
            oProgress.UpdateProgress("Nodes.", 5);
            logger += "Converting Nodes.";
            gridPointConverter.ConvertNodeCoordinates(uniqueGrids, oBdf.GetContainer<Grid>(),
                oFem.GetContainer<Gnode>(), oFem.GetContainer<Gcoord>(), nastranWrapper.CoordinateSystemProvider, logger);
            // Built only after node conversion, so it indexes the filled Gnode list by IdInternal.
            // The shell element converters and the load step use it.
            nodeLookup = new CardsLookupCache<int, Gnode>(oFem.GetContainer<Gnode>(), (nodeItem => nodeItem.IdInternal));
            // Pshell cards indexed by Pid, shared by the four shell element converters below.
            var triaQuadDictionary = new CardsLookupCache<int, Pshell>(oBdf.GetContainer<Pshell>() , (nodeItem => nodeItem.Pid));
            logger += "Converting Node masses.";
            // Mass elements are converted before line elements; all three mass converters share
            // the Gelmnt1, Gelref1 and Mgmass containers.
            conm1Converter.ConvertCoupledMassElements(oBdf.GetContainer<Conm1>(), oFem.GetContainer<Gelmnt1>(), oFem.GetContainer<Gelref1>(), oFem.GetContainer<Mgmass>(), nastranWrapper.CoordinateSystemProvider, logger);
            conm2Converter.ConvertLumpedMassElements(oBdf.GetContainer<Conm2>(), oFem.GetContainer<Gelmnt1>(), oFem.GetContainer<Gelref1>(), oFem.GetContainer<Mgmass>(), nastranWrapper.CoordinateSystemProvider, logger);
            cmassConverter.ConvertGroundedMassElements(oBdf.GetContainer<Cmass1>(), oBdf.GetContainer<Cmass2>(), oBdf.GetContainer<Pmass>(), oFem.GetContainer<Gelmnt1>(), oFem.GetContainer<Gelref1>(), oFem.GetContainer<Mgmass>(), logger);
            oProgress.UpdateProgress("Rod, Bars and Beams. ", 15);
            logger += "Converting Rod, Bars and Beams.";
            // Line elements are converted one card at a time through ElementConverter instances
            // that hold the property converters set up in InitializeBeamConverters.
            foreach (var crod in (List<Crod>)oBdf.GetContainer<Crod>())
            {
                crodConverter.ConvertElement(crod, oBdf, oFem, nodesNumbering, logger);
            }
            foreach (var cbar in (List<Cbar>)oBdf.GetContainer<Cbar>())
            {
                cbarConverter.ConvertElement(cbar, oBdf, oFem, nodesNumbering, logger);
            }

            foreach (var cbeam in (List<Cbeam>)oBdf.GetContainer<Cbeam>())
            {
                cbeamConverter.ConvertElement(cbeam, oBdf, oFem, nodesNumbering, logger);
                
            }
            oProgress.UpdateProgress("Surface elements. ", 20);
            logger += "Converting surface Elements.";
            // Shell elements are converted a whole list at a time, using the Pshell lookup and the
            // node lookup; only Quad4 also receives the progress listener.
            ctria3Converter.ConvertCtria3Elements(oBdf.GetContainer<Ctria3>(), triaQuadDictionary, oFem.GetContainer<Gelmnt1>(),
                oFem.GetContainer<Gelref1>(), nodeLookup);
            ctria6Converter.ConvertCtria6Elements(oBdf.GetContainer<Ctria6>(), triaQuadDictionary, oFem.GetContainer<Gelmnt1>(),
                oFem.GetContainer<Gelref1>(), nodeLookup);
            cquad4Converter.ConvertQuad4Elements(oBdf.GetContainer<Cquad4>(), triaQuadDictionary,
                oFem.GetContainer<Gelmnt1>(), oFem.GetContainer<Gelref1>(), nodeLookup, oProgress);
            cquad8Converter.ConvertQuad8Elements(oBdf.GetContainer<Cquad8>(), triaQuadDictionary,
                oFem.GetContainer<Gelmnt1>(), oFem.GetContainer<Gelref1>(), nodeLookup);
            // Solid elements read Psolid and Grid cards directly instead of going through the
            // lookups.
            ctetraConverter.ConvertTetraElements(oBdf.GetContainer<Ctetra>(), oBdf.GetContainer<Psolid>(),
                oBdf.GetContainer<Grid>(), oFem.GetContainer<Gelmnt1>(), 
                oFem.GetContainer<Gelref1>(), logger);
            cpentaConverter.ConvertPentaElements(oBdf.GetContainer<Cpenta>(), oBdf.GetContainer<Psolid>(),
                oBdf.GetContainer<Grid>(), oFem.GetContainer<Gelmnt1>(), oFem.GetContainer<Gelref1>(), logger);
            chexaConverter.ConvertHexaElements(oBdf.GetContainer<Chexa>(), oBdf.GetContainer<Psolid>(),
                oBdf.GetContainer<Grid>(), oFem.GetContainer<Gelmnt1>(), oFem.GetContainer<Gelref1>(), logger);
            oProgress.UpdateProgress("Rigid body Elements. ", 25);
            logger += "Converting Rigid body Elements.";
            // Only RBE2 cards are converted here. Their Bldep cards are gathered into one list and
            // then added to the model in one call.
            rbe2Converter.ConvertAll(oBdf.GetContainer<Rbe2>(), out var rbe2Bldeps);
            oFem.GetContainer<Bldep>().AddRange(rbe2Bldeps);
            oProgress.UpdateProgress("Beam Loads. ", 30);
            logger += "Converting Beam Loads.";

            // Runs after all element kinds have been added, so every Gelmnt1 card is seen when
            // node degrees of freedom are updated.
            DofOnNodesUpdater.UpdateDofOnNodes(oFem.GetContainer<Gelmnt1>(), oFem.GetContainer<Gnode>());
        }

        /// <summary>
        /// Needs nodesNumbering and loadNumbering to be set already.
        /// </summary>
        private void InitializeConstraintConverter(LoggerBase logger, ICoordinateSystemProvider provider)
        {
            fixedBoundaryConditionsConverter = new FixedBoundaryConditionsConverter(logger, nodesNumbering,
                loadNumbering, provider);
        }

        private void InitializeBeamConverters()
        {
            // One BeamIdGenerator and one GeccenCreator are shared by every beam, bar and rod
            // converter built below.
            var beamIdGenerator = new BeamIdGenerator();
            var geccenCreator = new GeccenCreator();
            // CBEAM converters use GravityToShearAdjustmentCalculator. The CBAR ones below use
            // NoOrigoAdjustmentCalculator but are otherwise built the same way.
            var cbeamWithPbeamlConverter = new CbeamWithPbeamlConverter(nodesNumbering,
                elementsNumbering, beamIdGenerator, geccenCreator, new GravityToShearAdjustmentCalculator());
            var cbeamWithPbeamConverter = new CbeamWithPbeamConverter(nodesNumbering,
                elementsNumbering, beamIdGenerator, geccenCreator, new GravityToShearAdjustmentCalculator());
            // For CBEAM the Pbeam converter is listed before Pbeaml; for CBAR, Pbar comes before
            // Pbarl.
            var cbeamConverters = new IPropertyConverter<Cbeam>[]
            {
                new PbeamConverter(cbeamWithPbeamConverter), new PbeamlConverter(cbeamWithPbeamlConverter)
            };
            cbeamConverter = new ElementConverter<Cbeam>(cbeamConverters);
            var cbarWithPbarlConverter =
                new CbarWithPbarlConverter(new CbeamWithPbeamlConverter(nodesNumbering,
                    elementsNumbering, beamIdGenerator, geccenCreator, new NoOrigoAdjustmentCalculator()));
            var cbarWithPbarConverter = new CbarWithPbarConverter(new CbeamWithPbeamConverter(nodesNumbering,
                elementsNumbering, beamIdGenerator, geccenCreator, new NoOrigoAdjustmentCalculator()));
            var cbarConverters = new IPropertyConverter<Cbar>[]
            {
                new PbarConverter(cbarWithPbarConverter), new PbarlConverter(cbarWithPbarlConverter)
            };
            cbarConverter = new ElementConverter<Cbar>(cbarConverters);
            // CROD reuses the CBEAM Pbeaml-based converter instance, including its
            // GravityToShearAdjustmentCalculator.
            var crodWithProdConverter = new CrodWithProdConverter(cbeamWithPbeamlConverter, nodesNumbering);

            var crodConverters = new IPropertyConverter<Crod>[]
            {
                new ProdConverter(crodWithProdConverter)
            };

            crodConverter = new ElementConverter<Crod>(crodConverters);
        }

        private void InitializeCtriaConverter()
        {
            ctria3Converter = new Ctria3Converter(nodesNumbering, elementsNumbering);
            ctria6Converter = new Ctria6Converter(nodesNumbering, elementsNumbering);
        }

        private void InitializeCquadConverter()
        {
            cquad4Converter = new Cquad4Converter(nodesNumbering, elementsNumbering);
            cquad8Converter = new Cquad8Converter(nodesNumbering, elementsNumbering);
        }

        /// <summary>
        /// Mass converters also get warpedGeneratorIds, which holds the input's highest element and
        /// material numbers.
        /// </summary>
        private void InitializeMassConverter()
        {
            cmassConverter = new CmassConverter(warpedGeneratorIds, elementsNumbering, nodesNumbering);
            conm1Converter = new Conm1Converter(warpedGeneratorIds, elementsNumbering, nodesNumbering);
            conm2Converter = new Conm2Converter(warpedGeneratorIds, elementsNumbering, nodesNumbering);
        }

        private void InitializeSolidElementsConverter()
        {
            chexaConverter = new ChexaConverter(elementsNumbering, nodesNumbering);
            cpentaConverter = new CpentaConverter(elementsNumbering, nodesNumbering);
            ctetraConverter = new CtetraConverter(elementsNumbering, nodesNumbering);
        }

        private void InitializeScalarBushingConverter()
        {
            scalarSpringConverter = new ScalarSpringConverter(nodesNumbering, elementsNumbering);
        }

        private void InitializeGridConverter()
        {
            gridPointConverter = new GridPointConverter();
        }

        private void InitializeRigidBodyConverter(LoggerBase logger)
        {
            var couplingCalculator = new CouplingCalculator();
            rbe1Converter = new Rbe1Converter(nodesNumbering, couplingCalculator, logger);
            rbe2Converter = new Rbe2Converter(nodesNumbering, couplingCalculator, logger);
            rbe3Converter = new Rbe3Converter(nodesNumbering, logger);
        }

        private void InitializeMaterialConverter()
        {
            mat1Converter = new Mat1Converter();
            mat2Converter = new Mat2Converter();
            mat9Converter = new Mat9Converter();
        }

        private void InitializeTemperatureDependent(NastranObjectModel nom)
        {
            // Temperature converters take elementsNumbering and loadNumbering; TempConverter also
            // keeps the whole Nastran model.
            tempConverter = new TempConverter(loadNumbering, elementsNumbering, nom);
            tempdConverter = new TempdConverter();
            tempp1Converter = new Tempp1Converter(elementsNumbering, loadNumbering);
            temprbConverter = new TemprbConverter(elementsNumbering, loadNumbering);
        }

        private void InitializeLoadConverter()
        {
            // One LoadToScaledLoads, built on loadNumbering and loadFactorFinder, is shared by all
            // six load converters, so they use the same load numbers and factors.
            var loadToScaledLoads = new LoadToScaledLoads(loadNumbering, loadFactorFinder);
            gravConverter = new GravConverter(loadToScaledLoads);
            pload4Converter = new Pload4Converter(elementsNumbering, loadToScaledLoads);
            momentConverter = new MomentConverter(nodesNumbering, loadToScaledLoads);
            forceConverter = new ForceConverter(nodesNumbering, loadToScaledLoads);
            pload1Converter = new Pload1Converter(elementsNumbering, nodesNumbering, loadToScaledLoads);
            rforceConverter = new RforceConverter(nodesNumbering, loadToScaledLoads);
        }

        /// <summary>
        /// Returns 0 when there are no element lists. Otherwise it returns the largest Eid over
        /// every list; lists with Eids {1, 40} and {7} give 40.
        /// </summary>
        private int GetHighestElementNumber(IList<List<IElementCard>> listOfAllElementLists)
        {
            if (listOfAllElementLists.Count <= 0) return 0;

            var highestElementId = listOfAllElementLists.Max(elList => elList.Max(el => el.Eid));
            return highestElementId;
        }

        /// <summary>
        /// Keeps one running maximum over Mat1 Mid, Pshell Pid and Celas1 Pid, starting at 0, so
        /// empty input gives 0. For example, Mat1 Mids {3, 10}, Pshell Pid 12 and Celas1 Pid 7 give
        /// 12.
        /// </summary>
        private int CheckHighestMaterialNumber(List<Mat1> oBdf_Mat1, List<Pshell> oBdf_pShell, List<Celas1> oBdf_cElas1)
        {
            int highestMaterialNumber = 0;
            foreach (var mat1 in oBdf_Mat1)
            {
                if (mat1.Mid > highestMaterialNumber)
                {
                    highestMaterialNumber = mat1.Mid;
                }
            }


            foreach (var pShell in oBdf_pShell)
            {
                if (pShell.Pid > highestMaterialNumber)
                {
                    highestMaterialNumber = pShell.Pid;
                }
            }

            foreach (var cElas1 in oBdf_cElas1)
            {
                if (cElas1.Pid > highestMaterialNumber)
                {
                    highestMaterialNumber = cElas1.Pid;
                }
            }

            return highestMaterialNumber;
        }




        /// <summary>
        /// Builds two tables keyed by Eid for shell and solid elements: the node count recorded for
        /// each, and its SIF element type number. Solids choose the type by whether a higher node
        /// slot is 0: slot 4 for Ctetra, 6 for Cpenta, 8 for Chexa. For example, a Chexa with
        /// Nodes[8] == 0 is recorded with type 21 and count 4.
        /// </summary>
        private SortedDictionary<int, int> GetDetailsForSurfaceAndSolidElements(List<Ctria3> oBdfCTria3,
            List<Ctria6> oBdfCTria6,
            List<Cquad4> oBdfCQuad4, List<Cquad8> oBdfCQuad8, List<Ctetra> oBdfCTetra, List<Cpenta> oBdfCPenta,
            List<Chexa> oBdfCHexa, out SortedDictionary<int, int> elementTypeOnElementId)
        {
            int elementType = 0;
            var numberOfElementNodesOnEid = new SortedDictionary<int, int>();
            elementTypeOnElementId = new SortedDictionary<int, int>();
            var elementPidOnEid = new SortedDictionary<int, int>();
            foreach (var ctria3 in oBdfCTria3)
            {
                elementType = 25; // TRIA3
                numberOfElementNodesOnEid.Add(ctria3.Eid, 3);
                elementTypeOnElementId.Add(ctria3.Eid, elementType);
                elementPidOnEid.Add(ctria3.Eid, ctria3.Pid);
            }

            foreach (var ctria6 in oBdfCTria6)
            {
                elementType = 26; // TRIA6
                numberOfElementNodesOnEid.Add(ctria6.Eid, 6);
                elementTypeOnElementId.Add(ctria6.Eid, elementType);
                elementPidOnEid.Add(ctria6.Eid, ctria6.Pid);
            }

            foreach (var cquad4 in oBdfCQuad4)
            {
                elementType = 24; // QUAD4
                numberOfElementNodesOnEid.Add(cquad4.Eid, 4);
                elementTypeOnElementId.Add(cquad4.Eid, elementType);
                elementPidOnEid.Add(cquad4.Eid, cquad4.Pid);
            }

            foreach (var cquad8 in oBdfCQuad8)
            {
                elementType = 28; // QUAD8
                numberOfElementNodesOnEid.Add(cquad8.Eid, 8);
                elementTypeOnElementId.Add(cquad8.Eid, elementType);
                elementPidOnEid.Add(cquad8.Eid, cquad8.Pid);
            }


            foreach (var ctetra in oBdfCTetra)
            {
                if (ctetra.Nodes[4] == 0)
                {
                    elementType = 33; // LTETRA
                    numberOfElementNodesOnEid.Add(ctetra.Eid, 3);
                    elementTypeOnElementId.Add(ctetra.Eid, elementType);
                    elementPidOnEid.Add(ctetra.Eid, ctetra.Pid);
                }
                else
                {
                    elementType = 31; // HTETRA
                    numberOfElementNodesOnEid.Add(ctetra.Eid, 6);
                    elementTypeOnElementId.Add(ctetra.Eid, elementType);
                    elementPidOnEid.Add(ctetra.Eid, ctetra.Pid);
                }
            }

            foreach (var cpenta in oBdfCPenta)
            {
                if (cpenta.Nodes[6] == 0)
                {
                    elementType = 32; // LPENTA
                    numberOfElementNodesOnEid.Add(cpenta.Eid, 3);
                    elementTypeOnElementId.Add(cpenta.Eid, elementType);
                    elementPidOnEid.Add(cpenta.Eid, cpenta.Pid);
                }
                else
                {
                    elementType = 30; // HPENTA
                    numberOfElementNodesOnEid.Add(cpenta.Eid, 6);
                    elementTypeOnElementId.Add(cpenta.Eid, elementType);
                    elementPidOnEid.Add(cpenta.Eid, cpenta.Pid);
                }
            }

            foreach (var chexa in oBdfCHexa)
            {
                if (chexa.Nodes[8] == 0)
                {
                    elementType = 21; // LHEXA
                    numberOfElementNodesOnEid.Add(chexa.Eid, 4);
                    elementTypeOnElementId.Add(chexa.Eid, elementType);
                    elementPidOnEid.Add(chexa.Eid, chexa.Pid);
                }
                else
                {
                    elementType = 20; // HHEXA
                    numberOfElementNodesOnEid.Add(chexa.Eid, 8);
                    elementTypeOnElementId.Add(chexa.Eid, elementType);
                    elementPidOnEid.Add(chexa.Eid, chexa.Pid);
                }
            }

            return numberOfElementNodesOnEid;
        }

        /// <summary>
        /// Sets the super-element level, type and mode fields on the Ident card passed in.
        /// </summary>
        private void ConvertSuperElementLevel(Ident oFEM_Ident)
        {
            oFEM_Ident.Slevel = 1;
            oFEM_Ident.Seltyp = 1;
            oFEM_Ident.Selmod = 3;
        }

        /// <summary>
        /// Adds one GELTH per Pshell, with GEONO set to the Pshell Pid, TH set to its thickness T,
        /// NAME set to its additional name, and NINT set to 0.
        /// </summary>
        private void ConvertPlateThick(List<Pshell> shells, List<GELTH> gelths)
        {
            foreach (var pshell in shells)
            {
                var gelth = new GELTH();
                gelth.GEONO = pshell.Pid;
                gelth.TH = pshell.T;
                gelth.NAME = pshell.AdditionalName;
                gelth.NINT = 0;
                gelths.Add(gelth);
            }
        }

        /// <summary>
        /// For each Csupext grid that maps to an internal node above 0, adds a Bnbcd with all 6
        /// degrees of freedom set to RetainDegreeOfFreedom4. Unknown grids are skipped, and a grid
        /// listed twice yields two cards.
        /// </summary>
        private void ConvertSuperElementNodes(List<Csupext> oBdf_SupExt, List<Bnbcd> oFem_BnBcd)
        {
            foreach (var csupext in oBdf_SupExt)
            {
                foreach (var node in csupext.Gi)
                {
                    int internalNodeNumber = nodesNumbering.GetInternalNodeNumber(node);
                    if (internalNodeNumber > 0)
                    {
                        var newBnbcd = new Bnbcd();
                        newBnbcd.NDOF = 6;

                        for (int i = 0; i < newBnbcd.NDOF; i++)
                        {
                            newBnbcd.Fix[i] = DegreeOfFreedomFixType.RetainDegreeOfFreedom4;
                        }

                        newBnbcd.NODENO = internalNodeNumber;
                        oFem_BnBcd.Add(newBnbcd);
                    }
                }
            }
        }

        /// <summary>
        /// Turns each Nastran Group into a Tdsetnam name card plus Gsetmemb member cards. Sets are
        /// numbered 1, 2, 3 in group order, and that number is written both as Isref on the name
        /// card and as ISREF on the member cards.
        /// </summary>
        private void ConvertSetGroup(List<Group> oBdf_Group, List<Tdsetnam> oFem_tdSetNam,
            List<Gsetmemb> oFem_gSetMemb)
        {
            int setIndex = 0;

            foreach (var group in oBdf_Group)
            {
                setIndex++;
                var newSetName = new Tdsetnam();
                var newSetMemb = new Gsetmemb();

                newSetName.Setname = group.Name;
                newSetName.Nfield = 4;
                newSetName.Isref = setIndex;
                int nameLength = group.Name.Length;
                if (nameLength > 64)
                {
                    nameLength = 64;
                }

                // Codnam is 100 plus the name length capped at 64. A 10-character name gives 110;
                // an 80-character name gives 164.
                newSetName.Codnam = 100 + nameLength;
                newSetName.Codtxt = 0;
                oFem_tdSetNam.Add(newSetName);

                newSetMemb.ISREF = setIndex;
                int subSetIndex = 1;
                newSetMemb.INDEX = subSetIndex;
                newSetMemb.ISORIG = 0;
                newSetMemb.ISTYPE = 0;
                // Each pair Node1[i]..Node2[i] is expanded inclusively, and every id that maps to
                // an internal node is added. For example, range 10..12 with 11 unknown adds the
                // internal numbers of 10 and 12. Node2 needs at least as many entries as Node1.
                if (group.Node1.Count > 0)
                {
                    newSetMemb.IRMEMB = new List<int>();
                    newSetMemb.ISTYPE = 1;

                    for (int i = 0; i < group.Node1.Count; i++)
                    {
                        int firstExtNodeInSet = Convert.ToInt32(group.Node1[i]);
                        int lastExtNodeInSet = Convert.ToInt32(group.Node2[i]);
                        for (int extNodeNumber = firstExtNodeInSet;
                            extNodeNumber <= lastExtNodeInSet;
                            extNodeNumber++)
                        {
                            int internalNodeNumber = nodesNumbering.GetInternalNodeNumber(extNodeNumber);

                            if (internalNodeNumber > 0)
                            {
                                newSetMemb.IRMEMB.Add(internalNodeNumber);
                                // When the member list reaches 1019 entries, the record is added
                                // with NFIELD 1024, INDEX goes up by one, and a fresh member list
                                // starts.
                                if (newSetMemb.IRMEMB.Count >= GSET_MAX_MEMBERS)
                                {
                                    newSetMemb.NFIELD = GSET_MAX_MEMBERS + 5;
                                    oFem_gSetMemb.Add(newSetMemb);
                                    subSetIndex++;
                                    newSetMemb.INDEX = subSetIndex;
                                    newSetMemb.IRMEMB = new List<int>();
                                }
                            }
                        }
                    }

                    // NFIELD is the member count plus 5, so 30 members give 35. The record is
                    // added even when no id in the ranges was found, giving NFIELD 5.
                    newSetMemb.NFIELD = newSetMemb.IRMEMB.Count + 5;
                    oFem_gSetMemb.Add(newSetMemb);
                }


                // Element ranges follow the same scheme, with ISTYPE 2 and INDEX starting again at
                // 1. Ids are mapped through elementsNumbering.
                if (group.Eid1.Count > 0)
                {
                    subSetIndex = 1;
                    newSetMemb.INDEX = subSetIndex;
                    newSetMemb.IRMEMB = new List<int>();
                    newSetMemb.ISTYPE = 2;

                    for (int i = 0; i < group.Eid1.Count; i++)
                    {
                        int firstExtElementInSet = Convert.ToInt32(group.Eid1[i]);
                        int lastExtElementInSet = Convert.ToInt32(group.Eid2[i]);
                        for (int extElementNumber = firstExtElementInSet;
                            extElementNumber <= lastExtElementInSet;
                            extElementNumber++)
                        {
                            int internalElemetNumber =
                                elementsNumbering.GetInternalElementNumber(extElementNumber);
                            if (internalElemetNumber > 0)
                            {
                                newSetMemb.IRMEMB.Add(internalElemetNumber);
                            }

                            // The size check runs for every id in the range, but the list only
                            // grows when an element was found, so it splits at the same count as
                            // the node branch.
                            if (newSetMemb.IRMEMB.Count >= GSET_MAX_MEMBERS)
                            {
                                newSetMemb.NFIELD = GSET_MAX_MEMBERS + 5;
                                oFem_gSetMemb.Add(newSetMemb);
                                subSetIndex++;
                                newSetMemb.INDEX = subSetIndex;
                                newSetMemb.IRMEMB = new List<int>();
                            }
                        }
                    }

                    newSetMemb.NFIELD = newSetMemb.IRMEMB.Count + 5;
                    oFem_gSetMemb.Add(newSetMemb);
                }
            }
        }
    }
}
