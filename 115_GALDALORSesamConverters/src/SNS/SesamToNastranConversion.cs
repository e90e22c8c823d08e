using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Licensing;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Common.Services.RuntimeProtect;
using GALDALOR.Sesam.Converters.SNS.Common;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.MassElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.ScalarBushingElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SolidElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Loads;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.Isotropic;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using GALDALOR.Sesam.Converters.SNS.SesamModel;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Materials;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Transformation;
using GALDALOR.Sesam.Converters.SNS.SesamModel.ElementType;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran.Loads;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran.Materials;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements.ProfileConverters;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.ShellElements;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran.BoundaryConditions;
using GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.RigidElements;

namespace GALDALOR.Sesam.Converters.SNS
{
    /// <summary>
    /// This is the main implementation class
    /// The API of the Ses2Nas can be used throug this object
    /// </summary>
    public sealed class SesamToNastranConversion
    {
        private readonly SesamNodesNumbering nodesNumbering;
        private readonly SesamElementsNumbering elementsNumbering;

        /// <summary>
        /// We need every shell property (PSHELL in nastran) been 
        /// unique, which means that no two or more elements can share
        /// the same shell property. To achieve this, the next variable
        /// is created to dinamically generate an id for a shell property
        /// that takes account of the reference in the sesam geometry
        /// element, and the needing of membrane property instead of shell property.
        /// </summary>
        private readonly IdMultiplexer<BoolIdCouple> shellPropertiesIdGenerator = new IdMultiplexer<BoolIdCouple>();
        private readonly SesamMaterialNumbering materialNumbering;
        private BeamConverter beamConverter;
        private SurfaceLoadConverter surfaceLoadConverter;
        private readonly BeisteConverter beisteConverter;
        private MisoselConverter misoselConverter;
        private readonly RigidBodyConverter rigidBodyConverter;
        private readonly BnbcdConverter bnbcdConverter;
        private readonly BgravConverter bgravConverter;
        private readonly MgsprngConverter springConverter;
        private readonly ThreeNodedBeamConverter threeNodedBeamConverter;
        private readonly LoadcasesConverter loadcasesConverter;

        private readonly List<ElementType> ignoredElementTypes = new List<ElementType>()
            {
                ElementType.ITET, ElementType.IPRI, ElementType.LHEX, ElementType.TPRI, ElementType.TETR, ElementType.IHEX
            };

        private readonly List<GELMNT1> notConvertedElements = new List<GELMNT1>();

        public SesamToNastranConversion()
        {
            nodesNumbering = new SesamNodesNumbering();
            elementsNumbering = new SesamElementsNumbering();
            materialNumbering = new SesamMaterialNumbering();
            beamConverter = new BeamConverter(nodesNumbering, materialNumbering);
            surfaceLoadConverter = new SurfaceLoadConverter(nodesNumbering, elementsNumbering);
            beisteConverter = new BeisteConverter(elementsNumbering);
            misoselConverter = new MisoselConverter();
            rigidBodyConverter = new RigidBodyConverter(nodesNumbering);
            bnbcdConverter = new BnbcdConverter(nodesNumbering);
            bgravConverter = new BgravConverter();
            springConverter = new MgsprngConverter(nodesNumbering, elementsNumbering, materialNumbering);
            threeNodedBeamConverter = new ThreeNodedBeamConverter(beamConverter, elementsNumbering);
            loadcasesConverter = new LoadcasesConverter();
        }

        public bool ConvertFemToBdf(SesamObjectModel oFem, NastranObjectModel oBdf, IProgressListener oProgress,
                                    LoggerBase logger)
        {
            // The ticket is set to null first, so the finally block only releases a ticket that
            // was actually acquired. If acquiring it throws, nothing is released.
            ILicenseTicket licenseTicket = null;
            try
            {
                // SES_NAS
                licenseTicket =
                    LicenseService.GetLicenseTicket(this /* owner */, "SES_NAS", 1 /* amount */);

                // work
                if (!ConvertFemToBdfImpl(oFem, oBdf, oProgress, logger))
                {
                    // A false result means the conversion was cancelled. The ticket is still
                    // released in finally.
                    return false;
                }
            }
            finally
            {
                // make sure any acquired license resource will eventually be released again
                if (licenseTicket != null)
                {
                    LicenseService.ReleaseLicenseTicket(licenseTicket);
                }
            }
            return true;
        }

        /// <summary>
        /// Convert information from Sesam to Nastran Object model
        /// </summary>
        /// <param name="oFem">Fe extended model of Sesam (v4.4)</param>
        /// <param name="oBdf">Nastran extended model</param>
        /// <param name="oProgress">Interface to progress bar</param>
        /// <param name="logger">interface to log reporting</param>
        private bool ConvertFemToBdfImpl(SesamObjectModel oFem, NastranObjectModel oBdf, IProgressListener oProgress, LoggerBase logger)
        {
            SesamModelWrapper sesam = new SesamModelWrapper(oFem);
            // The task is started with 100 units, and the stage percentages below run up to 70
            // before FinishTask.
            oProgress.StartTask("Conversion.", 100);
            logger += "Starting conversion.";
            // The node, element and material numberings must be set up before any converter runs,
            // because every converter created in the constructor shares these instances for id
            // lookups.
            nodesNumbering.Initialize(oFem._arGNODE);
            elementsNumbering.Initialiaze(oFem._arGELMNT1);
            materialNumbering.Initialize(oFem.GetCards<IMaterial>());

            oProgress.UpdateProgress("Converting Nodes. ", 35);
            logger += "Converting Nodes.";
            if (oProgress.CancelRequested) return false;
            ConvertNodeCoordinates(oBdf._arGRID, oFem._arGNODE, oFem._arGCOORD);

            oProgress.UpdateProgress("Converting elements and beams. ", 40);
            if (oProgress.CancelRequested) return false;
            List<IProfileFinder> profileFinders = new List<IProfileFinder>
                {
                    new ProfileFinder<GBOX>(oFem._arGBOX, new GboxProfileConverter()),
                    new ProfileFinder<GIORH>(oFem._arGIORH, new GiorhProfileConverter()),
                    new ProfileFinder<GUSYI>(oFem._arGUSYI, new GusyiProfileConverter()),
                    new ProfileFinder<GLSEC>(oFem._arGLSEC, new GlsecProfileConverter()),
                    new ProfileFinder<GCHAN>(oFem._arGCHAN, new GchanProfileConverter()),
                    new ProfileFinder<GPIPE>(oFem._arGPIPE, new GpipeProfileConverter()),
                    new ProfileFinder<GBARM>(oFem._arGBARM, new GbarmProfileConverter()),
                };
            logger += "Converting beams and surface Elements.";
            ConvertElementGeometry(oFem._arGELMNT1, oFem._arGELREF1, oFem._arMAXSPR, oFem._arMGSPRNG, oFem._arMGMASS,
                oFem._arGELTH, oFem._arGUSYI,
                oFem, sesam, profileFinders,
                oBdf, ref oBdf._arCELAS1, ref oBdf._arPELAS, ref oBdf._arCQUAD4, ref oBdf._arCQUAD8, ref oBdf._arCTRIA3,
                ref oBdf._arCTRIA6, ref oBdf._arCONM1, ref oBdf._arCONM2, ref oBdf._arCHEXA,
                ref oBdf._arCPENTA, ref oBdf._arCTETRA, ref oBdf._arPSHELL, ref oBdf._arPSOLID, oProgress, logger);

            oProgress.UpdateProgress("Converting Rigid body Elements. ", 45);
            logger += "Converting Rigid body Elements.";
            if (oProgress.CancelRequested) return false;
            rigidBodyConverter.ConvertRigidBodyElement(oFem._arBLDEP, oBdf._arRBE2, oBdf.GetListsWithCards<IElementCard>(), logger);

            oProgress.UpdateProgress("Converting Beam Loads. ", 50);
            logger += "Converting Beam Loads.";
            if (oProgress.CancelRequested) return false;
            ConvertBeamLoad(oFem._arBELOAD1, sesam, ref oBdf._arPLOAD1, logger);

            oProgress.UpdateProgress("Converting Element Loads. ", 55);
            if (oProgress.CancelRequested) return false;
            logger += "Converting Element Loads.";
            surfaceLoadConverter.ConvertElementLoad(oFem._arBEUSLO, oBdf._arPLOAD4, oBdf._arCPENTA, oBdf._arCHEXA, oBdf._arCTETRA, notConvertedElements, oProgress, logger);

            oProgress.UpdateProgress("Converting Gravity Loads. ", 55);
            if (oProgress.CancelRequested) return false;
            // The subcases are added before the gravity and temperature conversions, because both
            // read SUBCASE_ALL.
            var subcases = loadcasesConverter.ConvertLoadcases(sesam, oBdf);
            oBdf._arSUBCASE_ALL.AddRange(subcases);
            logger += "Converting Gravity Loads.";
            bgravConverter.ConvertGravityLoad(oFem._arBGRAV, oBdf._arSUBCASE_ALL, oBdf._arLOAD, oBdf._arGRAV);

            oProgress.UpdateProgress("Converting Rigid Body Loads. ", 55);
            if (oProgress.CancelRequested) return false;
            new RigibBodyLoadsConverter().ConvertRigidBodyLoad(oFem._arBRIGAC, oFem._arBRIGDI, oFem._arBRIGVE, ref oBdf._arRFORCE, logger);

            oProgress.UpdateProgress("Converting Nodal Loads. ", 60);
            if (oProgress.CancelRequested) return false;
            logger += "Converting Nodal Loads.";
            ConvertNodalLoad(oFem._arBNLOAD, ref oBdf._arFORCE, ref oBdf._arMOMENT);
            ConvertNodalPointMasses(oFem._arBNMASS, ref oBdf._arCONM1);

            oProgress.UpdateProgress("Converting Boundary Conditions. ", 62);
            if (oProgress.CancelRequested) return false;
            foreach (BNTRCOS bntrcos in oFem._arBNTRCOS)
            {
                // Coordinate systems are added before the grids' CD fields point at them by
                // TRANSNO below.
                Cord2R currentCord2R = ConvertBntrcosToCord2r(bntrcos);
                oBdf._arCORD2R.Add(currentCord2R);
            }
            logger += "Converting Boundary Conditions.";
            // This runs after the grids are created, because it only updates grids that already
            // exist in the list.
            ConvertCoordinateSystemsForBoundaryConditions(oFem._arBNDOF, ref oBdf._arGRID);
            bnbcdConverter.ConvertBoundaryCondition(oFem._arBNBCD, oBdf._arSPC1, oBdf._arCSUPEXT, logger);
            ConvertEnforcedDisplacement(oFem._arBNDISPL, ref oBdf._arSPCD, logger);

            oProgress.UpdateProgress("Converting thickness and material definition. ", 65);
            if (oProgress.CancelRequested) return false;
            logger += "Converting thickness and material definition.";
            misoselConverter.ConvertAll(oFem._arMISOSEL, oBdf._arMAT1);
            ConvertAnisotropicShellMaterial(oFem._arMORSMEL, oFem._arMTRMEL, ref oBdf._arMAT2, logger);
            ConvertAnisotropicSolidMaterial(oFem._arMORSSOL, oFem._arBNTRCOS, oFem._arMTRSOL,
                                            ref oBdf._arMAT9, ref oBdf._arCORD3G, logger);

            oProgress.UpdateProgress("Converting Set to Groups. ", 70);
            logger += "Converting Set to Groups.";
            if (oProgress.CancelRequested) return false;
            ConvertSetToGroup(oFem._arTDSETNAM, oFem._arGSETMEMB, ref oBdf._arGROUP);

            // sets the temperatures
            beisteConverter.ConvertBeamAndElementTemperature(oFem._arBEISTE, oBdf._arSUBCASE_ALL, oBdf._arLOAD, oBdf._arTEMPRB, oBdf._arTEMPP1, logger);

            oProgress.FinishTask();
            return true;
        }

        /// <summary>
        /// Transfers base of MPC Constraints (used in geometry definition)
        /// </summary>
        /// <param name="oBdf_GridList"></param>
        /// <param name="oFEM_GNodeList"></param>
        /// <param name="oFEM_GCoordList"></param>
        private void ConvertNodeCoordinates(List<GRID> oBdf_GridList, List<GNODE> oFEM_GNodeList, List<GCOORD> oFEM_GCoordList)
        {
            int iCount = oFEM_GNodeList.Count;
            for (int iSesamNode = 1; iSesamNode < iCount + 1; iSesamNode++)
            {
                // This pairs the GNODE list with the GCOORD list by position, so both lists must
                // be in the same node order and GCOORD must hold at least as many entries as
                // GNODE.
                int currentGridId = Convert.ToInt32(oFEM_GNodeList[iSesamNode - 1].NODEX);
                Point3D cordinate = oFEM_GCoordList[iSesamNode - 1].GetPoint3D();

                // The grid id is NODEX taken directly, not a value mapped through nodesNumbering.
                GRID currentGrid = new GRID(currentGridId, 0, cordinate.X, cordinate.Y, cordinate.Z, 0);
                oBdf_GridList.Add(currentGrid);
            }
        }

        /// <summary>
        ///  Converts topology and load cases of Sesam model
        /// </summary>
        /// <param name="gelmnt1s">Element topology and element property reference of Sesam for truss and beam elements</param>
        /// <param name="oFem_gElRef1">Property reference list (Shell element property)</param>
        /// <param name="oFem_mAxSpr">Structure king elastic spring properties</param>
        /// <param name="oFem_mGSprng">Structure king non-linear spring properties</param>
        /// <param name="oFem_gElTh">Shell thickness property</param>
        /// <param name="oFem_gUnSyI">Unsymmetric sections properties</param>
        /// <param name="oFem_mgMass">Mass of the elements properties</param>
        /// <param name="oBdf_cQuad4">Nastran quad4 element list</param>
        /// <param name="oBdf_cQuad8">Nastran quad8 element list</param>
        /// <param name="oBdf_cTria3">Nastran tria3 element list</param>
        /// <param name="oBdf_cTria6">Nastran tria6 element list</param>
        /// <param name="oBdf_ConM1">Nastran with full mass matrix CONM1 element list</param>
        /// <param name="oBdf_ConM2">Nastran with scalare mass CONM2 element list</param>
        /// <param name="oBdf_cElas1">Beam elastic spring element 1</param>
        /// <param name="oBdf_pElas">Beam elastic spring element 2</param>
        private void ConvertElementGeometry(List<GELMNT1> gelmnt1s, List<GELREF1> oFem_gElRef1, List<MAXSPR> oFem_mAxSpr, 
            List<MGSPRNG> oFem_mGSprng, List<MGMASS> oFem_mgMass, List<GELTH> oFem_gElTh, List<GUSYI> oFem_gUnSyI,
            SesamObjectModel sesam, SesamModelWrapper sesamWrapper, List<IProfileFinder> profileFinders, NastranObjectModel nastran,
            ref List<Celas1> oBdf_cElas1, ref List<Pelas> oBdf_pElas, ref List<Cquad4> oBdf_cQuad4, ref List<Cquad8> oBdf_cQuad8,
            ref List<Ctria3> oBdf_cTria3, ref List<Ctria6> oBdf_cTria6,
            ref List<Conm1> oBdf_ConM1, ref List<Conm2> oBdf_ConM2,
            ref List<Chexa> chexaList, ref List<Cpenta> cpentaList, ref List<Ctetra> ctetraList, ref List<Pshell> bdfPshellList, ref List<Psolid> psolidList, IProgressListener oProgress, LoggerBase logger)
        {
            int totalGelmnt1sCount = gelmnt1s.Count;
            // Progress is reported about 150 times over the whole element list. Example: 3000
            // elements give a chunk of 20, so an update comes every 20th element.
            int chunkSize = totalGelmnt1sCount / 150;
            // With fewer than 150 elements the division gives 0, and the modulo below would divide
            // by zero. Forcing 1 makes it report on every element.
            if (chunkSize < 1) chunkSize = 1;
            int processedGelmnt1sCount = 0;

            if (oFem_gUnSyI.Count > 0)
            {
                logger.Warn(this, "Unsymmetrical I-sections are converted to single-symmetrical profile.");
            }

            foreach (GELMNT1 sesamElement in gelmnt1s)
            {
                // The target id is looked up before the ignore check, so it is fetched even for
                // elements that are skipped later.
                int currentElementId = elementsNumbering.GetTargetId(sesamElement.ELNO);
                processedGelmnt1sCount = processedGelmnt1sCount + 1;
                if (processedGelmnt1sCount%chunkSize == 0)
                {
                    oProgress.UpdateProgress("Converting Element no " + processedGelmnt1sCount + " of " + totalGelmnt1sCount + " ", 47);
                    // A cancel here only leaves this method. The caller keeps going until its next
                    // cancel check.
                    if (oProgress.CancelRequested) return;
                }

                int elementType = Convert.ToInt32(sesamElement.ELTYP);

                // This list of solid types is checked before the switch. Those types never reach
                // their switch cases, and they are recorded as not converted.
                if (IsIgnored((ElementType) elementType))
                {
                    LogNotSupported(sesamElement, logger);
                    notConvertedElements.Add(sesamElement);
                    continue;
                }

                // Some cases pass a new wrapper instead of this one; each wrapper is built over
                // the same Nastran model.
                NastranModelWrapper nastranWrapper = new NastranModelWrapper(nastran);
                switch (elementType)
                {
                    case 10: // trass, truss1
                        TrussConverter trussConverter = new TrussConverter(nodesNumbering);
                        trussConverter.ConvertTrussElement(sesamElement, sesamWrapper, new NastranModelWrapper(nastran));
                        continue;
                    
                    case 11:
                        GELREF1 gElRef1ForLinearElement = sesamWrapper.GetElementPropertyReference(Convert.ToInt32(sesamElement.ELNO));
                        int materialNoForLinearElement = Convert.ToInt32(gElRef1ForLinearElement.MATNO);
                        // If no MGMASS matches the material, a new default MGMASS is returned, and
                        // its Mij is read straight away.
                        MGMASS massProperties = GetMassProperties(materialNoForLinearElement, oFem_mgMass);
                        double massInX = massProperties.Mij[0, 0];
                        double massInY = massProperties.Mij[1, 1];
                        double massInZ = massProperties.Mij[2, 2];
                        // Equal translational masses go to a CONM2 scalar mass with the rotational
                        // inertias on its diagonal. Otherwise a CONM1 keeps the three masses
                        // separately. Off-diagonal terms are never copied in either case.
                        if (massInX == massInY && massInY == massInZ)
                        {
                            Conm2 conm2 = new Conm2();
                            conm2.Eid = currentElementId;
                            conm2.G = nodesNumbering.GetTargetId(sesamElement.InternalNodes[0]);
                            conm2.CID = 0;
                            conm2.M = massInX;
                            conm2.X1 = 0;
                            conm2.X2 = 0;
                            conm2.X3 = 0;
                            conm2.I11 = massProperties.Mij[3, 3];
                            conm2.I21 = 0;
                            conm2.I22 = massProperties.Mij[4, 4];
                            conm2.I31 = 0;
                            conm2.I32 = 0;
                            conm2.I33 = massProperties.Mij[5, 5];
                            oBdf_ConM2.Add(conm2);
                        }
                        else
                        {
                            Conm1 conm1 = new Conm1();
                            conm1.Eid = currentElementId;
                            conm1.G = nodesNumbering.GetTargetId(sesamElement.InternalNodes[0]);
                            conm1.CID = 0;
                            conm1.Mij[0, 0] = massInX;
                            conm1.Mij[1, 1] = massInY;
                            conm1.Mij[2, 2] = massInZ;
                            conm1.Mij[3, 3] = massProperties.Mij[3, 3];
                            conm1.Mij[4, 4] = massProperties.Mij[4, 4];
                            conm1.Mij[5, 5] = massProperties.Mij[5, 5];
                            oBdf_ConM1.Add(conm1);
                        }
                        continue;


                    case 15: // 2nodded beam
                        /// If we call a 2nded beam, we suppose that the geometry
                        /// has extreme nodes and angle for the local plane.
                        beamConverter.Convert2NodedBeamElement(sesamElement, profileFinders, new NastranModelWrapper(nastran), sesam, sesamWrapper, logger);
                        continue;

                    case 18:
                        // Each type-18 element passes the whole MGSPRNG list to the spring
                        // converter together with the current element.
                        springConverter.ConvertAll(oFem_mGSprng, sesamWrapper, oBdf_cElas1, oBdf_pElas, sesamElement);
                        continue;

                    case 22:
                    case 23:
                        threeNodedBeamConverter.Convert(sesamElement, sesam, sesamWrapper, nastran, profileFinders, logger);
                        continue;

                    case 40:
                        logger.Warn(this, "Conversion of 2-noded springs is not supported in current version.");
                        continue;
                        
                    case 9:
                    // Types 9 and 42 go to a QUAD4 as a membrane; that is what the true flag asks
                    // for. Type 24 uses false for membrane plus bending.
                    case 42:// 4nodded quadrilateral shell Linear Strain Triangle (LST) membran
                        Quad4Converter quad4MembraneConverter = new Quad4Converter(shellPropertiesIdGenerator);
                        quad4MembraneConverter.ConvertElement(sesamElement, currentElementId, sesamWrapper, nastranWrapper, nodesNumbering, true, logger);
                        continue;

                    case 24: // 4nodded quadrilateral shell Isoparametric element Membrane plus bending
                        Quad4Converter quad4Converter = new Quad4Converter(shellPropertiesIdGenerator);
                        quad4Converter.ConvertElement(sesamElement, currentElementId, sesamWrapper, nastranWrapper, nodesNumbering, false, logger);
                        continue;

                    case 3:
                    case 41:// 3nodded triangular shell Linear Strain Triangle (LST) membran
                        Tria3Converter tria3MembraneConverter = new Tria3Converter(shellPropertiesIdGenerator);
                        tria3MembraneConverter.ConvertElement(sesamElement, currentElementId, sesamWrapper, nastranWrapper, nodesNumbering, true, logger);
                        continue;

                    case 25:// 3nodded triangular shell Linear Strain Triangle (LST) membran and bending
                        Tria3Converter tria3Converter = new Tria3Converter(shellPropertiesIdGenerator);
                        tria3Converter.ConvertElement(sesamElement, currentElementId, sesamWrapper, nastranWrapper, nodesNumbering, false, logger);
                        continue;

                    case 6:
                    case 43:// 6nodded triangular shell Linear Strain Triangle (LST) membran
                        Tria6Converter tria6MembraneConverter = new Tria6Converter(shellPropertiesIdGenerator);
                        tria6MembraneConverter.ConvertElement(sesamElement, currentElementId, sesamWrapper, nastranWrapper, nodesNumbering, true, logger);
                        continue;

                    case 26:
                    case 34:
                    case 67:// 6nodded triangular shell Linear Strain Triangle (LST) membran and bending
                        Tria6Converter tria6Converter = new Tria6Converter(shellPropertiesIdGenerator);
                        tria6Converter.ConvertElement(sesamElement, currentElementId, sesamWrapper, nastranWrapper, nodesNumbering, false, logger);
                        continue;

                    case 8:
                    case 44:// 8nodded quadrilateral shell Super Parametric (STR) membran
                        Quad8Converter quad8MembraneConverter = new Quad8Converter(shellPropertiesIdGenerator);
                        quad8MembraneConverter.ConvertElement(sesamElement, currentElementId, sesamWrapper, nastranWrapper, nodesNumbering, true, logger);
                        continue;

                    case 28:
                    case 29:
                    case 66:// 8nodded quadrilateral shell Super Parametric (STR) membran and bending
                        Quad8Converter quad8Converter = new Quad8Converter(shellPropertiesIdGenerator);
                        quad8Converter.ConvertElement(sesamElement, currentElementId, sesamWrapper, nastranWrapper, nodesNumbering, false, logger);
                        continue;

                    case 33: // 10nodded tretrahedron	-- Ctetra
                        TetrahedronConverter tetrahedronConverter =
                             new TetrahedronConverter(nodesNumbering);
                        tetrahedronConverter.ConvertTetrahedron(oFem_gElRef1, currentElementId, sesamElement, ctetraList, psolidList, 33);
                        continue;

                    case 31: // 4nodded Tetrahedron	-- Ctetra
                        TetrahedronConverter tetrahedronConverter4Nodded =
                            new TetrahedronConverter(nodesNumbering);
                        tetrahedronConverter4Nodded.ConvertTetrahedron(oFem_gElRef1, currentElementId, sesamElement, ctetraList, psolidList, 31);
                        continue;

                    case 32: // 15nodded Prism	-- Cpenta
                        PrismConverter prismConverter =
                            new PrismConverter(nodesNumbering);
                        prismConverter.ConvertPrism(oFem_gElRef1, currentElementId, sesamElement, cpentaList, psolidList, 32);
                        continue;

                    case 30: // 6nodded Prism	-- Cpenta
                        PrismConverter prismConverter6Nodded =
                            new PrismConverter(nodesNumbering);
                        prismConverter6Nodded.ConvertPrism(oFem_gElRef1, currentElementId, sesamElement, cpentaList, psolidList, 30);
                        continue;

                    case 21: // 20nodded Hexahedron	-- Chexa
                        HexahedronConverter hexahedronConverter =
                            new HexahedronConverter(nodesNumbering);
                        hexahedronConverter.ConvertHexahedronElement(oFem_gElRef1, currentElementId, sesamElement, chexaList, psolidList, 21);
                        continue;

                    case 20: // 8nodded Hexahedron	-- Chexa
                        HexahedronConverter hexahedronConverter8Noded =
                            new HexahedronConverter(nodesNumbering);
                        hexahedronConverter8Noded.ConvertHexahedronElement(oFem_gElRef1, currentElementId, sesamElement, chexaList, psolidList, 20);
                        continue;


                    case 4: // 3nodded triangular shell (324) Constant Strain Triangle (4 stresspoints)	-- Ctria3
                    case 5: // 6nodded quadrilateral shell (Not supported) -- 
                    case 7: // 6nodded quadrilateral shell (426) Uncoupled Q6-element (4 stresspoints)	-- Ctria3	-- Cquad4
                    case 12: // 3nodded triangular membrane (504) Linear Strain Triangle (4 stresspoints)	-- Ctria3
                    case 13: // 6nodded triangular membrane (506) Q6 Interior stresspoint, Default mode	-- Ctria3
                    case 14: // Icosahedron -- not present in document
                    case 16: // 4nodded equilateral (tetraheadral) shell (524) Linear Strain Triangle (4 stresspoints)	-- Ctria3
                    case 17: // 4nodded quadrilateral shell (526) *Strain triangles (4 stresspoints)	-- Ctria3	-- CQuad4
                    case 19: // 3nodded triangular shell -- Ctria3
                    case 27: // 6nodded triangular shell -- Ctria3
                    case 35: // 54nodded subtriangulation -- Ctria3
                    case 36: // Dodecahedron -- not present in document
                    case 37: // 8nodded prismic-element (gap-element) — not supported, depricted
                    case 38: // Tetrahedron	-- not supported, depricated
                    case 39: // 18nodded prism	-- Cpenta
                        // These known types are recorded and logged just like an unknown type.
                        // They break out of the switch where the other cases use continue, and
                        // either way the loop goes on to the next element.
                        notConvertedElements.Add(sesamElement);
                        LogNotSupported(sesamElement, logger);
                        break;

                    default: // no element or not defined
                        notConvertedElements.Add(sesamElement);
                        LogNotSupported(sesamElement, logger);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes a warning about an unsupported element to the logger
        /// </summary>
        /// <param name="element">The element that is not supported</param>
        private void LogNotSupported(GELMNT1 element, LoggerBase logger)
        {
            logger.Warn(this, "Element id " + element.ELNOX + " of type id " + element.ELTYP + " is not supported by converter.");
        }

        /// <summary>
        /// Performs the check if the element is not supported by converter. The list of ignored elements identifiers
        /// is stored in the ignoredElementTypes field.
        /// </summary>
        /// <param name="elementType">Type of the element.</param>
        /// <returns>
        /// True if element should be ignored; otherwise false.
        /// </returns>
        private bool IsIgnored(ElementType elementType)
        {
            return ignoredElementTypes.Contains(elementType);
        }

        /// <summary>
        /// Creates the pshell for the given geometry number unless it has already been defined.
        /// </summary>
        /// <param name="geometryNo">The geometry no of the element.</param>
        /// <param name="isMembranElement">True, if it has to be converted to membrane element, eg. Q4MEM;
        /// otherwise false for Q4.</param>
        /// <param name="thickness">The thickness of the element element.</param>
        /// <param name="materialId">The material id of the element.</param>
        /// <param name="bdfPshellList">The list of converted Nastran pshells.</param>
        /// <returns>
        /// The id of the pshell, which is the geometry number.
        /// </returns>
        private static int CreateShellPropertyIfNecessary(int geometryNo, bool isMembranElement, double thickness, int materialId, List<Pshell> bdfPshellList)
        {
            // first check if the property has already been added. Make sure that the conversion is
            // only doing that once per geometry
            bool isPshellWithIdDefined = IsPshellWithIdDefined(geometryNo, bdfPshellList);
            if (!isPshellWithIdDefined)
            {
                Pshell pshell = new Pshell(geometryNo, thickness, materialId, isMembranElement);
                bdfPshellList.Add(pshell);
            }
            return geometryNo;
        }

        /// <summary>
        /// Checks if the pshell has been defined for the given geometry number.
        /// </summary>
        /// <param name="geometryNo">The geometry no of the element.</param>
        /// <param name="bdfPshellList">The list of converted Nastran pshells.</param>
        /// <returns>True if Pshell with given geometry number is defined, otherwise false.</returns>
        private static bool IsPshellWithIdDefined(int geometryNo, IEnumerable<Pshell> bdfPshellList)
        {
            // This is a linear scan, so each check costs in proportion to the number of shells
            // already added.
            bool isPshellDefined = bdfPshellList.Any(pshell => pshell.PID == geometryNo);
            return isPshellDefined;
        }

        /// <summary>
        /// Transfers the loads defined on the beams
        /// </summary>
        /// <param name="oFem_BeLoad1">Fe load on beam</param>
        /// <param name="oBdf_PLoad1">Nastran beam load</param>
        private void ConvertBeamLoad(List<BELOAD1> oFem_BeLoad1, SesamModelWrapper sesam, ref List<Pload1> oBdf_PLoad1,
                                     LoggerBase LogText)
        {

            foreach (BELOAD1 beload in oFem_BeLoad1)
            {
                int beamId = beload.ELNO;
                int currentElementId = elementsNumbering.GetTargetId(beamId);

                // Here L1 is the distance from node 1, and L2 is counted back from node 2. Both
                // are turned into fractions of the length, as used with scale "FR". Example:
                // length 10, L1 2, L2 3 give X1 0.2 and X2 0.7.
                double beamLength = GetBeamLength(beamId, sesam) ;
                double l1 = beload.L1; //Distance from node 1 to start of linearly varying part
                double l2 = beamLength - beload.L2; //Distance from node 2 to end of linearly varying part
                double r1 = 0.0;
                double r2 = 1.0;
                // For zero or near-zero length, the load falls back to covering the whole beam (0
                // to 1) rather than dividing by the length.
                if (beamLength > 1.0e-6)
                {
                    r1 = l1 / beamLength;
                    r2 = l2 / beamLength;
                }

                int forceNumber = beload.EDOF;

                // Only loads with six degrees of freedom are converted; any other EDOF is logged
                // and skipped.
                if (forceNumber == 6)
                {
                    // there are two lists of forces here - for each 3 of them

                    // it seems that LOTYP==3 uses the moments for --(load vector)--
                    // and LOTYP==2 uses the forces for --(load vector)--
                    // CAREFULL WITH PLOAD Field description SES=NAS
                    //
                    // see docs: 4.2.4.3.e Distributed load vector (Cdrlp = Edof)

                    string[] beloadPloadName = new[] { "FX", "FY", "FZ", "MX", "MY", "MZ" };
                    // Each PLOAD1 takes entry i as P1 and entry i+3 as P2, and its type is the
                    // force or moment name of index i. Components with both values zero produce no
                    // card.
                    for (int i = 0; i < 3; i++)
                    {
                        double riny = beload.RINT[i];
                        double rinz = beload.RINT[i + 3];

                        if (riny != 0 || rinz != 0)
                        {
                            Pload1 load = new Pload1();
                            load.Eid = currentElementId;
                            load.P1 = riny;
                            load.P2 = rinz;
                            load.X1 = r1;
                            load.X2 = r2;
                            // LOTYP 3 picks the moment names MX/MY/MZ; any other LOTYP picks the
                            // force names.
                            load.Type = (beload.LOTYP == 3) ? beloadPloadName[i + 3] : beloadPloadName[i];
                            load.Sid = beload.LLC;
                            load.Scale = "FR";
                            oBdf_PLoad1.Add(load);
                        }
                    }
                }
                else
                {
                    LogText.Warn(null, "Warning: Unfinished code. Beamload " +beload.LLC +" for beam " + currentElementId + " is not converted\r\n");
                }
            }
        }

        /// <summary>
        /// Gets the length of the beam using the sesam element information
        /// </summary>
        /// <param name="elementId">The id of the element</param>
        /// <param name="sesam">The sesam model wrapper.</param>
        /// <returns>Length of the beam.</returns>
        public double GetBeamLength(int elementId, SesamModelWrapper sesam)
        {
            /// Getting the element of the beam
            GELMNT1 element = sesam.GetElementGeometry(elementId);

            /// Getting the length of the beam
            Vector3D vector = element.GetBeamVector(sesam);
            return vector.Length;
        }

        /// <summary>
        /// Transform Point load, moment and temperature information on the nodes
        /// </summary>
        /// <param name="oFem_BnLoad">Node load information of Sesam</param>
        /// <param name="oBdf_Force">Force load information of Nastran</param>
        /// <param name="oBdf_Moment">Moment load information of Nastran</param>
        private void ConvertNodalLoad(List<BNLOAD> oFem_BnLoad, ref List<Force> oBdf_Force, ref List<Moment> oBdf_Moment)
        {
            foreach (BNLOAD nodalLoad in oFem_BnLoad)
            {
                int nodeId = nodalLoad.NODENO;
                int iSEsamNode = nodesNumbering.GetTargetId(nodeId);

                double loadX = nodalLoad.RLOAD1;
                double loadY = nodalLoad.RLOAD2;
                double loadZ = nodalLoad.RLOAD3;
                double momentX = nodalLoad.RLOAD4;
                double momentY = nodalLoad.RLOAD5;
                double momentZ = nodalLoad.RLOAD6;

                if (loadX != 0 || loadY != 0 || loadZ != 0)
                {
                    // create a force card
                    double forceMagnitude = Math.Sqrt(loadX * loadX + loadY * loadY + loadZ * loadZ);
                    Force force = new Force();
                    force.Sid = nodalLoad.LLC;
                    force.Cid = 0;
                    force.F = forceMagnitude;
                    force.G = iSEsamNode;
                    // Below this threshold the direction is left at its default, so the division
                    // never goes by zero.
                    if (forceMagnitude > 1.0e-7)
                    {
                        force.N1 = loadX / forceMagnitude;
                        force.N2 = loadY / forceMagnitude;
                        force.N3 = loadZ / forceMagnitude;
                    }
                    oBdf_Force.Add(force);
                }

                if (momentX != 0 || momentY != 0 || momentZ != 0)
                {
                    // create a moment card
                    double momentMagnitude = Math.Sqrt(momentX * momentX + momentY * momentY + momentZ * momentZ);

                    Moment moment = new Moment();
                    moment.Sid = nodalLoad.LLC;
                    moment.CID = 0;
                    moment.M = momentMagnitude;
                    moment.G = iSEsamNode;
                    // The threshold for moments is 1e-8, while forces use 1e-7.
                    if (momentMagnitude > 1.0e-8)
                    {
                        moment.N1 = momentX / momentMagnitude;
                        moment.N2 = momentY / momentMagnitude;
                        moment.N3 = momentZ / momentMagnitude;
                    }

                    oBdf_Moment.Add(moment);
                }
            }
        }

        /// <summary>
        /// Transform Point mass to nodes
        /// </summary>
        /// <param name="oFem_bNMass">Mass information of Sesam</param>
        /// <param name="oBdf_ConM1">CONM1 mass element of Nastran</param>
        private void ConvertNodalPointMasses(List<BNMASS> oFem_bNMass, ref List<Conm1> oBdf_ConM1)
        {
            foreach (BNMASS bNMass in oFem_bNMass)
            {
                // NOTE: we need to create a new element id for it - because it might not be there
                int elementId = elementsNumbering.CreateNextId();
                int currentElementId = elementsNumbering.GetTargetId(elementId);

                Conm1 currentCONM1 = new Conm1();
                currentCONM1.Eid = currentElementId;
                currentCONM1.G = nodesNumbering.GetTargetId(bNMass.NODENO);
                currentCONM1.CID = 0;
                currentCONM1.Mij[0, 0] = bNMass.MASS1;
                currentCONM1.Mij[1, 1] = bNMass.MASS2;
                currentCONM1.Mij[2, 2] = bNMass.MASS3;
                currentCONM1.Mij[3, 3] = bNMass.MASS4;
                currentCONM1.Mij[4, 4] = bNMass.MASS5;
                currentCONM1.Mij[5, 5] = bNMass.MASS6;
                oBdf_ConM1.Add(currentCONM1);
            }
        }

        /// <summary>
        /// Converts coordinate system from Bntrcos to set of three vectors (xaxis, yaxis, zaxis).
        /// </summary>
        /// <param name="bntrcos">The coordinate system from Bntrcos.</param>
        /// <param name="bntrcosVectorX">X axis of the coordinate system.</param>
        /// <param name="bntrcosVectorY">Y axis of the coordinate system.</param>
        /// <param name="bntrcosVectorZ">Z axis of the coordinate system.</param>
        public static void ConvertBntrcosToVectors(BNTRCOS bntrcos, out Vector3D bntrcosVectorX, out Vector3D bntrcosVectorY, out Vector3D bntrcosVectorZ)
        {
            // Columns of the BNTRCOS matrix become the axes: column 1 is X, column 2 is Y, column
            // 3 is Z.
            bntrcosVectorX = new Vector3D(bntrcos.C11, bntrcos.C21 , bntrcos.C31);
            bntrcosVectorY = new Vector3D(bntrcos.C12, bntrcos.C22, bntrcos.C32);
            bntrcosVectorZ = new Vector3D(bntrcos.C13, bntrcos.C23, bntrcos.C33);
        }

        /// <summary>
        /// Converts rotation matrix to 3 point coordinate system.
        /// </summary>
        /// <param name="x">The new X axis direction.</param>
        /// <param name="y">The new Y axis direction.</param>
        /// <param name="z">The new Z axis direction.</param>
        /// <param name="a">A point in the new coordinate system, defining origin point.</param>
        /// <param name="b">A point in the new coordinate system, defining Z axis of the coordinate system.</param>
        /// <param name="c">A point in the new coordinate system, defining XZ plane of the coordinate system.</param>
        public static void RotMatrixTo3PointCoordSystem(Vector3D x, Vector3D y, Vector3D z, out Point3D a, out Point3D b, out Point3D c)
        {
            // CORD2R is defined by three points: A is the origin, B lies on the Z axis, and C lies
            // in the XZ plane. The Y axis is not used. Example: X=(1,0,0), Z=(0,0,1) give
            // B=(0,0,1) and C=(1,0,1).
            a = Point3D.Origin;
            b = a + z;
            c = a + x + z;
        }

        /// <summary>
        /// Converts from Bntrcos to Cord2r.
        /// </summary>
        /// <param name="bntrcos">The Bntrcos coordinate system to be converted.</param>
        /// <returns></returns>
        public static Cord2R ConvertBntrcosToCord2r(BNTRCOS bntrcos)
        {
            Cord2R cord2r = new Cord2R();
            // The CORD2R id reuses TRANSNO, so a grid CD set from BNDOF.TRANSD points at the
            // system with the same number.
            cord2r.CID = bntrcos.TRANSNO;
            Vector3D x, y, z;
            ConvertBntrcosToVectors(bntrcos, out x, out y, out z);
            Point3D a, b, c;
            RotMatrixTo3PointCoordSystem(x, y, z, out a, out b, out c);
            cord2r.A1 = a.X;
            cord2r.A2 = a.Y;
            cord2r.A3 = a.Z;
            cord2r.B1 = b.X;
            cord2r.B2 = b.Y;
            cord2r.B3 = b.Z;
            cord2r.C1 = c.X;
            cord2r.C2 = c.Y;
            cord2r.C3 = c.Z;
            return cord2r;
        }

        private void ConvertCoordinateSystemsForBoundaryConditions(IEnumerable<BNDOF> bndofList, ref List<GRID> gridList)
        {
            foreach (BNDOF bndof in bndofList)
            {
                ModifyGridInGridList(gridList, nodesNumbering.GetTargetId(bndof.NODENO), bndof.TRANSD);
            }
        }

        private static void ModifyGridInGridList(List<GRID> gridList, int gridId, int referenceToCord2r)
        {
            int index;
            GRID grid = GetGrid(gridList, gridId, out index);
            // A BNDOF whose node has no grid is skipped without any message.
            if (grid != null)
            {
                // The grid is replaced in the list rather than edited in place, keeping its id, CP
                // and coordinates and changing only CD.
                GRID oldGrid = grid;
                GRID newGrid = new GRID();
                newGrid.Id = oldGrid.Id;
                newGrid.CP = oldGrid.CP;
                newGrid.X = oldGrid.X;
                newGrid.Y = oldGrid.Y;
                newGrid.Z = oldGrid.Z;
                newGrid.CD = referenceToCord2r;

                gridList[index] = newGrid;
            }
        }

        private static GRID GetGrid(List<GRID> gridList, int gridId, out int index)
        {
            // If no grid matches, index ends as the list count; it is only used when a grid was
            // found.
            index = 0;
            foreach (GRID currentGrid in gridList)
            {
                if (currentGrid.Id == gridId)
                {
                    return currentGrid;
                }
                index++;
            }

            return null;
        }

        /// <summary>
        /// Converts the enforced displacement.
        /// ATTENTION: Warning text is written to the logger! - No real conversion is done.
        /// </summary>
        /// <param name="bndisplList">The bndispl information of the sesam file.</param>
        /// <param name="spcdList">The spcd information for Nastran.</param>
        /// <param name="logger">The logger.</param>
        private void ConvertEnforcedDisplacement(List<BNDISPL> bndisplList, ref List<Spcd> spcdList, LoggerBase logger)
        {
            // The lists are left untouched; only the warning is written.
            logger.Warn(this, "Nodal displacements (BNDISPL) are not converted to Msc Nastran format.");
        }

        private static int AddShellProperty(ICollection<Pshell> pshellList, double id, double thickness, int materialId, bool isForMemebranElement)
        {
            Pshell pshell = new Pshell();
            // The id is passed as a double and truncated to an int; it is also the value returned.
            pshell.PID = (int) id;
            pshell.T = thickness;
            pshell.MID1 = materialId;
            // A membrane property sets only MID1. The bending and transverse-shear materials
            // (MID2, MID3) are zero, so the shell carries no bending.
            if (isForMemebranElement)
            {
                pshell.MID2 = 0;
                pshell.MID3 = 0;
            }
            else
            {
                pshell.MID2 = materialId;
                pshell.MID3 = materialId;
            }
            pshell.MID4 = 0;
            pshell.BMIR = 1.0;
            pshell.TSTR = 0.833333;
            pshell.NSM = 0;
            pshell.Z1 = 0;
            pshell.Z2 = 0;
            pshellList.Add(pshell);
            return pshell.PID;
        }

        private void ConvertAnisotropicShellMaterial(List<MORSMEL> oFem_MOrSmEl, List<MTRMEL> oFem_MtrmEl, ref List<Mat2> oBdf_Mat2, LoggerBase LogTxt)
        {
            bool isTranslationDefined = false;

            foreach (MORSMEL morsmel in oFem_MOrSmEl)
            {
                Mat2 mat2 = new Mat2();
                mat2.MID = morsmel.Matno;
                mat2.Gij.Add(morsmel.D11);
                mat2.Gij.Add(morsmel.D21);
                mat2.Gij.Add(morsmel.D31);
                mat2.Gij.Add(morsmel.D22);
                mat2.Gij.Add(morsmel.D32);
                mat2.Gij.Add(morsmel.D33);
                mat2.RHO = morsmel.RHO;
                mat2.A1 = morsmel.ALPHA1;
                mat2.A2 = morsmel.ALPHA2;
                mat2.A3 = 0.0;
                mat2.TREF = 0.0; //Not set in Sesam format
                // The two Sesam damping values are averaged into the single GE.
                mat2.GE = (morsmel.DAMP1 + morsmel.DAMP2) / 2;

                mat2.ST = 0.0; //Not set in Sesam format
                mat2.SC = 0.0; //Not set in Sesam format
                mat2.SS = 0.0; //Not set in Sesam format
                mat2.MCSID = 0;
                oBdf_Mat2.Add(mat2);

                // NOTE: the Msc nastran anisotropic definition seems to be different
                // the vector direction needs to be defined inside 
                // Cord3G is not applicable for shell element

                if (!(morsmel.Q1 == 1 && morsmel.Q2 == 0 && morsmel.Q3 == 0))
                {
                    isTranslationDefined = true;
                    LogTxt += "Warning: Anisotropy material " + morsmel.Matno + " has translation vector: " + "<" + morsmel.Q1 + ", " + morsmel.Q2 + ", " + morsmel.Q3 + ">" + " /r/n";
                }
            }
            if (isTranslationDefined)
            {
                LogTxt += "Warning: Direction of Anisotropy material is assumed to be along Global axes. Other directions are not yet covered by translator /r/n";
            }
        }

        private void ConvertAnisotropicSolidMaterial(List<MORSSOL> oFem_MOrsSol, List<BNTRCOS> oFem_bNTrCos, List<MTRSOL> oFem_MtrSol,
                                    ref List<MAT9> oBdf_Mat9, ref List<Cord3g> oBdf_Cord3g, LoggerBase logger)
        {
            bool isTranslationDefined = false;

            foreach (MORSSOL sesamMaterial in oFem_MOrsSol)
            {
                MAT9 currentMaterial = new MAT9();
                currentMaterial.MID = sesamMaterial.Matno;
                // D values are added column by column of the lower triangle (D11..D61, then
                // D22..D62, and so on), giving 21 terms.
                currentMaterial.Gij.Add(sesamMaterial.D11);
                currentMaterial.Gij.Add(sesamMaterial.D21);
                currentMaterial.Gij.Add(sesamMaterial.D31);
                currentMaterial.Gij.Add(sesamMaterial.D41);
                currentMaterial.Gij.Add(sesamMaterial.D51);
                currentMaterial.Gij.Add(sesamMaterial.D61);

                currentMaterial.Gij.Add(sesamMaterial.D22);
                currentMaterial.Gij.Add(sesamMaterial.D32);
                currentMaterial.Gij.Add(sesamMaterial.D42);
                currentMaterial.Gij.Add(sesamMaterial.D52);
                currentMaterial.Gij.Add(sesamMaterial.D62);

                currentMaterial.Gij.Add(sesamMaterial.D33);
                currentMaterial.Gij.Add(sesamMaterial.D43);
                currentMaterial.Gij.Add(sesamMaterial.D53);
                currentMaterial.Gij.Add(sesamMaterial.D63);
          
                currentMaterial.Gij.Add(sesamMaterial.D44);
                currentMaterial.Gij.Add(sesamMaterial.D54);
                currentMaterial.Gij.Add(sesamMaterial.D64);

                currentMaterial.Gij.Add(sesamMaterial.D55);
                currentMaterial.Gij.Add(sesamMaterial.D65);

                currentMaterial.Gij.Add(sesamMaterial.D66);
                currentMaterial.RHO = sesamMaterial.RHO;

                currentMaterial.Ai.Add(sesamMaterial.ALPHA1);
                currentMaterial.Ai.Add(sesamMaterial.ALPHA2);
                currentMaterial.Ai.Add(sesamMaterial.ALPHA3);

                // The three shear expansion coefficients have no Sesam source and are set to zero.
                currentMaterial.Ai.Add(0);
                currentMaterial.Ai.Add(0);
                currentMaterial.Ai.Add(0);
                currentMaterial.TREF = 0;

                // The single GE is the mean of the three Sesam damping values.
                currentMaterial.GE = (sesamMaterial.DAMP1 + sesamMaterial.DAMP2 + sesamMaterial.DAMP3) / 3.0;

                oBdf_Mat9.Add(currentMaterial);

                // NOTE: right now we do not convert the transformation data
                int translationNumber = sesamMaterial.TRANSNO;

                // TRANSNO is not converted. A positive value only causes a warning, and the CORD3G
                // list stays untouched.
                if (translationNumber > 0)
                {
                    isTranslationDefined = true;
                    logger.Warn(this, 
                        "Anisotropy material " + sesamMaterial.Matno + " has translation number: " + sesamMaterial.TRANSNO);
                }
            }

            if(isTranslationDefined)
            {
                logger.Warn(this, 
                    "Direction of Anisotropy material is assumed to be along Global axes. Other directions are not yet covered by translator.");
            }
        }

        /// <summary>
        /// Convert element/node sets from Sesam to Set/Group in Nastran
        /// </summary>
        /// <param name="oFem_tdSetNam">Identifier - name of set</param>
        /// <param name="oFem_gSetMemb">Set member of Sesam (element/node)</param>
        /// <param name="oBdf_Group">Group for Nastran</param>
        private void ConvertSetToGroup(List<TDSETNAM> oFem_tdSetNam, List<GSETMEMB> oFem_gSetMemb, ref List<Groups> oBdf_Group)
        {
            foreach (TDSETNAM tdsetnam in oFem_tdSetNam)
            {
                Groups group = new Groups();
                group.NAME = tdsetnam.SETNAME;
                // The element lists start empty, so a set with only nodes still has element lists,
                // while the node lists stay unset.
                group.EID1 = new List<int>();
                group.EID2 = new List<int>();

                int referenceId = tdsetnam.ISREF;

                foreach (GSETMEMB gsetmemb in oFem_gSetMemb)
                {
                    // Members are matched to a set by ISREF. If several members share an ISREF and
                    // have the same type, their ranges are appended to the earlier ones.
                    if (gsetmemb.ISREF == referenceId)
                    {
                        int setType = gsetmemb.ISTYPE;

                        // Type 1 members are mapped through the node numbering and type 2 through
                        // the element numbering; other types are ignored.
                        if (setType == 1)
                        {
                            IList<int> beginningsOfRange;
                            IList<int> endingsOfRange;
                            OrderIdsToIdRanges(gsetmemb.IRMEMB, nodesNumbering, out beginningsOfRange, out endingsOfRange);
                            group.NODE1 = group.NODE1 == null ? beginningsOfRange : group.NODE1.Concat(beginningsOfRange).ToList();
                            group.NODE2 = group.NODE2 == null ? endingsOfRange : group.NODE2.Concat(endingsOfRange).ToList();
                        }
                        else if (setType == 2)
                        {
                            IList<int> beginningsOfRange;
                            IList<int> endingsOfRange;
                            OrderIdsToIdRanges(gsetmemb.IRMEMB, elementsNumbering, out beginningsOfRange, out endingsOfRange);
                            group.EID1 = group.EID1.Concat(beginningsOfRange).ToList();
                            group.EID2 = group.EID2.Concat(endingsOfRange).ToList();
                        }
                    }
                }
                oBdf_Group.Add(group);
            }
        }

        /// <summary>
        /// Turns a list of source ids into contiguous target-id ranges. The input list is sorted in
        /// place, so the caller's list order changes. Ranges are split on gaps in the mapped target
        /// ids, not the source ids. Example: target ids 3,4,5,9 give beginnings {3,9} and endings
        /// {5,9}. An empty input gives two empty lists.
        /// </summary>
        public static void OrderIdsToIdRanges(List<int> inputList, Common.INumbering numbering, out IList<int> beginningsOfRange, out IList<int> endingsOfRange)
        {
            beginningsOfRange = new List<int>();
            endingsOfRange = new List<int>();

            // Sorting happens before mapping, so the ranges assume the numbering keeps source
            // order; if it does not, the target ids may not come out ascending and ranges can
            // overlap.
            inputList.Sort();

            // we cannot process an empty list
            if (inputList.Count > 0)
            {
                int currentIndex = numbering.GetTargetId(inputList[0]);
                beginningsOfRange.Add(currentIndex);   // first index is always an beginning of the range

                for (int i = 1; i < inputList.Count; i++)
                {
                    int previousIndex = currentIndex;
                    currentIndex = numbering.GetTargetId(inputList[i]);

                    //start new range ?
                    if (currentIndex - previousIndex > 1.1)
                    {
                        endingsOfRange.Add(previousIndex); // the end of range is always the previous element
                        beginningsOfRange.Add(currentIndex); // the beginning of new range is always the current element
                    }
                }
                // The last range is closed after the loop, so beginnings and endings always have
                // the same count.
                endingsOfRange.Add(currentIndex); // last index always ending
            }
        }


        private MGMASS GetMassProperties(int MaterialNo, List<MGMASS> oFem_mgMass)
        {
            foreach (MGMASS mass in oFem_mgMass)
            {
                if (mass.Matno == MaterialNo)
                {
                    return mass;
                }
            }
            // A missing material gives a default MGMASS rather than null, so callers need no null
            // check.
            return new MGMASS();
        }

        private MAXSPR GetAxialSpring(int MaterialId, List<MAXSPR> oFem_mAxSpr)
        {
            foreach (MAXSPR spring in oFem_mAxSpr)
            {
                if (spring.Matno == MaterialId)
                    return spring;
            }
            // A missing spring gives a default MAXSPR rather than null.
            return new MAXSPR();
        }

        private void SaveElasticSpringProperty(int PropertyId, double SpringStiffness, double DampingCoeff,
                                               double StressCoeff, ref List<Pelas> oSpringElasList)
        {
            // A PELAS is only written once per property id; later calls with the same id keep the
            // first values.
            foreach (Pelas spring in oSpringElasList)
            {
                if (PropertyId == spring.PID1)
                {
                    return;
                }
            }
            {
                Pelas eSpring = new Pelas();
                eSpring.PID1 = PropertyId;
                eSpring.GE1 = DampingCoeff;
                eSpring.S1 = StressCoeff;
                eSpring.K1 = SpringStiffness;
                oSpringElasList.Add(eSpring);
            }
        }

   
    }
}
