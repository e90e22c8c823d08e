/*
 * Converts a parsed input model into the output finite-element model in one pass, while holding a
 * license. ConvertBdfToFem acquires the license, runs ConvertBdfToFemImpl and then releases it.
 * The implementation first builds shared state: node numbering, element numbering, load numbering,
 * a load factor finder and an id generator. InitializeConverters hands this state to every
 * converter. Conversion then runs in a fixed order: nodes and elements, loads, fixed boundary
 * conditions, thicknesses and materials, groups, and load case names. Later steps read data that
 * earlier steps produced, such as the node lookup and the per-element node counts. A cancel
 * request seen at a progress checkpoint makes the run return false.
 */
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Common.Services.RuntimeProtect;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.MassElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.RigidElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.ScalarBushingElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SolidElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Loads;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.Isotropic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbar;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbeam;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Crod;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.MassElements;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.RigidElements;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.ScalarBushingElements;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.SolidElements;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Loads;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Materials.Isotropic;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using GALDALOR.Sesam.Converters.SNS.SesamModel;
using GALDALOR.Sesam.Converters.SNS.SesamModel.ElementType;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
using GALDALOR.Sesam.Converters.SNS.SesamModel.MasterData;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SNS
{
    /// <summary>
    /// This is the class for the conversion from Nastran objects to SESAM
    /// objects.
    /// </summary>
    public sealed class NastranToSesamConversion
    {
        /// <summary>
        /// This function converts nastran object to FE MODEL object
        /// </summary>
        /// 
        /// <param name="nom">object of ObaBdf</param>
        /// <param name="som">object of FemModel</param>
        /// <param name="boundaryConditionSet">SubCaseCombinations identification object</param>
        public bool ConvertBdfToFem(
            NastranObjectModel nom, SesamObjectModel som,
            BoundaryConditionSet boundaryConditionSet,
            IProgressListener progress, LoggerBase logger)
        {
            // Declared outside the try so the finally block can tell whether a license was
            // obtained; it stays null if the license request throws, and then nothing is released.
            Converters.Common.Services.Licensing.ILicenseTicket licenseTicket = null;
            try
            {
                licenseTicket = LicenseService.GetLicenseTicket(this, "NAS_SES", 1.0f);
                // A false result, from cancellation or a failed step, is returned straight away;
                // the finally block still runs first and releases the license.
                if (!ConvertBdfToFemImpl(nom, som, boundaryConditionSet, progress, logger))
                {
                    return false;
                }
            }
            finally
            {
                // The release runs on every exit path, including an exception thrown during
                // conversion, but only for a license that was actually acquired.
                if (licenseTicket != null)
                {
                    LicenseService.ReleaseLicenseTicket(licenseTicket);
                }
            }
            // Reached only when the implementation reports success.
            return true;
        }

        /// <summary>
        /// This function converts nastran object to FE MODEL object
        /// </summary>
        /// 
        /// <param name="oBdf">object of ObaBdf</param>
        /// <param name="oFem">object of FemModel</param>
        /// <param name="subCaseFile">SubCaseCombinations identification object</param>
        private bool ConvertBdfToFemImpl(
            NastranObjectModel oBdf, SesamObjectModel oFem,
            BoundaryConditionSet subCaseFile,
            IProgressListener oProgress, LoggerBase logger)
        {
            // Create a wrapper over nastran model, instead of creating all three
            // wrappers for grid points, coords and cords.
            var nastranWrapper = new NastranModelWrapper(oBdf);

            // Prepare for multiple conversions, clean the load combi list
            loadCombinationsList.Clear();

            // The task runs on a scale of 100; the checkpoints below report integer values cast
            // from ProgressPercentageValues, and 10 marks the setup as started.
            oProgress.StartTask("Converting Nastran to Sif. ", 100);
            oProgress.UpdateProgress(10);
            // Messages are appended through LoggerBase's + operator with a string, and the result
            // is assigned back to the local logger variable.
            logger += "Started converting.";

            // Identify the boundary condition set using the SUBCASE ID and
            // update it to the subCaseFile object.
            loadAggregator = new LoadAggregator(this.loadCombinationsList);
            // The aggregator, LoadNumbering and LoadFactorFinder all receive the same
            // loadCombinationsList instance. That list was cleared just above, so a second run on
            // this object does not see the first run's combinations.
            List<int> lstSpcIds;
            // IdentifySubCase works from the subcase's load ids and id against the input model,
            // and hands back the SPC set ids through the out list.
            loadAggregator.IdentifySubCase(subCaseFile.LoadIds, subCaseFile.Id, oBdf, out lstSpcIds);
            // The SPC ids are stored on the boundary condition set, and that set is passed later
            // to the load converters and to ConvertFixedBoundaryConditions.
            subCaseFile.SpcIds = lstSpcIds;

            // Create nodes object
            nodesNumbering = new NastranNodes(oBdf._arGRID, nastranWrapper);

            // Create load numbering object
            loadNumbering = new LoadNumbering(loadCombinationsList);

            // Create load factor finder object
            loadFactorFinder = new LoadFactorFinder(loadCombinationsList);

            // Create objects for element converter
            elementsNumbering = new ElementsNumbering();

            // The generator is seeded with the highest element id over all element card lists and
            // with the highest of MAT1 Mid, PSHELL PID and CELAS1 Pid. It must exist before
            // InitializeConverters because the mass converters are constructed with it.
            this.warpedGeneratorIds = new WarpedGeneratorOfIds()
            {
                LastExternalElementNumber = CheckHighestElementNumber(oBdf.GetListsWithCards<IElementCard>()),
                LastMaterialId = CheckHighestMaterialNumber(oBdf._arMAT1, oBdf._arPSHELL, oBdf._arCELAS1)
            };
            // Runs after every numbering object and the id generator are created. Each converter
            // constructor receives the field values current at this moment, so calling this
            // earlier would hand the converters nulls or the previous run's objects.
            InitializeConverters(oBdf, logger);

            // Convert nodes and elemets.
            SortedDictionary<int, int> numberOfNodesInElement;
            SortedDictionary<int, int> elementIdAndTypes;
            CardsLookupCache<int, GNODE> nodeLookup;

            // Produces the values the load step needs: a lookup over the converted GNODE entries,
            // plus a type code and a node count for every surface and solid element, both keyed by
            // element id.
            ConvertNodesAndElements(oBdf, oFem, oProgress, logger, nastranWrapper, out nodeLookup, out elementIdAndTypes, out numberOfNodesInElement);

            // Loads are converted after nodes and elements and use the per-element data collected
            // there. A false result means a cancel request was seen; the remaining steps are
            // skipped and the output model stays partly filled.
            if (!ConvertLoads(
                oBdf,
                oFem,
                subCaseFile,
                oProgress,
                logger,
                nastranWrapper,
                numberOfNodesInElement,
                elementIdAndTypes,
                nodeLookup))
            {
                return false;
            }

            // The logger is passed by ref, so whatever the += operator returns inside the method
            // replaces this method's variable.
            if (!ConvertFixedBoundaryConditions(
                oBdf,
                oFem,
                subCaseFile,
                oProgress,
                ref logger,
                nastranWrapper))
            {
                return false;
            }

            // This step has no cancel check of its own; the checkpoint at the end of
            // ConvertFixedBoundaryConditions is the last chance to stop before materials are
            // written.
            ConvertThicknessAndMaterials(oBdf, oFem, logger);

            // Groups come after nodes and elements because ConvertSetGroup maps member ids through
            // nodesNumbering and elementsNumbering.
            if (!ConvertGroups(oBdf, oFem, oProgress, ref logger))
            {
                return false;
            }

            // Writes the load case names into TDLOAD last, drawing on all SUBCASE entries. The
            // list is passed by ref, so the converter may replace it.
            this.loadCaseNameConverter.ConvertLoadCaseNames(
                oBdf._arSUBCASE_ALL,
                subCaseFile,
                ref oFem._arTDLOAD);

            // FinishTask is called only on success; a cancelled run returns without it.
            oProgress.FinishTask();

            return true;
        }


        #region Methods
        /// <summary>
        /// Method to convert the BDF Groups to SESAM TDSETNAM and GSETMEMB
        /// </summary>
        /// 
        /// <param name="oBdf">Shared inputs object for Bdf objects</param>
        /// <param name="oFem">Master object for the model defined</param>
        /// <param name="oProgress">Instance of the progress service</param>
        /// <param name="logger">Instance of the logging service</param>
        private bool ConvertGroups(
            NastranObjectModel oBdf,
            SesamObjectModel oFem,
            IProgressListener oProgress,
            ref LoggerBase logger)
        {
            // Reports the group stage percentage before the cancel check.
            oProgress.UpdateProgress(
                "Converting Groups to Set.",
                (int)ProgressPercentageValues.GroupsConversion);

            logger += "Converting Groups to Set.";

            // When a cancel is requested, no sets are written and the false result stops the run
            // before load case names are converted.
            if (!(oProgress.CancelRequested))
            {
                // The two output lists are passed by ref, so ConvertSetGroup may replace them on
                // the output model.
                ConvertSetGroup(
                oBdf._arGROUP,
                ref oFem._arTDSETNAM,
                ref oFem._arGSETMEMB);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Each Initialize method reads only fields assigned in ConvertBdfToFemImpl or locals it
        /// creates itself, never another converter field, so the call order here does not change
        /// the result.
        /// </summary>
        private void InitializeConverters(NastranObjectModel oBdf, LoggerBase logger)
        {
            InitializeGridConverter();
            InitializeConstraintConverter(logger);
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
            // Shares the run's loadNumbering, so case names line up with the numbers the load
            // converters use.
            this.loadCaseNameConverter = new LoadCaseNameConverter(
                this.loadNumbering);
        }

        /// <summary>
        /// TEMPD defaults become BNTEMP records and receive the GNODE list. TEMP, TEMPP1 and TEMPRB
        /// all add to the same BEISTE list; TEMPP1 also needs the per-element node counts.
        /// </summary>
        private void ConvertTempretures(
            NastranObjectModel oBdf,
            SesamObjectModel oFem,
            LoggerBase logger,
            SortedDictionary<int, int> numberOfNodesInElement)
        {
            tempdConverter.ConvertDefaultTemperature(oBdf._arTEMPD, oFem._arBNTEMP, oFem._arGNODE, logger);
            oFem._arBEISTE.AddRange(tempConverter.ConvertTemp(oBdf._arTEMP));
            tempp1Converter.ConvertPlateTemperature(oBdf._arTEMPP1, numberOfNodesInElement, oFem._arBEISTE);
            temprbConverter.ConvertBeamTemperature(oBdf._arTEMPRB, oFem._arBEISTE);
        }

        /// <summary>
        /// PSHELL thicknesses, MAT1, MAT2 and MAT9 materials, and CELAS1/PELAS springs each go to
        /// their own output lists. MAT9 also takes the CORD3G systems and writes BNTRCOS; the
        /// spring converter additionally adds elements to GELMNT1 and GELREF1.
        /// </summary>
        private void ConvertThicknessAndMaterials(NastranObjectModel oBdf,
            SesamObjectModel oFem, LoggerBase logger)
        {
            // The logger is passed by value here, so text appended in this method does not reach
            // the caller's variable unless the operator returns the same object.
            logger += "Converting Thickness and material definition.";

            ConvertPlateThick(oBdf._arPSHELL, ref oFem._arGELTH);
            mat1Converter.ConvertAll(oBdf._arMAT1, oFem._arMISOSEL, logger);
            mat2Converter.ConvertAnisotropicShellMaterial(oBdf._arMAT2, oFem._arMORSMEL, oFem._arMTRMEL, logger);
            mat9Converter.ConvertAnisotropicSolidMaterial(oBdf._arMAT9, oBdf._arCORD3G, oFem._arMORSSOL, oFem._arBNTRCOS, oFem._arMTRSOL, logger);
            scalarSpringConverter.ConvertAll(oFem, oBdf._arCELAS1, oBdf._arPELAS, oFem._arMSHGLSP, oFem._arMGSPRNG, oFem._arGELMNT1, oFem._arGELREF1);
        }

        /// <summary>
        /// Converts SPC-based fixed conditions and CSUPEXT super-element nodes, with cancel checks
        /// before and after the work.
        /// </summary>
        private bool ConvertFixedBoundaryConditions(NastranObjectModel oBdf,
            SesamObjectModel oFem, BoundaryConditionSet subCaseFile,
            IProgressListener oProgress,
            ref LoggerBase logger, NastranModelWrapper nastranWrapper)
        {
            // Reports the boundary condition stage and checks for cancellation before anything is
            // written.
            oProgress.UpdateProgress("Converting Boundary Conditions. ", (int)ProgressPercentageValues.BoundaryConditions);

            if (oProgress.CancelRequested)
            {
                return false;
            }

            logger += "Converting Boundary Conditions.";

            // Works from the SPC ids stored on the boundary condition set during subcase
            // identification.
            fixedBoundaryConditionsConverter.ConvertBoundaryConditions(oBdf, oFem, subCaseFile, nastranWrapper);

            // CSUPEXT nodes add more BNBCD records after the SPC conditions.
            ConvertSuperElementNodes(oBdf._arCSUPEXT,
                        ref oFem._arBNBCD);

            // Reports the thickness and material stage ahead of time, so a cancel seen here stops
            // the run before materials are converted.
            oProgress.UpdateProgress("Thickness and material definition. ", (int)ProgressPercentageValues.ThicknessAndMaterial);
            if (oProgress.CancelRequested)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts element, gravity, rigid-body, nodal and temperature loads into the output load
        /// lists, checking for cancellation between stages.
        /// </summary>
        private bool ConvertLoads(
            NastranObjectModel oBdf,
            SesamObjectModel oFem,
            BoundaryConditionSet subCaseFile,
            IProgressListener oProgress,
            LoggerBase logger,
            NastranModelWrapper nastranWrapper,
            SortedDictionary<int, int> numberOfNodesInElement,
            SortedDictionary<int, int> elementIdAndTypes,
            CardsLookupCache<int, GNODE> nodeLookup)
        {
            // PLOAD1 beam loads run before the first checkpoint, so a cancel request cannot skip
            // them. They need the CBAR, CBEAM and GRID lists to place each load.
            pload1Converter.ConvertBeamLoad(
                oBdf._arPLOAD1,
                oBdf._arCBAR,
                oBdf._arCBEAM,
                oBdf._arGRID,
                subCaseFile,
                oFem._arBELOAD1,
                logger);

            // The first cancel point in this method; by now PLOAD1 loads are already written.
            oProgress.UpdateProgress("Element Loads. ", (int)ProgressPercentageValues.ElementLoads);
            if (oProgress.CancelRequested)
            {
                return false;
            }

            logger += "Converting Element Loads.";

            // PLOAD4 pressure loads are applied by element id. The node-count and type-code maps
            // from GetDetailsForSurfaceAndSolidElements tell the converter each target element's
            // shape.
            pload4Converter.ConvertAll(
                oBdf._arPLOAD4,
                oBdf._arGRID,
                nastranWrapper,
                subCaseFile,
                numberOfNodesInElement,
                elementIdAndTypes,
                oFem._arBEUSLO,
                oProgress,
                logger);

            //Converting Gravity Loads

            oProgress.UpdateProgress("Gravity Loads.", (int)ProgressPercentageValues.GravityLoads);
            if (oProgress.CancelRequested)
            {
                return false;
            }

            logger += "Converting Gravity Loads.";

            // GRAV loads go to BGRAV; this converter is not given the boundary condition set.
            gravConverter.ConvertGravityLoad(
                oBdf._arGRAV,
                oFem._arBGRAV);

            // One RFORCE card can feed three output lists: acceleration, displacement and velocity
            // records.
            rforceConverter.ConvertRigidBodyLoad(
                oBdf._arRFORCE,
                oBdf._arGRID,
                subCaseFile,
                oFem._arBRIGAC,
                oFem._arBRIGDI,
                oFem._arBRIGVE,
                nastranWrapper,
                logger);

            oProgress.UpdateProgress("Nodal Loads. ",
                (int)ProgressPercentageValues.NodalLoads);

            if (oProgress.CancelRequested)
            {
                return false;
            }

            // FORCE and MOMENT both append to BNLOAD; only FORCE also receives the GNODE list.
            logger += "Converting Nodal Loads.";

            // Converting Nodal Loads

            forceConverter.ConvertNodalLoad(
                oBdf._arFORCE,
                nastranWrapper,
                subCaseFile,
                oFem._arBNLOAD,
                oFem._arGNODE,
                logger);

            //Converting Moment
            momentConverter.ConvertNodalMoment(
                oBdf._arMOMENT,
                nastranWrapper,
                subCaseFile,
                oFem._arBNLOAD,
                logger);

            //Converting Temperature Load

            //Converting Default Temperature
            ConvertTempretures(
                oBdf,
                oFem,
                logger,
                numberOfNodesInElement);

            // Runs last so it sees every load list filled above, temperatures included, and
            // resolves nodes through nodeLookup.
            LoadsDofUpdater.UpdateDofOnLoads(oFem, nodeLookup);

            return true;
        }

        private void ConvertNodesAndElements(
            NastranObjectModel oBdf,
            SesamObjectModel oFem,
            IProgressListener oProgress,
            LoggerBase logger,
            NastranModelWrapper nastranWrapper,
            out CardsLookupCache<int, GNODE> nodeLookup,
            out SortedDictionary<int, int> elementIdAndTypes,
            out SortedDictionary<int, int> numberOfNodesInElement)
        {
            // Collected first, from the input card lists alone, so it does not depend on any
            // converted element.
            numberOfNodesInElement = GetDetailsForSurfaceAndSolidElements(
                oBdf._arCTRIA3,
                oBdf._arCTRIA6,
                oBdf._arCQUAD4,
                oBdf._arCQUAD8,
                oBdf._arCTETRA,
                oBdf._arCPENTA,
                oBdf._arCHEXA,
                out elementIdAndTypes);

            // Fills fixed super-element level, type and mode values on the output IDENT record.
            ConvertSuperElementLevel(ref oFem._arIDENT);

            oProgress.UpdateProgress("Nodes.", (int)ProgressPercentageValues.Nodes);
            logger += "Converting Nodes.";

            // Fills GNODE and GCOORD from GRID cards; the model wrapper supplies coordinate system
            // data.
            gridPointConverter.ConvertNodeCoordinates(
                // Inputs
                oBdf._arGRID,
                // Outputs
                oFem._arGNODE,
                oFem._arGCOORD,
                nastranWrapper,
                logger);

            // Built only after the nodes are converted, so the list it receives already holds
            // every GNODE. Lookups are keyed by NODENO.
            nodeLookup =
                new CardsLookupCache<int, GNODE>(
                    oFem._arGNODE,
                    nodeItem => nodeItem.NODENO);

            logger += "Converting Node masses.";

            // The three mass converters add to the same GELMNT1, GELREF1 and MGMASS lists, and run
            // before any line element.
            conm1Converter.ConvertCoupledMassElements(
                oBdf._arCONM1,
                oFem._arGELMNT1,
                oFem._arGELREF1,
                oFem._arMGMASS,
                logger);

            conm2Converter.ConvertLumpedMassElements(
                oBdf._arCONM2,
                oFem._arGELMNT1,
                oFem._arGELREF1,
                oFem._arMGMASS,
                logger);

            cmassConverter.ConvertGroundedMassElements(
                oBdf._arCMASS1,
                oBdf._arCMASS2,
                oBdf._arPMASS,
                oFem._arGELMNT1,
                oFem._arGELREF1,
                oFem._arMGMASS,
                logger);

            oProgress.UpdateProgress(
                "Rod, Bars and Beams. ",
                (int)ProgressPercentageValues.RodBarsAndBeams);

            logger += "Converting Rod, Bars and Beams.";

            // Line elements are converted one card at a time. The ElementConverter for each type
            // picks among the property converters registered in InitializeBeamConverters.
            foreach (Crod item in oBdf._arCROD)
            {
                this.crodConverter.ConvertElement(item, oBdf, oFem, logger);
            }

            foreach (var item in oBdf._arCBAR)
            {
                this.cbarConverter.ConvertElement(item, oBdf, oFem, logger);
            }

            foreach (Cbeam item in oBdf._arCBEAM)
            {
                this.cbeamConverter.ConvertElement(item, oBdf, oFem, logger);
            }

            oProgress.UpdateProgress("Surface elements. ", (int)ProgressPercentageValues.SurfaceElements);

            logger += "Converting surface Elements.";

            // The surface converters look up each element's PSHELL and resolve nodes through
            // nodeLookup; only CQUAD4 also receives the progress listener.
            ctria3Converter.ConvertCtria3Elements(
                oBdf._arCTRIA3,
                oBdf._arPSHELL,
                oFem._arGELMNT1,
                oFem._arGELREF1,
                nodeLookup);

            ctria6Converter.ConvertCtria6Elements(
                oBdf._arCTRIA6,
                oBdf._arPSHELL,
                oFem._arGELMNT1,
                oFem._arGELREF1,
                nodeLookup);

            cquad4Converter.ConvertQuad4Elements(
                oBdf._arCQUAD4,
                oBdf._arPSHELL,
                oFem._arGELMNT1,
                oFem._arGELREF1,
                nodeLookup,
                oProgress);

            cquad8Converter.ConvertQuad8Elements(
                oBdf._arCQUAD8,
                oBdf._arPSHELL,
                oFem._arGELMNT1,
                oFem._arGELREF1,
                nodeLookup);

            // The solid converters take PSOLID and GRID lists, and receive the element lists by
            // ref, so they may replace them.
            ctetraConverter.ConvertTetraElements(
                oBdf._arCTETRA,
                oBdf._arPSOLID,
                oBdf._arGRID,
                ref oFem._arGELMNT1,
                ref oFem._arGELREF1, logger);

            cpentaConverter.ConvertPentaElements(
                oBdf._arCPENTA,
                oBdf._arPSOLID,
                oBdf._arGRID,
                ref oFem._arGELMNT1,
                ref oFem._arGELREF1, logger);

            chexaConverter.ConvertHexaElements(
                oBdf._arCHEXA,
                oBdf._arPSOLID,
                oBdf._arGRID,
                ref oFem._arGELMNT1,
                ref oFem._arGELREF1, logger);

            oProgress.UpdateProgress(
                "Rigid body Elements. ",
                (int)ProgressPercentageValues.RigidBodyElements);

            logger += "Converting Rigid body Elements.";

            List<Bldep> dependentDegreeOfFreedoms;

            // RBE2 cards yield dependent DOF records, which are appended to BLDEP. The RBE1 and
            // RBE3 converters are built in setup but are not called in this method.
            this.rbe2Converter.ConvertAll(oBdf._arRBE2, out dependentDegreeOfFreedoms);

            oFem._arBLDEP.AddRange(dependentDegreeOfFreedoms);

            oProgress.UpdateProgress(
                "Beam Loads. ",
                (int)ProgressPercentageValues.BeamLoads);

            logger += "Converting Beam Loads.";

            // Runs after every element converter, so the DOF data on each GNODE reflects all
            // GELMNT1 entries.
            DofOnNodesUpdater.UpdateDofOnNodes(
                oFem._arGELMNT1,
                oFem._arGNODE);
        }

        private void InitializeConstraintConverter(LoggerBase logger)
        {
            // Shares the run's node and load numbering with the load converters.
            this.fixedBoundaryConditionsConverter = new FixedBoundaryConditionsConverter(
                logger,
                this.nodesNumbering,
                this.loadNumbering);
        }

        /// <summary>
        /// Bars and rods are built on top of the beam converters. CBAR with PBARL wraps the
        /// CBEAM/PBEAML converter, CBAR with PBAR wraps CBEAM/PBEAM, and CROD with PROD wraps
        /// CBEAM/PBEAML. All line elements therefore share one BeamIdGenerator and one
        /// GeccenCreator instance.
        /// </summary>
        private void InitializeBeamConverters()
        {
            var beamIdGenerator = new BeamIdGenerator();
            var commonGeccenCreator = new GeccenCreator();
            var cbeamPbeamlConverter = new CbeamWithPbeamlConverter(
                this.nodesNumbering,
                this.elementsNumbering,
                beamIdGenerator,
                commonGeccenCreator);
            var cbeamPbeamConverter = new CbeamWithPbeamConverter(
                this.nodesNumbering,
                this.elementsNumbering,
                beamIdGenerator,
                commonGeccenCreator);

            // Each ElementConverter receives the property converters available for its element
            // type: PBEAM and PBEAML here.
            var beamConverters = new IPropertyConverter<Cbeam>[]{
                new PbeamConverter(cbeamPbeamConverter),
                new PbeamlConverter(cbeamPbeamlConverter)};
            this.cbeamConverter = new ElementConverter<Cbeam>(beamConverters);

            var cbarPbarlConverter = new CbarWithPbarlConverter(cbeamPbeamlConverter);
            var cbarPbarConverter = new CbarWithPbarConverter(cbeamPbeamConverter);

            var barConverters = new IPropertyConverter<Cbar>[]{
                new PbarConverter(cbarPbarConverter), 
                new PbarlConverter(cbarPbarlConverter)};
            this.cbarConverter = new ElementConverter<Cbar>(barConverters);

            // This local shadows the crodConverter field; the field is assigned the wrapping
            // ElementConverter below.
            var crodConverter = new CrodWithProdConverter(cbeamPbeamlConverter, this.nodesNumbering);

            var rodConverters = new IPropertyConverter<Crod>[]{
                new ProdConverter(crodConverter)};
            this.crodConverter = new ElementConverter<Crod>(rodConverters);
        }

        private void InitializeCtriaConverter()
        {
            // The triangle and quad converters all share the run's node and element numbering.
            ctria3Converter = new Ctria3Converter(
                this.nodesNumbering,
                this.elementsNumbering);

            ctria6Converter = new Ctria6Converter(
                this.nodesNumbering,
                this.elementsNumbering);
        }

        private void InitializeCquadConverter()
        {
            cquad4Converter = new Cquad4Converter(
                this.nodesNumbering,
                this.elementsNumbering);

            cquad8Converter = new Cquad8Converter(
                this.nodesNumbering,
                this.elementsNumbering);
        }

        private void InitializeMassConverter()
        {
            // All three mass converters share the one id generator seeded with the highest element
            // and material ids, together with the run's numbering.
            cmassConverter = new CmassConverter(
                warpedGeneratorIds,
                elementsNumbering,
                nodesNumbering);

            conm1Converter = new Conm1Converter(
                warpedGeneratorIds,
                elementsNumbering,
                nodesNumbering);

            conm2Converter = new Conm2Converter(
                warpedGeneratorIds,
                elementsNumbering,
                nodesNumbering);
        }

        private void InitializeSolidElementsConverter()
        {
            // The solid converters take element numbering first and node numbering second, the
            // reverse of the surface converters.
            chexaConverter = new ChexaConverter(
                this.elementsNumbering,
                this.nodesNumbering);

            this.cpentaConverter = new CpentaConverter(
                this.elementsNumbering,
                this.nodesNumbering);

            ctetraConverter = new CtetraConverter(
                this.elementsNumbering,
                this.nodesNumbering);
        }

        private void InitializeScalarBushingConverter()
        {
            scalarSpringConverter = new ScalarSpringConverter(
                this.nodesNumbering,
                this.elementsNumbering);
        }

        private void InitializeGridConverter()
        {
            gridPointConverter = new GridPointConverter();
        }

        private void InitializeRigidBodyConverter(LoggerBase logger)
        {
            // RBE1 and RBE2 share one CouplingCalculator; RBE3 is built without one.
            var couplingCalculator = new CouplingCalculator();

            this.rbe1Converter = new Rbe1Converter(
                this.nodesNumbering, couplingCalculator, logger);

            this.rbe2Converter = new Rbe2Converter(
                this.nodesNumbering, couplingCalculator, logger);

            this.rbe3Converter = new Rbe3Converter(
                this.nodesNumbering, logger);
        }

        private void InitializeMaterialConverter()
        {
            mat1Converter = new Mat1Converter();
            mat2Converter = new Mat2Converter();
            mat9Converter = new Mat9Converter();
        }

        private void InitializeTemperatureDependent(NastranObjectModel nom)
        {
            // Only TempConverter also receives the whole input model.
            tempConverter = new TempConverter(loadNumbering, elementsNumbering, nom);
            tempdConverter = new TempdConverter();
            tempp1Converter = new Tempp1Converter(elementsNumbering, loadNumbering);
            temprbConverter = new TemprbConverter(elementsNumbering);
        }

        private void InitializeLoadConverter()
        {
            // All six load converters share loadNumbering and loadFactorFinder; the node- and
            // element-based ones also receive the matching numbering objects.
            gravConverter = new GravConverter(loadNumbering, loadFactorFinder);
            pload4Converter = new Pload4Converter(loadNumbering, loadFactorFinder, elementsNumbering);
            momentConverter = new MomentConverter(nodesNumbering, loadNumbering, loadFactorFinder);
            forceConverter = new ForceConverter(nodesNumbering, loadNumbering, loadFactorFinder);
            pload1Converter = new Pload1Converter(elementsNumbering, nodesNumbering, loadNumbering, loadFactorFinder);
            rforceConverter = new RforceConverter(loadFactorFinder, loadNumbering, nodesNumbering);
        }

        /// <summary>
        /// Returns 0 when there are no element lists at all. Otherwise it returns the largest Eid
        /// over every list; for example, lists with Eids {3, 17} and {9} give 17.
        /// </summary>
        private Int32 CheckHighestElementNumber(IList<List<IElementCard>> listOfAllElementLists)
        {
            if (listOfAllElementLists.Count <= 0)
            {
                return 0;
            }
            return listOfAllElementLists.Max(elList => elList.Max(el => el.Eid));
        }

        /// <summary>
        /// Takes the largest value among MAT1 Mid, PSHELL PID and CELAS1 Pid, starting from 0. For
        /// example, Mid 5, PID 12 and Pid 8 give 12, and all-empty lists give 0.
        /// </summary>
        private int CheckHighestMaterialNumber(List<Mat1> oBdf_Mat1,
            List<Pshell> oBdf_pShell, List<Celas1> oBdf_cElas1)
        {
            int highestMaterialNumber = 0;

            foreach (Mat1 item in oBdf_Mat1)
            {
                if (item.Mid > highestMaterialNumber)
                {
                    highestMaterialNumber = item.Mid;
                }
            }

            foreach (var item in oBdf_pShell)
            {
                if (item.PID > highestMaterialNumber)
                {
                    highestMaterialNumber = item.PID;
                }
            }

            foreach (var item in oBdf_cElas1)
            {
                if (item.Pid > highestMaterialNumber)
                {
                    highestMaterialNumber = item.Pid;
                }
            }
            return highestMaterialNumber;
        }

        /// <summary>
        /// For each surface and solid element, records a node count and a type code keyed by
        /// element id. The counts are returned; the type codes leave through the out map.
        /// </summary>
        private SortedDictionary<int, int>
            GetDetailsForSurfaceAndSolidElements(
            // Input
            List<Ctria3> oBdfCTria3, List<Ctria6> oBdfCTria6,
            List<Cquad4> oBdfCQuad4, List<Cquad8> oBdfCQuad8,
            List<Ctetra> oBdfCTetra, List<Cpenta> oBdfCPenta,
            List<Chexa> oBdfCHexa,
            // Output
            out SortedDictionary<int, int> elementTypeOnElementId)
        {
            // Overwritten for each card before use; its starting value is never stored.
            int elementType = 0;
            // Number of nodes on each elements is stored here
            SortedDictionary<int, int> numberOfNodesInElement = new SortedDictionary<int, int>();
            elementTypeOnElementId = new SortedDictionary<int, int>();

            // Key: ElementID ; Value: PropertyId
            SortedDictionary<int, int> elementIdAndProperties = new SortedDictionary<int, int>();

            // TRIA3
            foreach (Ctria3 item in oBdfCTria3)
            {
                // Last column(NELT = 25) refers to Nastran element setting(10103), but it is
                // not clear where it is used.
                elementType = 25;
                // SortedDictionary.Add throws ArgumentException on a repeated key, so an element
                // id that appears twice across these seven lists stops the conversion.
                numberOfNodesInElement.Add(item.Eid, 3);
                elementTypeOnElementId.Add(item.Eid, elementType);
                elementIdAndProperties.Add(item.Eid, item.Pid);
            }

            // TRIA6
            foreach (Ctria6 item in oBdfCTria6)
            {
                // Last column(NELT = 26) refers to Nastran element setting(10103), but it is
                // not clear where it is used.
                elementType = 26;
                numberOfNodesInElement.Add(item.Eid, 6);
                elementTypeOnElementId.Add(item.Eid, elementType);
                elementIdAndProperties.Add(item.Eid, item.Pid);
            }

            // QUAD4
            foreach (Cquad4 item in oBdfCQuad4)
            {
                // Last column(NELT = 24) refers to Nastran element setting(10103), but it is
                // not clear where it is used.
                elementType = 24;
                numberOfNodesInElement.Add(item.Eid, 4);
                elementTypeOnElementId.Add(item.Eid, elementType);
                elementIdAndProperties.Add(item.Eid, item.Pid);
            }

            // QUAD8
            foreach (Cquad8 item in oBdfCQuad8)
            {
                // Last column(NELT = 28) refers to Nastran element setting(10103), but it is
                // not clear where it is used.
                elementType = 28;
                numberOfNodesInElement.Add(item.Eid, 8);
                elementTypeOnElementId.Add(item.Eid, elementType);
                elementIdAndProperties.Add(item.Eid, item.Pid);
            }

            // CTETRA
            foreach (Ctetra item in oBdfCTetra)
            {
                // A zero at index 4 of Nodes selects code 33 with count 3; any other value selects
                // code 31 with count 6. Nodes must hold at least five entries.
                if (item.Nodes[4] == 0)
                {
                    // Last column(NELT = 33) refers to Nastran element setting(10103), but it is
                    // not clear where it is used.
                    elementType = 33;
                    numberOfNodesInElement.Add(item.Eid, 3);
                    elementTypeOnElementId.Add(item.Eid, elementType);
                    elementIdAndProperties.Add(item.Eid, item.Pid);
                }
                else
                {
                    elementType = 31;
                    numberOfNodesInElement.Add(item.Eid, 6);
                    elementTypeOnElementId.Add(item.Eid, elementType);
                    elementIdAndProperties.Add(item.Eid, item.Pid);
                }
            }

            // CPENTA
            foreach (Cpenta item in oBdfCPenta)
            {
                // A zero at index 6 selects code 32 with count 3; otherwise code 30 with count 6.
                // At least seven entries are required.
                if (item.Nodes[6] == 0)
                {
                    // Last column(NELT = 32) refers to Nastran element setting(10103), but it is
                    // not clear where it is used.
                    elementType = 32;
                    numberOfNodesInElement.Add(item.Eid, 3);
                    elementTypeOnElementId.Add(item.Eid, elementType);
                    elementIdAndProperties.Add(item.Eid, item.Pid);
                }
                else
                {
                    elementType = 30;
                    numberOfNodesInElement.Add(item.Eid, 6);
                    elementTypeOnElementId.Add(item.Eid, elementType);
                    elementIdAndProperties.Add(item.Eid, item.Pid);
                }
            }

            // CHEXA
            foreach (Chexa item in oBdfCHexa)
            {
                // A zero at index 8 selects code 21 with count 4; otherwise code 20 with count 8.
                // At least nine entries are required.
                if (item.Nodes[8] == 0)
                {
                    // Last column(NELT = 21) refers to Nastran element setting(10103), but it is
                    // not clear where it is used.
                    elementType = 21;
                    numberOfNodesInElement.Add(item.Eid, 4);
                    elementTypeOnElementId.Add(item.Eid, elementType);
                    elementIdAndProperties.Add(item.Eid, item.Pid);
                }
                else
                {
                    elementType = 20;
                    numberOfNodesInElement.Add(item.Eid, 8);
                    elementTypeOnElementId.Add(item.Eid, elementType);
                    elementIdAndProperties.Add(item.Eid, item.Pid);
                }
            }

            // Only the node counts are returned; the property ids gathered alongside stay local.
            return numberOfNodesInElement;
        }

        private void ConvertSuperElementLevel(ref IDENT oFEM_Ident)
        {
            // Fixed values; nothing is read from the input model.
            oFEM_Ident.SLEVEL = 1;
            oFEM_Ident.SELTYP = 1;
            oFEM_Ident.SELMOD = 3;
        }

        /// <summary>
        /// This function converts the plate thicknesses of the PSHELL
        /// properties to GELTH objects.
        /// </summary>
        /// 
        /// <param name="oBdf_pShell">List of Nastran PSHELL</param>
        /// <param name="oFem_gElTh">List of SESAM GELTH Objects</param>
        private void ConvertPlateThick
            (List<Pshell> oBdf_pShell, ref List<GELTH> oFem_gElTh)
        {
            // Writes one GELTH per PSHELL with no merging, and GEONO takes the PSHELL PID
            // directly, so thickness numbers equal property ids.
            foreach (Pshell itemPShell in oBdf_pShell)
            {
                GELTH gElTh = new GELTH();
                gElTh.GEONO = itemPShell.PID;
                gElTh.TH = itemPShell.T;
                gElTh.NAME = "";
                gElTh.NINT = 0;
                oFem_gElTh.Add(gElTh);
            }
        }

        private void ConvertSuperElementNodes(
            List<CSUPEXT> oBdf_SupExt,
            ref List<BNBCD> oFem_BnBcd)
        {
            // Each CSUPEXT card produces BNBCD records for its grid points, using one prepared
            // record per card.
            foreach (CSUPEXT itemCSupExt in oBdf_SupExt)
            {
                // Six DOFs, each with fix code 4. Only NODENO changes for each grid point before
                // the record is added.
                BNBCD currBoundConditionDef = new BNBCD();
                currBoundConditionDef.NDOF = 6;
                currBoundConditionDef.FIX1 = 4;
                currBoundConditionDef.FIX2 = 4;
                currBoundConditionDef.FIX3 = 4;
                currBoundConditionDef.FIX4 = 4;
                currBoundConditionDef.FIX5 = 4;
                currBoundConditionDef.FIX6 = 4;

                for (int gridIndex = 0; gridIndex < itemCSupExt.Gi.Count; gridIndex++)
                {
                    int nGI = itemCSupExt.Gi[gridIndex];
                    // A grid id without a positive internal node number is skipped.
                    int nodeNo = nodesNumbering.GetInternalNodeNumber(nGI);

                    if (nodeNo <= 0) continue;
                    currBoundConditionDef.NODENO = nodeNo;
                    oFem_BnBcd.Add(currBoundConditionDef);
                }
            }
        }

        /// <summary>
        /// Method to convert the Nastran groups to SESAM TDSETNAM & GSETMEMB
        /// </summary>
        /// 
        /// <param name="oBdf_Group">Instance to Groups DTO class</param>
        /// <param name="oFem_tdSetNam">Instance to set name list</param>
        /// <param name="oFem_gSetMemb">Instance to Group Member list</param>
        private void ConvertSetGroup(
            List<Groups> oBdf_Group,
            ref List<TDSETNAM> oFem_tdSetNam,
            ref List<GSETMEMB> oFem_gSetMemb)
        {
            // Counts groups from 1, and the value becomes the ISREF shared by each set's TDSETNAM
            // and GSETMEMB records.
            Int32 currElmntNum = 0;
            foreach (Groups iGrp in oBdf_Group)
            {
                currElmntNum++;
                TDSETNAM setName = new TDSETNAM();
                GSETMEMB groupMember = new GSETMEMB();

                setName.SETNAME = iGrp.NAME;
                setName.NFIELD = 4;
                setName.ISREF = currElmntNum;

                // CODNAM is 100 plus the name length capped at 64. For example, a 10-character
                // name gives 110, and an 80-character name gives 164.
                var nameLength = iGrp.NAME.Length;
                if (nameLength > 64)
                    nameLength = 64;
                setName.CODNAM = 100 + nameLength;
                setName.CODTXT = 0;
                oFem_tdSetNam.Add(setName);

                groupMember.ISREF = currElmntNum;
                // INDEX numbers the member records of one group from 1, rising each time a full
                // record is written.
                var index = 1;
                groupMember.INDEX = index;
                groupMember.ISORIG = 0;
                groupMember.ISTYPE = 0;
                // ISTYPE 1 marks node members. A group with neither NODE1 nor EID1 entries
                // produces only its TDSETNAM record.
                if (iGrp.NODE1.Count > 0)
                {
                    groupMember.IRMEMB = new List<Int32>();
                    groupMember.ISTYPE = 1;
                    for (Int32 LstIndex = 0; LstIndex < iGrp.NODE1.Count; LstIndex++)
                    {
                        // Each NODE1 entry pairs with the NODE2 entry at the same index to form an
                        // inclusive range; for example, 10 and 12 visit grid ids 10, 11 and 12. A
                        // start above its end adds nothing.
                        var startValue = Convert.ToInt32(iGrp.NODE1[LstIndex]);
                        var endValue = Convert.ToInt32(iGrp.NODE2[LstIndex]);
                        for (int currentNodeIndex = startValue;
                            currentNodeIndex <= endValue;
                            currentNodeIndex++)
                        {
                            var nodesNumber = nodesNumbering.GetInternalNodeNumber(currentNodeIndex);
                            // Ids without a positive internal number are skipped before the size
                            // check, so only added members count.
                            if (nodesNumber <= 0) continue;

                            groupMember.IRMEMB.Add(nodesNumber);
                            // A record is written once it holds 1019 members, with NFIELD 1024
                            // (1019 plus 5). For example, 2500 valid nodes give records of 1019,
                            // 1019 and 462 members, with INDEX 1, 2, 3 and NFIELD 1024, 1024, 467.
                            if (groupMember.IRMEMB.Count >= 1019)
                            {
                                groupMember.NFIELD = 1024;
                                oFem_gSetMemb.Add(groupMember);
                                index += 1;
                                groupMember.INDEX = index;
                                groupMember.IRMEMB = new List<Int32>();
                            }
                        }
                    }
                    // The remainder is written with NFIELD equal to the count plus 5. If the
                    // members filled exactly a multiple of 1019, this last record has no members
                    // and NFIELD 5.
                    groupMember.NFIELD = groupMember.IRMEMB.Count + 5;
                    oFem_gSetMemb.Add(groupMember);
                }
                // Element members start again at INDEX 1 with ISTYPE 2, under the same ISREF as
                // any node records of this group.
                if (iGrp.EID1.Count > 0)
                {
                    index = 1;
                    groupMember.INDEX = index;
                    groupMember.IRMEMB = new List<Int32>();
                    groupMember.ISTYPE = 2;
                    for (Int32 LstIndex = 0; LstIndex < iGrp.EID1.Count; LstIndex++)
                    {
                        // EID1 and EID2 entries pair up as inclusive element id ranges, read the
                        // same way as the node ranges.
                        var startValue = Convert.ToInt32(iGrp.EID1[LstIndex]);
                        var endValue = Convert.ToInt32(iGrp.EID2[LstIndex]);
                        for (int currentElementIndex = startValue;
                            currentElementIndex <= endValue;
                            currentElementIndex++)
                        {
                            int elementsNumber = elementsNumbering
                                .GetInternalElementNumber(currentElementIndex);
                            // Unlike the node loop, this loop does not skip ahead: the size check
                            // below also runs after an unmapped id. Right after a full record is
                            // written the list is empty, so a record is never written twice.
                            if (elementsNumber > 0)
                            {
                                groupMember.IRMEMB.Add(elementsNumber);
                            }

                            if (groupMember.IRMEMB.Count >= 1019)
                            {
                                groupMember.NFIELD = 1024;
                                oFem_gSetMemb.Add(groupMember);
                                index += 1;
                                groupMember.INDEX = index;
                                groupMember.IRMEMB = new List<Int32>();
                            }
                        }
                    }
                    // Same rule as the node records: the last record holds the remainder, and
                    // NFIELD is its count plus 5.
                    groupMember.NFIELD = groupMember.IRMEMB.Count + 5;
                    oFem_gSetMemb.Add(groupMember);
                }
            }
        }
        #endregion Methods

        #region Fields

        /// <summary>
        /// One instance for the object's lifetime; it is cleared at the start of each run and
        /// passed to the aggregator, LoadNumbering and LoadFactorFinder.
        /// </summary>
        private readonly List<LoadCaseConnector> loadCombinationsList = new List<LoadCaseConnector>();

        /// <summary>
        /// Reassigned on every run from the GRID list; maps input grid ids to internal node
        /// numbers, and ids without a mapping give a value of 0 or less.
        /// </summary>
        private NastranNodes nodesNumbering;

        /// <summary>
        /// Reassigned on every run and shared by the load, temperature, constraint and load case
        /// name converters.
        /// </summary>
        private LoadNumbering loadNumbering;


        /// <summary>
        /// Reassigned on every run and shared by every element converter and by the group
        /// conversion.
        /// </summary>
        private ElementsNumbering elementsNumbering;

        private IElementConverter<Cbeam> cbeamConverter;
        private IElementConverter<Cbar> cbarConverter;
        private IElementConverter<Crod> crodConverter;
        private Ctria3Converter ctria3Converter;
        private Ctria6Converter ctria6Converter;
        private Cquad4Converter cquad4Converter;
        private Cquad8Converter cquad8Converter;
        /// <summary>
        /// Seeded on every run with the highest element id and the highest material/property id,
        /// and shared by the mass converters.
        /// </summary>
        private WarpedGeneratorOfIds warpedGeneratorIds;
        private ChexaConverter chexaConverter;
        private CpentaConverter cpentaConverter;
        private CtetraConverter ctetraConverter;
        private ScalarSpringConverter scalarSpringConverter;
        private CmassConverter cmassConverter;
        private Conm1Converter conm1Converter;
        private Conm2Converter conm2Converter;
        private GridPointConverter gridPointConverter;
        private Rbe1Converter rbe1Converter;
        private Rbe2Converter rbe2Converter;
        private Rbe3Converter rbe3Converter;
        private TempConverter tempConverter;
        private Tempp1Converter tempp1Converter;
        private TemprbConverter temprbConverter;
        private TempdConverter tempdConverter;
        private Mat1Converter mat1Converter;
        private Mat2Converter mat2Converter;
        private Mat9Converter mat9Converter;
        /// <summary>
        /// Reassigned on every run over the shared combination list.
        /// </summary>
        private LoadFactorFinder loadFactorFinder;

        private GravConverter gravConverter;
        private ForceConverter forceConverter;
        private MomentConverter momentConverter;
        private Pload4Converter pload4Converter;
        private Pload1Converter pload1Converter;
        private RforceConverter rforceConverter;
        /// <summary>
        /// Created on every run; after subcase identification it is only kept as a field.
        /// </summary>
        private LoadAggregator loadAggregator = null;
        private FixedBoundaryConditionsConverter fixedBoundaryConditionsConverter;
        private LoadCaseNameConverter loadCaseNameConverter;

        #endregion Fields
    }
}
