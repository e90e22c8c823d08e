/*
 * Exposes the cross-section object model to COM clients as a cursor-style API. OpenXML loads a
 * cross-section extent; a cross section is then selected by script ID or by longitudinal position,
 * and a panel is selected or added inside it. Most other methods count items, fetch them by
 * 1-based position or create them relative to these current selections, so calls must follow that
 * order, and each selection stays shared until it is replaced. The relative-deflection queries
 * read finite-element result rows that ReadFeaResults must load first. They match rows by
 * cross-section position, panel, stiffener, loading condition, sea state and hot spot.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GALDALOR.Nauticus.Hull.CrossSection.OM;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// AutoDual publishes the public members to COM through a dual interface, and the fixed GUID
    /// keeps the class's COM identity the same from build to build.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [GuidAttribute("55C378EA-C9EF-4d3e-A720-9E219F86F307")]
    public class ComApiUtilCommand
    {
        /// <summary>
        /// Used only by getCrossSectionInExtentAtPosition, to open the chosen vessel and reach its
        /// frame table.
        /// </summary>
        GeometryBase _geometryBase = new GeometryBase();


        /// <summary>
        /// This is a property of this class that stores the current
        /// CSE that hold all of the properties of the CS
        /// </summary>
        private  MCrossSectionExtent _currentCSE;
        /// <summary>
        /// Null until OpenXML has run; the cross-section lookups dereference it.
        /// </summary>
        public  MCrossSectionExtent CurrentCSE
        {
            get { return _currentCSE; }
        }
        /// <summary>
        /// Current cross section, replaced by the two lookup methods. Panel creation and the node,
        /// cross-flow and vehicle calls act on it.
        /// </summary>
        private MCrossSection _currentCrossSection;
        public MCrossSection CurrentCrossSection
        {
            get { return _currentCrossSection; }
        }

        /// <summary>
        /// Current panel, set by getPanelInCrossSection and AddPanelToCurrentCrossSection. The
        /// segment, plate, stiffener, cutout and load methods read items from it or build items on
        /// it.
        /// </summary>
        private MPanel _currentPanel;
        public MPanel CurrentPanel
        {
            get { return _currentPanel; }
        }

        /// <summary>
        /// Result set captured by ReadFeaResults; the GetRelativeDisplacements methods return false
        /// while it is null.
        /// </summary>
        private AnalysisModelDS _ds;
        /// <summary>
        /// This function opens up good on CSE. It return currentCSE on success
        /// </summary>
        public MCrossSectionExtent OpenXML(MEnumRuleCategories ruleCategory, string fileName)
        {
            //set value
            _currentCSE = MCrossSectionExtent.OpenXML(ruleCategory, fileName);
            //return value
            return _currentCSE;
        }

        /// <summary>
        ///  Get the Cross Section in Extent
        /// </summary>
        

        public MCrossSection getCrossSectionInExtent(string scriptIDP)
         {
            // Replaces the current selection with the extent's cross section for this script ID.
            // Later panel, node and vehicle calls then work on it.
            _currentCrossSection = _currentCSE.CrossSection(scriptIDP);
             return _currentCrossSection;
         }

        /// <summary>
        ///  Clear Cross section in current CSE but keep the extent
        /// </summary>
        public void ClearCrossSectionInCurrentCSE(string scriptIDP)
        {
           
            // The extent list is read before ClearCrossSection and assigned back afterwards, which
            // is what keeps the frame ranges. Reversing the order would store whatever list
            // remains after clearing.
            List<MExtent> currentExtents = _currentCSE.CrossSection(scriptIDP).Extents;
            _currentCSE.ClearCrossSection(scriptIDP);
            _currentCSE.CrossSection(scriptIDP).Extents = currentExtents;
        }


        /// <summary>
        ///  get Cross Section in DFS structure at desired position
        /// </summary>
        

        public MCrossSection getCrossSectionInExtentAtPosition(string vesselIDP, double xPosP)
        {
            // Every call reopens the ship for the given vessel, so frame numbers are converted
            // with that vessel's own frame table.
            _geometryBase.SelectedVesselId = vesselIDP;
            _geometryBase.OpenShip();


            MExtent currentExtent;
            double  fromPos = 0;
            double toPos = 0;
            string temp;
            // Cross sections and their extents are scanned in stored order, and the first extent
            // whose range covers the position wins.
            foreach (MCrossSection cross in _currentCSE.CrossSections)
	        {
                for (int j = 0; j < cross.Extents.Count; ++j)
                {
                    currentExtent = cross.Extents[j];
                    // Frame numbers are strings, and the frame table converts each into a numeric
                    // position; only that position is compared.
                    _geometryBase.Ship.FrameTable.GetPosOfFrameNo(currentExtent.FromFrameNo,out fromPos, out temp);
                    _geometryBase.Ship.FrameTable.GetPosOfFrameNo(currentExtent.ToFrameNo,out toPos, out temp);

                    // The position is multiplied by 1000 before it is compared, and the range is
                    // half-open. Example: with frames at 10000 and 20000, xPosP 10.0 matches,
                    // while 20.0 does not and falls through to the next extent.
                    if (xPosP*1000 >= fromPos && xPosP*1000 < toPos)
                    {
                        _currentCrossSection = cross;
                        return cross;
                    }
                }
	        }
            // When no extent covers the position, the current cross section is cleared, so
            // countNodes and countCrossFlows then return 0.
            _currentCrossSection = null;
            return _currentCrossSection;
        }

        /// <summary>
        /// Return the number of panel we have in current Cross Section
        /// </summary>
        
        public int countPanelsInCurrentCrossSection()
        {
               // Requires a cross section selected by one of the lookup methods.
               return _currentCrossSection.Panels.GetItemsInContainer();
        }

        /// <summary>
        /// Return the panel with desired positon in Panel in current Crosss Section
        /// </summary>
        public MPanel getPanelInCrossSection(int panelNumber)
        {
            // The current panel is reset first, so a request out of range also clears the
            // selection.
            _currentPanel = null;
            MContainerIterator<MPanel> itr = _currentCrossSection.Panels.InitIterator();
            int numberItemInPanel = _currentCrossSection.Panels.GetItemsInContainer();
            // Positions are 1-based: 1 gives the first panel and the item count gives the last. A
            // value above the count, 0 or a negative value returns null.
            if(panelNumber > numberItemInPanel)
                return null;
            int count = 0;

            // Each call walks the iterator from the start, taking Current before advancing.
            // Position n costs n steps, so reading all panels one by one grows quadratically.
            while(count < panelNumber)
            {
                _currentPanel = itr.Current();                
                count ++;
                itr ++;
            }
            
            return _currentPanel;
        }

        public MPanel AddPanelToCurrentCrossSection(string scriptIDP)
        {
            // The new panel becomes the current panel and is registered with the current cross
            // section under the given script ID.
            _currentPanel = new MPanel();

            _currentCrossSection.AddPanel(_currentPanel, scriptIDP);
            return _currentPanel;
        }

        /// <summary>
        /// Return the number of Nodes in current Cross Section
        /// </summary>        
        public int countNodesInCurrentCrossSection()
        {
            // Returns 0 instead of failing when no cross section is selected, for example after a
            // position lookup found no extent.
            if (_currentCrossSection != null)
                return _currentCrossSection.Nodes.GetItemsInContainer();
            return 0;
        }

        /// <summary>
        /// Return the Node with desired position in current CrossSection
        /// </summary>

        public MNode getNodeInCurrentCrossSection(int nodeNumber)
        {
            // Same 1-based walk as getPanelInCrossSection, but it neither changes the current
            // panel nor keeps a node selection.
            MContainerIterator<MNode> itr = _currentCrossSection.Nodes.InitIterator();
            int totalNode = _currentCrossSection.Nodes.GetItemsInContainer(); ;
            if (nodeNumber > totalNode)
                return null;
            MNode node = null;
            int count = 0;
            while (count < nodeNumber)
            {
                node = itr.Current();
                count++;
                itr++;
            }
            return node;
        }

        /// <summary>
        /// Return the number of Segments in current panel
        /// </summary>
        public int countSegmentsInCurrentPanel()
        {
            // Requires a current panel from getPanelInCrossSection or
            // AddPanelToCurrentCrossSection.
            return _currentPanel.Segments.Count;

        }

        /// <summary>
        /// Return the segment with desired position in current Panel
        /// </summary>
        public MSegment getSegmentInCurrentPanel(int segmentNumber)
        {
            // Segments are fetched by 1-based position with the same iterator walk; a position out
            // of range or not positive gives null.
            MContainerIterator<MSegment> itr = _currentPanel.Segments.InitIterator();
            int totalSegment = _currentPanel.Segments.GetItemsInContainer(); ;
            if (segmentNumber > totalSegment)
                return null;
            MSegment segment = null;
            int count = 0;
            while (count < segmentNumber)
            {
                segment = itr.Current();
                count++;
                itr++;
            }
            return segment;
        }

        /// <summary>
        /// Create new segment in current crosssection
        /// </summary>

        public MSegment CreateSegment(string segmentScriptID, string startNodeScriptID, string endNodeScriptID , MEnumForm newFormP, System.Double newRadiusP, MEnumRotationDirection newRotDirectionP)
        {
            // The end nodes are resolved by script ID in the current cross section, not in the
            // panel, and the segment is built against the current panel.
            MNode startNode = _currentCrossSection.GetNode(startNodeScriptID);
            MNode endNode = _currentCrossSection.GetNode(endNodeScriptID);
            MSegment aSegment = new MSegment(_currentPanel, startNode, endNode, newFormP, newRadiusP, newRotDirectionP);
            // The script ID is assigned after construction, and the new segment is handed back to
            // the caller.
            aSegment.ScriptId = segmentScriptID;            
            
            return aSegment;
        }
        /// <summary>
        /// Return the number of Plates in current panel
        /// </summary>
        public int countPlatesInCurrentPanel()
        {
            // Requires a current panel.
            return _currentPanel.Plates.Count;
        }

        /// <summary>
        /// Return the plate with desired position in current Panel
        /// </summary>
        public MPlate getPlateInCurrentPanel(int plateNumber)
        {
            // 1-based plate lookup, using the same walk as the other getters.
            MContainerIterator<MPlate> itr = _currentPanel.Plates.InitIterator();
            int totalPlate = _currentPanel.Plates.GetItemsInContainer();
            if (plateNumber > totalPlate)
                return null;
            MPlate plate = null;
            int count = 0;
            while (count < plateNumber)
            {
                plate = itr.Current();
                count++;
                itr++;
            }
            return plate;
        }

        /// <summary>
        /// Return the number of Stiffeners in current panel
        /// </summary>
        public int countStiffenersInCurrentPanel()
        {
            return _currentPanel.Stiffeners.Count;

        }

        /// <summary>
        /// Return the stiffener with desired position in current Panel
        /// </summary>
        public MStiffener getStiffenerInCurrentPanel(int StiffenerNumber)
        {
            MContainerIterator<MStiffener> itr = _currentPanel.Stiffeners.InitIterator();
            int totalStiffener = _currentPanel.Stiffeners.GetItemsInContainer(); ;
            if (StiffenerNumber > totalStiffener)
                return null;
            MStiffener Stiffener = null;
            int count = 0;
            while (count < StiffenerNumber)
            {
                Stiffener = itr.Current();
                count++;
                itr++;
            }
            return Stiffener;
        }

        /// <summary>
        /// Create new plate with following properties
        /// </summary>
        public MPlate createAndInitializePlateObject(System.Double y1,
                                                System.Double z1,
                                                System.Double y2,
                                                System.Double z2,
                                                System.Double thicknessA, string scriptIDP)
        {
            int errorStatusP = 0;
           // The current panel is passed by reference, so the plate constructor can change which
           // object _currentPanel refers to.
           MPlate plate = new MPlate(ref _currentPanel, y1, z1, y2, z2, thicknessA, ref errorStatusP);
           plate.ScriptId = scriptIDP;   
            
            return plate;
        }

        /// <summary>
        /// Create new stiffener in current panel
        /// </summary>
        public MStiffener createAndInitializeStiffenerObject(System.Double angleWebA,
                                                        System.Int32 type,
                                                        System.Double h,
                                                        System.Double bf,
                                                        System.Double YpositionP,
                                                        System.Double ZpositionP, string scriptIDP)
        {
            // The Y/Z position is wrapped in a point passed by reference, and every stiffener
            // created here uses MEnumDistRef.DISTCURVE as its distance reference.
            MPoint point = new MPoint(YpositionP, ZpositionP);
            MStiffener stiff = new MStiffener(_currentPanel, angleWebA, type, h, bf, ref point, MEnumDistRef.DISTCURVE);
            stiff.ScriptId = scriptIDP;   
            return stiff;
        }

        /// <summary>
        /// Return the number of transverse stiffeners in current panel
        /// </summary>
        public int countTrvStiffenersInPanel()
        {
            // Requires a current panel.
            return _currentPanel.TransverseStiffeners.Count;

        }

        /// <summary>
        /// Return the trvstiffener with desired position in current Panel
        /// </summary>
        public MTransverseStiffener getTrvStiffenerInPanel(int StiffenerNumber)
        {
            // Transverse stiffeners use the same 1-based walk; null above the count.
            MContainerIterator<MTransverseStiffener> itr = _currentPanel.TransverseStiffeners.InitIterator();
            int totalStiffener = _currentPanel.TransverseStiffeners.GetItemsInContainer(); ;
            if (StiffenerNumber > totalStiffener)
                return null;
            MTransverseStiffener Stiffener = null;
            int count = 0;
            while (count < StiffenerNumber)
            {
                Stiffener = itr.Current();
                count++;
                itr++;
            }
            return Stiffener;
        }

        /// <summary>
        /// Create new trv stiffener in current panel
        /// </summary>
        public MTransverseStiffener createAndInitializeTrvStiffenerObject(MPoint point1P,
                                                                              MPoint point2P)
        {
            // Built against the current panel from two points; no script ID is assigned here.
            MTransverseStiffener trv = new MTransverseStiffener(_currentPanel, point1P, point2P);
            return trv;
        }


        public MTransverseFrameHULS CreateAndInitializeTransverseFrameHULS()
        {
            // Needs no current selection and returns a new default object.
            return new MTransverseFrameHULS();
        }

        /// <summary>
        /// Return the number of CutOut in current panel
        /// </summary>
        public int countCutOutsInPanel()
        {
            // Requires a current panel.
            return _currentPanel.Cutouts.Count;

        }

        /// <summary>
        /// Return the CutOut with desired position in current Panel
        /// </summary>
        public MCutOut getCutOutInPanel(int CutOutNumber)
        {
            // 1-based cutout lookup; null above the count or for positions not above 0.
            MContainerIterator<MCutOut> itr = _currentPanel.Cutouts.InitIterator();
            int totalCutOut = _currentPanel.Cutouts.GetItemsInContainer(); ;
            if (CutOutNumber > totalCutOut)
                return null;
            MCutOut CutOut = null;
            int count = 0;
            while (count < CutOutNumber)
            {
                CutOut = itr.Current();
                count++;
                itr++;
            }
            return CutOut;
        }

        /// <summary>
        /// Create new cut out in current panel
        /// </summary>
        public MCutOut createAndInitializeCutOutObject(MPoint point1P, MPoint point2P)
        {
            // Built against the current panel from the two given points.
            MCutOut cut = new MCutOut(_currentPanel, point1P, point2P);
            return cut;
        }

        /// <summary>
        /// Return the number of crossflow in current CrossSection
        /// </summary>
        public int countCrossFlowsInCurrentCrossSection()
        {
            // Returns 0 when no cross section is selected.
            if (_currentCrossSection != null)
               return _currentCrossSection.CrossFlows.GetItemsInContainer();
            return 0;
        }

        /// <summary>
        /// Return the crossFlow with desired position in current CrossSection
        /// </summary>
        public MCrossFlow getCrossFlowInCurrentCrossSection(int CrossFlowNumber)
        {
            // 1-based cross-flow lookup on the current cross section.
            MContainerIterator<MCrossFlow> itr = _currentCrossSection.CrossFlows.InitIterator();
            int totalCrossFlow = _currentCrossSection.CrossFlows.GetItemsInContainer(); ;
            if (CrossFlowNumber > totalCrossFlow)
                return null;
            MCrossFlow CrossFlow = null;
            int count = 0;
            while (count < CrossFlowNumber)
            {
                CrossFlow = itr.Current();
                count++;
                itr++;
            }
            return CrossFlow;
        }

        /// <summary>
        /// Create new crossflow in current crosssection
        /// </summary>
        
        public MPanel AddCrossFlowToCurrentCrossSection(string scriptIDP,
                                    double startY, double startZ,
                                    double endY, double endZ)
        {
             // The start and end Y/Z coordinates become the points of a new cross flow, which is
             // added to the current cross section under the given script ID.
             MPoint startPoint = new MPoint(startY, startZ);
             MPoint endPoint = new MPoint(endY, endZ);
             MCrossFlow cf = new MCrossFlow();
             cf.ScriptId   = scriptIDP;
             cf.StartPoint = startPoint;
             cf.EndPoint   = endPoint;
            _currentCrossSection.CrossFlows.Add(cf);
            return _currentPanel;
        }

        /// <summary>
        /// Create new Point
        /// </summary>
        public MPoint CreatePoint(double yPositionP,double zPositionP )
        {
            // Neither this factory nor CreateNode touches the current selections.
            MPoint point = new MPoint(yPositionP, zPositionP);
            
            return point;
        }
        /// <summary>
        /// Create new Node
        /// </summary>
        public MNode CreateNode(double yPositionP, double zPositionP)
        {
            MNode node = new MNode(yPositionP, zPositionP);

            return node;
        }
        /// <summary>
        /// Return the number of VehicleLoad in current panel
        /// </summary>
        public int countVehicleLoadsInPanel()
        {
            // Requires a current panel.
            return _currentPanel.VehicleLoads.Count;

        }

        /// <summary>
        /// Return the vehload with desired position in current Panel
        /// </summary>
        public MVehicleLoad getVehicleLoadInPanel(int VehicleLoadNumber)
        {
            // 1-based walk over the vehicle loads of the current panel.
            MContainerIterator<MVehicleLoad> itr = _currentPanel.VehicleLoads.InitIterator();

			int totalVehicleLoad = _currentPanel.VehicleLoads.GetItemsInContainer();

            if (VehicleLoadNumber > totalVehicleLoad)
                return null;

            MVehicleLoad vehicleLoad = null;
            int count = 0;

            while (count < VehicleLoadNumber)
            {
                vehicleLoad = itr.Current();
                count++;
                itr++;
            }

            return vehicleLoad;
        }


        /// <summary>
        /// Create new vehicle Load in current panel
        /// </summary>
        public MVehicleLoad createAndInitializeVehicleLoadObject(System.Int32 vehNoP,
                                                        MEnumMovingDirection movingDirP,
                                                        MEnumSegmentSide      panelSideP,
                                                        MPoint                point1P,
                                                        MPoint                point2P)
        {
            // Built against the current panel; vehicle number, moving direction, side and both
            // points go straight to the constructor.
            MVehicleLoad veh = new MVehicleLoad(_currentPanel, vehNoP, movingDirP, panelSideP, point1P, point2P);

            return veh;
        }

        /// <summary>
        /// Return the number of vehicle in current Crosssection
        /// </summary>
        public int countVehicleInCrossSection()
        {
            // Requires a current cross section.
            return _currentCrossSection.Vehicles.Count;

        }

        /// <summary>
        /// Return the vehicle with desired position in current Crosssection
        /// </summary>
        public MVehicle getVehicleInCrossSection(int VehicleNumber)
        {
            // 1-based walk over the vehicles of the current cross section.
            MContainerIterator<MVehicle> itr = _currentCrossSection.Vehicles.InitIterator();
            int totalVehicle= _currentCrossSection.Vehicles.GetItemsInContainer(); ;
            if (VehicleNumber > totalVehicle)
                return null;
            MVehicle vehicle = null;
            int count = 0;
            while (count < VehicleNumber)
            {
                vehicle = itr.Current();
                count++;
                itr++;
            }

            return vehicle;
        }


        /// <summary>
        /// Create new vehicle in Crosssection
        /// </summary>
        public MVehicle createAndInitializeVehicleObject(MEnumLoadType typeP,
                                                                  System.String vehicleNameP,
                                                                  double        initAxleLoadP,
																  System.Int32  initNAxleAreasP,
                                                                  System.Int32  initNWheelsP,
                                                                  double        initTyrePressureP,
																  double        initLoadLengthP,
                                                                  double        initLoadWidthP,
                                                                  System.Int32  VehicleNoP)               
                                                              
        {
            // Vehicles belong to the current cross section, not to a panel, and their number is
            // set from VehicleNoP after construction.
            MVehicle veh = new MVehicle(_currentCrossSection, typeP, vehicleNameP,
                                        initAxleLoadP, initNAxleAreasP, initNWheelsP,
										initTyrePressureP, initLoadLengthP, initLoadWidthP); 
            veh.VehicleNo = VehicleNoP;

            return veh;
        }


        /// <summary>
        /// Return the number of deckload in current panel
        /// </summary>
        public int countDeckLoadsInPanel()
        {
            // Requires a current panel.
            return _currentPanel.DeckLoads.Count;

        }

        /// <summary>
        /// Return the deckload with desired position in current Panel
        /// </summary>
        public MDeckLoad getDeckLoadInPanel(int DeckLoadNumber)
        {
            // 1-based walk over the deck loads of the current panel.
            MContainerIterator<MDeckLoad> itr = _currentPanel.DeckLoads.InitIterator();
            int totalDeckLoad = _currentPanel.DeckLoads.GetItemsInContainer(); ;
            if (DeckLoadNumber > totalDeckLoad)
                return null;
            MDeckLoad DeckLoad = null;
            int count = 0;
            while (count < DeckLoadNumber)
            {
                DeckLoad = itr.Current();
                count++;
                itr++;
            }
            return DeckLoad;
        }


        /// <summary>
        /// Create new deck load in current panel
        /// </summary>
        public MDeckLoad createAndInitializeDeckLoadObject(double stowRateP,
                                                        double stowHeightP,
                                                        MEnumSegmentSide panelSideP,
                                                        MPoint point1P,
                                                        MPoint point2P)
        {
            // Built against the current panel with stow rate, stow height, side and two points.
            MDeckLoad deck = new MDeckLoad(_currentPanel, stowRateP, stowHeightP, panelSideP, point1P, point2P);

            return deck;
        }


		/// <summary>
		/// Set the highest vehicle number used in this CrossSection.
		/// This is used to check if the highest vehicle number used
		/// is less than VehicleMaxCount.
		/// </summary>
		/// <param name="highestVehicleNoP">highest vehicle number</param>
		/// <returns>1 if 'highestVehicleNoP' is less than VehicleMaxCount</returns>
		public int SetHighestVehicleNo(int highestVehicleNoP)
		{
			// The value is stored on the current cross section, and the method returns 1 in every
			// case.
			this._currentCrossSection.HighestVehicleNo = highestVehicleNoP;
			return 1;
		}


		/// <summary>
		/// Retrieve the highest vehicle number used in this CrossSection.
		/// </summary>
		/// <returns> highest vehicle number used </returns>
		public int GetHighestVehicleNo()
        {         
			// Reads the value back from the current cross section.
			return this._currentCrossSection.HighestVehicleNo;            
		}

        /// <summary>
        /// Reads FEA results for current panel and stores the values in temporary relative def field,
        /// if the stiffener is referenced in any of the FEA result rows.
        /// </summary>
        public bool ReadFeaResults(string vesselID, string relDefID)
        {
            try
            {
                // RelDeflFeaResults is reached through the MCrossSection type, so it is shared
                // rather than per section. Capturing it here is what enables the
                // GetRelativeDisplacements methods, even when this method then returns false
                // because no row matched.
                this._ds = MCrossSection.RelDeflFeaResults;

                if (_ds == null)
                    return false;


                foreach (AnalysisModelDS.FeaResultRow row in this._ds.FeaResult.Rows)
                {
                    // Detached and deleted rows are skipped, and the position ID is compared
                    // case-insensitively through ToLower.
                    if (row.RowState != System.Data.DataRowState.Detached &&
                        row.RowState != System.Data.DataRowState.Deleted &&
                        row.rCrossSectionPosition.ToLower() == relDefID.ToLower())
                    {
                        return true;
                    }
                }
                // A false result means either that no live row has this position or that the scan
                // threw; _ds may still have been set.
                return false;

            }
            catch
            {
                return false;
            }
        }

      
        /// <summary>
        /// Get relative displacement for stiffener s
        /// Formula A5.3: annen.pdf p45
        /// </summary>
        public bool GetRelativeDisplacements(
                                             string panelScriptID, 
                                             string stiffenerScriptID,
                                             string relDefID,
                                             ref double[] dAijkRelativeDisplacement,
                                             ref double[] dFijkRelativeDisplacement,
                                             ref double[] dSAk_RelativeDisplacement,
                                             ref double[] dSFk_RelativeDisplacement,
                                             ref int relDefFound)       
        {
            // With no results loaded, the method returns before touching its outputs, so the
            // caller's arrays and flag keep their previous contents.
            if (_ds == null)
                return false;

            // Otherwise every output is reset: the arrays are reallocated as zeros, so slots
            // without a matching row read 0 and nothing carries over from an earlier call.
            relDefFound = 0;
            dAijkRelativeDisplacement = new double[48];
            dFijkRelativeDisplacement = new double[48];
            dSAk_RelativeDisplacement = new double[4];      
            dSFk_RelativeDisplacement = new double[4];      

            foreach (AnalysisModelDS.FeaResultRow row in this._ds.FeaResult.Rows)
            {
                // Only live rows for this position, panel and stiffener (compared
                // case-insensitively) with useInCalculation equal to 1 contribute. A later
                // matching row overwrites an earlier one in the same slot.
                if ((row.RowState != System.Data.DataRowState.Detached &&
                     row.RowState != System.Data.DataRowState.Deleted) && 
                     row.rCrossSectionPosition.ToLower() == relDefID.ToLower() && 
                     row.rPanel.ToLower() == panelScriptID.ToLower() &&
                     row.rStiffener.ToLower() == stiffenerScriptID.ToLower()  && 
                     row.useInCalculation == 1)
                {
                    relDefFound = 1;

                    int loadID = 0;
                    // The loading condition selects the block of 12 slots; a value that does not
                    // parse leaves loadID at 0, which is the first block.
                    int.TryParse(row.LoadingCondition, out loadID);
                    int seaState = loadID;
                    string s = row.SeaState.ToLower();
                    // The sea state is lower-cased first, so "R1" and "r1" both map to 5.
                    int searealt =  getSeaStateFromStringToInt(s);
                    
                    
                    string hotSpot = row.rHotSpot.ToLower(); //Aft, Fwd or all

                    // Codes 1 to 4 (h1, h2, f1, f2) fill slots 0 to 3 of the block. Rows with hot
                    // spot "aft" go to the A array, and any other hot spot goes to the F array.
                    if (searealt < 5)
                    {
                        if (hotSpot  == "aft")
                        {
                            dAijkRelativeDisplacement[seaState * 12 + searealt - 1] = row.RelativeDeflection;
                        }
                        else
                        {
                            dFijkRelativeDisplacement[seaState* 12 + searealt - 1] = row.RelativeDeflection;
                        }
                    }
                    else
                    {
                        // The static code 9 stores one value per loading condition in the
                        // four-entry SA or SF array, and only for hot spot "aft" or "fwd".
                        if (searealt == 9)
                        {
                            if (hotSpot == "aft")
                            {
                                dSAk_RelativeDisplacement[seaState] = row.RelativeDeflection;
                            }
                            else if (hotSpot == "fwd")
                            {
                                dSFk_RelativeDisplacement[seaState] = row.RelativeDeflection;
                            }
                        } 
                        else
                        {
                            // For r and p codes the side matters: the weather side uses the first
                            // pair of slots, and the other side is shifted by 2.
                            bool isWeather = row.isWeatherSide;
                            int weatherAdd = 0;
                            if(isWeather == false)
                            {
                                weatherAdd = 1;
                            }

                            int index;
                            if(searealt < 7)
                            {
                                // r codes take slots 4 to 7 of the block. Example:
                                // LoadingCondition "2", SeaState "R2", not weather side: 2*12 + 4
                                // + (6-5) + 2 = 31.
                                index = seaState * 12 + 4 + (searealt - 5) + (weatherAdd * 2);
                            }
                            else
                            {
                                // p codes take slots 8 to 11; for example, "p1" on the weather
                                // side in block 0 gives index 8.
                                index = seaState * 12 + 8 + (searealt - 7) + (weatherAdd*2);
                            }

                            if (hotSpot == "aft")
                            {
                                dAijkRelativeDisplacement[index] = row.RelativeDeflection;
                            }
                            else
                            {
                                dFijkRelativeDisplacement[index] = row.RelativeDeflection;
                            }
                        }
                    }
                }
            }

            // true only means results were loaded; relDefFound tells whether any row matched.
            return true;
        }


        /// <summary>
        /// Get relative displacement for stiffener s
        /// Formula A5.3: annen.pdf p45, 
        /// Formula C5.4 : annen.pdf p75, simplified formula for pressure set 5,6,7,8
        /// According to special consideration and special account 2008, No 14, 
        /// relative deflections only need to be calculated for pressure set 
        /// 5,6,7,8. These relative deflections are however calculated by the general
        /// formula A5.3 in Annen.pdf.
        /// </summary>
        public bool GetRelativeDisplacements1A1(
                                             string panelScriptID, 
                                             string stiffenerScriptID,
                                             string relDefID,
                                             string loadCondID,
                                             string hotSpot,
                                             out bool relDefFound,
                                             out double relDefInternal,
                                             out double relDefExternal,
                                             out double relDefStatic
                                            )     
        {

            // The outputs are zeroed before the null check, so callers get defined values on every
            // path.
            relDefFound = false;
            relDefInternal = 0.0;
            relDefExternal = 0.0;
            relDefStatic = 0.0;

            if (_ds == null)
                return false;

            foreach (AnalysisModelDS.FeaResultRow row in this._ds.FeaResult.Rows)
            {
                // loadCondID is compared exactly, and hotSpot is compared against the lower-cased
                // row value, so only a lowercase hotSpot argument can match.
                if ((row.RowState != System.Data.DataRowState.Detached &&
                     row.RowState != System.Data.DataRowState.Deleted) && 
                     row.rCrossSectionPosition.ToLower() == relDefID.ToLower() && 
                     row.rPanel.ToLower() == panelScriptID.ToLower() &&
                     row.rStiffener.ToLower() == stiffenerScriptID.ToLower() &&
                     loadCondID == row.LoadingCondition &&
                     hotSpot == row.rHotSpot.ToLower() &&
                     row.useInCalculation == 1)
                {
                    relDefFound = true;
                    string s = row.SeaState;
                
                    // Sea state names are compared case-sensitively. A matching row with any other
                    // sea state sets relDefFound without filling a value.
                    if (s == "Internal")
                    {
                        relDefInternal = row.RelativeDeflection;
                    }
                    else if (s == "External")
                    {
                        relDefExternal = row.RelativeDeflection;
                    }
                    else if (s == "Static")
                    {
                        relDefStatic = row.RelativeDeflection;
                    } 
                }
            }

            // Returns true whenever results are loaded, whether or not a row matched.
            return true;
        }

        /// <summary>
        /// Fetches the aft and fwd relative deflections for one loading condition and load case
        /// through a keyed lookup of the result rows.
        /// </summary>
        public bool GetRelativeDisplacementsCSR_H(
                                          string panelScriptID,
                                          string stiffenerScriptID,
                                          string relDefID,
                                          string loadCondID,
                                          string loadCase,
                                          out double relDefAft,
                                          out double relDefFwd
                                         )
        {

            // Both outputs are zeroed first, so every false return leaves them at 0.
            relDefAft = 0.0;
            relDefFwd= 0.0;

            if (_ds == null)
                return false;

            // The lookup uses the table's composite key, with loadCase as the sea state, hot spot
            // "aft" or "fwd", and isWeatherSide fixed to false. Weather-side rows are therefore
            // never returned here.
            AnalysisModelDS.FeaResultRow aftRow = _ds.FeaResult.FindByLoadingConditionSeaStaterHotSpotrPanelrStiffenerrCrossSectionPositionisWeatherSide(loadCondID, loadCase, "aft", panelScriptID, stiffenerScriptID, relDefID, false);
            AnalysisModelDS.FeaResultRow fwdRow = _ds.FeaResult.FindByLoadingConditionSeaStaterHotSpotrPanelrStiffenerrCrossSectionPositionisWeatherSide(loadCondID, loadCase, "fwd", panelScriptID, stiffenerScriptID, relDefID, false);

            // Both rows must exist and have a non-null, positive useInCalculation. If either check
            // fails, neither value is returned.
            if (aftRow != null &&
                !aftRow.IsuseInCalculationNull() && 
                aftRow.useInCalculation > 0 && 
                fwdRow != null &&
                !fwdRow.IsuseInCalculationNull() && 
                fwdRow.useInCalculation > 0)
            {
                relDefAft = aftRow.RelativeDeflection;
                relDefFwd= fwdRow.RelativeDeflection;

                return true;
            }

            return false;

        }
        /// <summary>
        /// Maps lowercase sea state codes to 1 to 9, the order the displacement slot layout relies
        /// on. Anything else, including uppercase codes, gives -1.
        /// </summary>
        private int getSeaStateFromStringToInt(string sSeaState)
        {
            switch(sSeaState)
            {
                case "h1":
                    return 1;
                case "h2":
                    return 2;
                case "f1":
                    return 3;
                case "f2":
                    return 4; 
                case "r1":
                    return 5;             
                case "r2":
                    return 6; 
                case "p1":
                    return 7; 
                case "p2":
                    return 8;
                case "static":
                    return 9;
                default:
                    return -1;
            }
        }


    }
}
