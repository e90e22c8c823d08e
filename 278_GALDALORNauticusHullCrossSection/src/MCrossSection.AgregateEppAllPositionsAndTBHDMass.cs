/*
 * Gathers several cross-section jobs: merging per-position EPP status tables into one summary,
 * adding an efficiency column to capacity results, re-linking child objects to their parent, XML
 * persistence to streams and files, a node dump to a log file, the volume and centroid of cells
 * inside a transverse bulkhead, a change event, and the Y/Z extent of the nodes. Each
 * deserialization path raises the shared static MPilotObject.IsReadingXML flag while reading,
 * clears it in a finally block, and then calls UpdateRelations on the result. Copy depends on
 * SaveXMLToStream and OpenXMLFromStream, so a deep copy carries only what XmlSerializer writes.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using System.Reflection;

using GALDALOR.Nauticus.Hull.Basis.ResultDB;

using GALDALOR.Nauticus.Hull.CsisModel;

using GALDALOR.Nauticus.Hull.CsisModel.Enums;


using GALDALOR.Nauticus.Hull.Basis;


namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public partial class MCrossSection : MPilotObject
	{		
		#region AgregateEppAllPositions
		/// <summary>
		/// Builds the summary status table on the EPP summary status object from its StatusList.
		/// The first status part's rows are copied as they stand. Each later part only replaces a
		/// summary row that has the same three script IDs and a larger "t Req". Example: the first
		/// part gives t Req 10, and a later part at XPos 35 gives 12; the row becomes that part's
		/// cells with Frame No "35". A later value of 8 leaves the row unchanged. Rows that appear
		/// only in later parts are never added.
		/// </summary>
		private void AgregateEppAllPositionsCSRTankAndCSRBulk()
		{
			// Any exception ends the merge silently, leaving whatever rows were already built
			// attached to the status object.
			try
			{
				// A null summary object means nothing is built.
				MStatus thisElement = GetEppSummaryStatusObject();
				if (thisElement != null)
				{
					// The new table is attached before it is filled, so the status object holds it
					// even if filling stops early.
					MTable thisStatus = new MTable();
					thisElement.StatusTable = thisStatus;
					
					MTableInfo thisInfo = new MTableInfo();
					thisStatus.TableInfo = thisInfo;
					
					//Define the columns
					int i = 0;
					// Column order here must match the AddCell order in changeRow, because that
					// method fills cells by appending, not by name. i always holds the index of
					// the column just added.
					thisStatus.TableInfo.AddColumn("RowID", typeof(string));
					thisStatus.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.NeverVisible;
					i++;
					thisStatus.TableInfo.AddColumn("PanelScriptID", typeof(string));
					thisStatus.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.NeverVisible;
					i++;
					thisStatus.TableInfo.AddColumn("PlateScriptID", typeof(string));
					thisStatus.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.NeverVisible;
					i++;
					thisStatus.TableInfo.AddColumn("EppScriptID", typeof(string));
					thisStatus.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.NeverVisible;
					i++;
					thisStatus.TableInfo.AddColumn("Panel", typeof(string));
					i++;
					thisStatus.TableInfo.AddColumn("Plate", typeof(string));
					i++;
					thisStatus.TableInfo.AddColumn("Epp", typeof(string));
					i++;
					thisStatus.TableInfo.AddColumn("y Start", typeof(double));
					i++;
					thisStatus.TableInfo.AddColumn("z Start", typeof(double));
					i++;
					thisStatus.TableInfo.AddColumn("y End", typeof(double));
					i++;
					thisStatus.TableInfo.AddColumn("z End", typeof(double));
					i++;
					thisStatus.TableInfo.AddColumn("t Act", typeof(double));
					// col_tact records the index of "t Act" so that "t Req", "t Lat" and "t Min"
					// can point their TargetColumn at it and reuse its coloring.
					thisStatus.TableInfo.Columns[i].ColumnType = MEnumColumnType.ENumberOfDecimalsIntegerColor;
					thisStatus.TableInfo.Columns[i].NumberOfDecimals = 1;
					int col_tact = i;
					i++;
					thisStatus.TableInfo.AddColumn("t Req", typeof(double));
					thisStatus.TableInfo.Columns[i].ColumnType = MEnumColumnType.ENumberOfDecimalsIntegerUseParentColoring;
					thisStatus.TableInfo.Columns[i].TargetColumn = col_tact;
					thisStatus.TableInfo.Columns[i].NumberOfDecimals = 1;
					thisStatus.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.NeverVisible;
					i++;
					thisStatus.TableInfo.AddColumn("t Req %", typeof(double));
					thisStatus.TableInfo.Columns[i].ColumnType = MEnumColumnType.ENumberOfDecimals;
					thisStatus.TableInfo.Columns[i].NumberOfDecimals = 1;
					thisStatus.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.NeverVisible;
					i++;
					thisStatus.TableInfo.AddColumn("t Lat", typeof(double));
					thisStatus.TableInfo.Columns[i].ColumnType = MEnumColumnType.ENumberOfDecimalsIntegerUseParentColoring;
					thisStatus.TableInfo.Columns[i].TargetColumn = col_tact;
					thisStatus.TableInfo.Columns[i].NumberOfDecimals = 1;
					thisStatus.TableInfo.Columns[i].ColumnVisible = EnumColumnVisible.EColumnNeverVisibleInTable;  
					i++;
					thisStatus.TableInfo.AddColumn("t Lat %", typeof(double));
					thisStatus.TableInfo.Columns[i].ColumnType = MEnumColumnType.ENumberOfDecimals;
					thisStatus.TableInfo.Columns[i].NumberOfDecimals = 1;
					i++;
					thisStatus.TableInfo.AddColumn("t Min", typeof(double));
					thisStatus.TableInfo.Columns[i].ColumnType = MEnumColumnType.ENumberOfDecimalsIntegerUseParentColoring;
					thisStatus.TableInfo.Columns[i].TargetColumn = col_tact;
					thisStatus.TableInfo.Columns[i].NumberOfDecimals = 1;
					i++;
					thisStatus.TableInfo.AddColumn("t Min %", typeof(double));
					thisStatus.TableInfo.Columns[i].ColumnType = MEnumColumnType.ENumberOfDecimals;
					thisStatus.TableInfo.Columns[i].NumberOfDecimals = 1;
					i++;
					// Values for this column come from the status part's XPos passed into
					// changeRow, not from the source row's cells.
					thisStatus.TableInfo.AddColumn("Frame No", typeof(string));
					thisStatus.TableInfo.Columns[i].ColumnType = MEnumColumnType.ENumberOfDecimalsIntegerColor;
					i++;
					thisStatus.TableInfo.AddColumn("Status", typeof(string));
		      
					// i is 19 here, the index of the "Status" column, because no increment follows
					// its AddColumn.
					thisStatus.TableInfo.RowIDColumn = 0;
					thisStatus.TableInfo.XPosColumn = i;
					
					// n only separates the first status part, which seeds the rows, from the later
					// parts, which are merged into them.
					int n = 0;
					foreach (MStatus thisStatusPart in thisElement.StatusList)
					{
						//If it is SP0 just copy, since it will be the biggest footprint
						if(n == 0)
						{
							// XPos is formatted with the current culture.
							string frameNoS = thisStatusPart.XPos.ToString();
							foreach (MRow thisRow in thisStatusPart.StatusTable.Rows)
							{
								MRow newRow = thisStatus.AddNewRow();
								changeRow(newRow, thisRow, frameNoS);
							}
						}
						else
						{
							// Every summary row is matched against every row of the part, so the
							// cost grows with the product of the two row counts for each part.
							foreach (MRow originalRow in thisStatus.Rows)
							{
								//Find it in the new list and compare
								foreach (MRow newRow in thisStatusPart.StatusTable.Rows)
								{
										// object.Equals compares boxed cell values by value and
										// tolerates null cells, so two missing IDs count as equal.
										if(object.Equals(originalRow.Cells["PanelScriptID"], newRow.Cells["PanelScriptID"]) &&
										   object.Equals(originalRow.Cells["PlateScriptID"], newRow.Cells["PlateScriptID"]) &&
										   object.Equals(originalRow.Cells["EppScriptID"], newRow.Cells["EppScriptID"]))
									{
										// Both cells must hold boxed doubles, or the cast throws
										// and the outer catch ends the merge. Because the test is
										// strict, equal values keep the earlier part's row and
										// frame number.
										if((double)originalRow.Cells["t Req"] < (double)newRow.Cells["t Req"])
										{
											//Clear the original row and copy everything
											changeRow(originalRow, newRow, thisStatusPart.XPos.ToString());										
										}
										// Only the first row with matching IDs is considered for
										// each summary row.
										break;
									}
								}
							}
						}
						n++;
					}
					// Runs once, after all parts are merged, so min/max reflect the final rows.
					thisStatus.SetMinMaxValues();
				}
			}
			catch(Exception E)
			{
			}
		}
		
		/// <summary>
		/// Overwrites the target row in place: its cells are cleared and re-added in the summary
		/// column order, with frameNo inserted before Status. Every named column must exist in the
		/// source row. Only cells change, so callers can do this while iterating the table's Rows.
		/// </summary>
		private void changeRow(MRow originalRow, MRow newRow, string frameNo)
		{
			originalRow.Cells.Clear();
			originalRow.AddCell(newRow.Cells["RowID"]);
			originalRow.AddCell(newRow.Cells["PanelScriptID"]);
			originalRow.AddCell(newRow.Cells["PlateScriptID"]);
			originalRow.AddCell(newRow.Cells["EppScriptID"]);
			originalRow.AddCell(newRow.Cells["Panel"]);
			originalRow.AddCell(newRow.Cells["Plate"]);
			originalRow.AddCell(newRow.Cells["Epp"]);
			originalRow.AddCell(newRow.Cells["y Start"]);
			originalRow.AddCell(newRow.Cells["z Start"]);
			originalRow.AddCell(newRow.Cells["y End"]);
			originalRow.AddCell(newRow.Cells["z End"]);
			originalRow.AddCell(newRow.Cells["t Act"]);
			originalRow.AddCell(newRow.Cells["t Req"]);
			originalRow.AddCell(newRow.Cells["t Req %"]);
			originalRow.AddCell(newRow.Cells["t Lat"]);
			originalRow.AddCell(newRow.Cells["t Lat %"]);
			originalRow.AddCell(newRow.Cells["t Min"]);
			originalRow.AddCell(newRow.Cells["t Min %"]);
			originalRow.AddCell(frameNo);
			originalRow.AddCell(newRow.Cells["Status"]);
		}
		
		/// <summary>
		/// Moves the table's reading cursor from the start and returns the first row whose "y" and
		/// "z" cells are both within 0.1 of the given position. It returns null if no row matches.
		/// The cursor is left on the returned row or on the last row.
		/// </summary>
		private MRow getRowWithYZPosition(MTable thisTable, double YPosA, double ZPosA)
		{
			thisTable.initializeReading();
			for(int i = 0; i < thisTable.NumberOfRows; i++)
			{
				thisTable.incrementRow();
				double YA = (double)thisTable.objectFromCell("y");
				double ZA = (double)thisTable.objectFromCell("z");
				if(Math.Abs(YPosA - YA) < 0.1 && Math.Abs(ZPosA - ZA) < 0.1)
				{
					return thisTable.currentRow;
				}
			}
			return null;
		}	
	

		/// <summary>
		/// Same cursor scan, but all four start and end coordinates must lie within 0.1. A row
		/// stored with start and end swapped does not match.
		/// </summary>
		private MRow getRowWithYZPosition(MTable thisTable, double YPosStartA, double ZPosStartA, double YPosEndA, double ZPosEndA)
		{
			thisTable.initializeReading();
			for(int i = 0; i < thisTable.NumberOfRows; i++)
			{
				thisTable.incrementRow();
				double YPosStart = (double)thisTable.objectFromCell("y Start");
				double ZPosStart = (double)thisTable.objectFromCell("z Start");
				
				double YPosEnd = (double)thisTable.objectFromCell("y End");
				double ZPosEnd = (double)thisTable.objectFromCell("z End");
				
				if(Math.Abs(YPosStartA - YPosStart) < 0.1 && Math.Abs(ZPosStartA - ZPosStart) < 0.1 &&
				   Math.Abs(YPosEndA - YPosEnd) < 0.1 && Math.Abs(ZPosEndA - ZPosEnd) < 0.1	)
				{
					return thisTable.currentRow;
				}
			}
			return null;
		}	
		#endregion	
		
		#region ResultData
		

		
		/// <summary>
		/// Returns true regardless of its arguments.
		/// </summary>
		public bool DeleteResultDataAtXpos(string vesselID, double xPosP)
		{
			return true;
		}
		
		/// <summary>
		/// Appends an "Efficiency" column at the next column index and then one cell per row
		/// through AddCell, so every row must already have exactly one cell per existing column.
		/// The value stays -1 for an unrecognised capModelType or when the divisor is within
		/// MConst.TOLERANCE of zero.
		/// </summary>
		private void calculateEfficiency(MTable table, string capModelType)
		{
			int col = table.TableInfo.Columns.Count;
			
			table.TableInfo.AddColumn("Efficiency", typeof(double));
			table.TableInfo.Columns[col].NumberOfDecimals = 3;
			table.TableInfo.Columns[col].ColumnType = MEnumColumnType.ENumberOfDecimals;
			table.TableInfo.Columns[col].ColumnVisible = EnumColumnVisible.EColumnNeverVisibleInTable;
			table.TableInfo.Columns[col].CustomFormat = "Min=0.0;Max=1.0";
			
			
			foreach(MRow thisRow in table.Rows)
			{
				double efficiency = -1;
				// The model type is matched by exact, case-sensitive string comparison.
				if (capModelType == "Puls")
				{
					double UsageFactor = (double)thisRow.Cells["UCUsageFactor"];
					
					// na: "zero" means hard limit, just arbitrarily set the factor to unity (TEMPORARY)
					if (UsageFactor > MConst.TOLERANCE)
					{
						// For example, a usage factor of 2 gives 0.5, and 0.8 gives 1.25, which is
						// capped at 1.0.
						efficiency = Math.Min( 1.0 / UsageFactor, 1.0);
					}
				}
				else if (capModelType == "Curved")
				{
					// nc: "calculateUtilization" already computes "UC_Sigma11" as Sigma11 / capacity
					double SigRatio = (double)thisRow.Cells["UC_Sigma11"];
					double SigAppl = (double)thisRow.Cells["Sigma11"];
					
					// nb: compressive applied stress is negative
					if (Math.Abs(SigAppl) > MConst.TOLERANCE)
					{
						// The ratio is negated and divided by the signed applied stress, then
						// capped at 1.0.
						efficiency = Math.Min(1.0, -SigRatio / SigAppl );
					}
				}
				else if (capModelType == "CN30.1")
				{
					// na: "calculateUtilization" already computes "UC_Sigma11" as Sigma11 / capacity (also for shear)
					double SigRatio = (double)thisRow.Cells["UC_Sigma11"];
					double Avail    = (double)thisRow.Cells["fy"];
					
					// nb: applied axial stress is positive
					// nb: applied compressive stress is ignored
					if (Avail > MConst.TOLERANCE)
					{
						// For example, a ratio of 0.3 with fy 300 gives 0.001, and the cap of 1.0
						// only applies when the ratio exceeds fy.
						efficiency = Math.Min(1.0, SigRatio / Avail );
					}
				}
				
				thisRow.AddCell(efficiency);
			}
			
		}
		#endregion
		
		#region Update
		
		/// <summary>
		/// Points extents and nodes at this section through Parent, and panels through
		/// CrossSection, then lets each panel update its own relations with this section. Null
		/// collections are skipped. Both loaders call it on each successfully read object so the
		/// children refer to the new instance.
		/// </summary>
		public void UpdateRelations()
		{
			if (Extents != null)
			{
				foreach(MExtent curExtent in Extents)
					curExtent.Parent = this;
			}
			
			if (Nodes != null)
			{
				foreach (MNode thisNode in Nodes)
					thisNode.Parent = this;
				
				
			}
			
			if (Panels != null)
			{
				foreach (MPanel thisPanel in Panels)
				{
					thisPanel.CrossSection = this;
					thisPanel.UpdateRelations(this);
				}
			}
			
		}
		#endregion
		
		#region Copy
		/// <summary>
		/// Makes a deep copy by an XML round-trip. The result is null if deserialization fails, and
		/// it already has its relations updated.
		/// </summary>
		public MCrossSection Copy()
		{
   		return OpenXMLFromStream(SaveXMLToStream());
		}
		#endregion
		
		#region SaveOpenXML
		/// <summary>
		/// The stream is left positioned at its end. OpenXMLFromStream reads a copy of the written
		/// data instead of this position.
		/// </summary>
		public MemoryStream SaveXMLToStream()
		{
			XmlSerializer thisSerializer = new XmlSerializer(typeof(MCrossSection));
			
			MemoryStream memoryStream = new MemoryStream();
			// Disposing the StreamWriter also closes the MemoryStream. ToArray still works on a
			// closed MemoryStream, which is what the reader relies on. The text is written with
			// the StreamWriter's default UTF-8 encoding.
			using (TextWriter writer = new StreamWriter(memoryStream))
			{
					thisSerializer.Serialize(writer , this);
			}
			return memoryStream;
		}
		
		/// <summary>
		/// Deserializes from a read-only copy of the stream's bytes, so the caller's stream
		/// position and closed state do not matter. The static reading flag stays true only for the
		/// duration of the read. Any exception yields null, and the finally block still clears the
		/// flag.
		/// </summary>
		public static MCrossSection OpenXMLFromStream(MemoryStream memoryStream)
		{
			MemoryStream newmemoryStream = null;
			MCrossSection thisCrossSection = null;
			
			try
			{
				MPilotObject.IsReadingXML = true;

				//To bypass a problem close to the Epp when reading every second time
				// ToArray returns only the written data, so no unused bytes follow the XML.
        newmemoryStream = new MemoryStream(memoryStream.ToArray(), false);
				XmlSerializer thisSerializer = new XmlSerializer(typeof(MCrossSection));
				thisCrossSection = (MCrossSection)thisSerializer.Deserialize(newmemoryStream);
			}
			catch(Exception E)
			{
				return null;
			}
			finally
			{
				MPilotObject.IsReadingXML = false;
        
        // Relations are rebuilt only when an object was actually produced, and this happens after
        // the flag has been cleared.
        if (thisCrossSection != null)
        {
          thisCrossSection.UpdateRelations();
        }
			}
			
			return thisCrossSection;
		}
		
		
		/// <summary>
		/// Temporarily replaces VersionInfo with the assembly full name, the assembly file's write
		/// time and the save time, all in invariant culture, then serializes to the file and puts
		/// the previous VersionInfo back. If gathering the version details throws, the exception
		/// message is stored and the save still goes ahead.
		/// </summary>
		public void SaveAsPWX(string file)
		{
      string origVerInfo = VersionInfo;
      
      try
      {
        // Add version info to Input XML
        StringBuilder verInfoBuilder = new StringBuilder();
        
        Assembly assembly = Assembly.GetExecutingAssembly();
        verInfoBuilder.Append(assembly.FullName);
        
        FileInfo fileInfo = new FileInfo(assembly.Location);
        // The assembly date is appended only when the assembly file can be found on disk.
        if (fileInfo.Exists)
        {
          verInfoBuilder.Append("; Assembly date " + fileInfo.LastWriteTime.ToString(CultureInfo.InvariantCulture));
        }
        
        verInfoBuilder.Append("; PWX Saved " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
        
        this.VersionInfo = verInfoBuilder.ToString();
      }
      catch (Exception exc)
      {
        this.VersionInfo = "Fail to get version info: " + exc.Message;
      }
      
      // Writing XML file..
			XmlSerializer thisSerializer = new XmlSerializer(typeof(MCrossSection));
			// The StreamWriter creates or overwrites the target file.
			using (TextWriter writer = new StreamWriter(file))
			{
					thisSerializer.Serialize(writer , this);
			}
      
      this.VersionInfo = origVerInfo;
		}
		
		
		/// <summary>
		/// The StreamReader is created outside the try block, so a missing or unreadable file
		/// throws to the caller instead of returning null. Deserialization errors return null, and
		/// the reading flag is cleared either way.
		/// </summary>
		public static MCrossSection OpenPWX(string file)
		{
			MCrossSection thisCrossSection = null;
			using (TextReader reader = new StreamReader(file))
			{
				try
				{
					MPilotObject.IsReadingXML = true;

					XmlSerializer thisSerializer = new XmlSerializer(typeof(MCrossSection));
					thisCrossSection = (MCrossSection)thisSerializer.Deserialize(reader);
				}
				catch(Exception E)
				{
					return null;
				}
				finally
				{
					MPilotObject.IsReadingXML = false;
	        
	        if (thisCrossSection != null)
	        {
	          thisCrossSection.UpdateRelations();
	        }
				}
			}
			return thisCrossSection;
		}
		
		#endregion
		
		/// <summary>
		/// Does nothing without a log file path. Otherwise it overwrites the file with a timestamp,
		/// then appends each node's name and [Y, Z] position, followed by the start and end
		/// coordinates of every segment attached to it.
		/// </summary>
		public void DumpNodes()
		{
			if (_strLogFile == null)
			{
				return;
			}
			
			// Start log file
			using (StreamWriter outputFile = new StreamWriter(_strLogFile, false))
			{
				// The timestamp is formatted with the current culture.
				outputFile.WriteLine(DateTime.Now.ToString());
			}
			
			foreach (MNode thisNode in _nodes)
			{
				Log("Node " + thisNode.Name);
				Log("[" + thisNode.Y + ", " + thisNode.Z + "]" );
				foreach (MSegment thisSeg in thisNode.Segments)
				{
					Log("   Segment " + thisSeg.Name);
					MNode eNode = thisSeg.StartNode;
					Log("      Start[" + eNode.Y + ", " + eNode.Z + "]" );
					eNode = thisSeg.EndNode;
					Log("      End[" + eNode.Y + ", " + eNode.Z + "]" );
				}
				
			}
		}
		
		/// <summary>
		/// Opens the file in append mode for each line, so every call is flushed and closed on its
		/// own.
		/// </summary>
		private void Log(string sLogText)
		{
			if (_strLogFile == null)
			{
				return;
			}
			
			// Append an additional log file
			using (StreamWriter outputFile = new StreamWriter(_strLogFile, true))
			{
				outputFile.WriteLine(sLogText);
			}
		}
		
		#region CalculateMassAndMassMoment
		/// <summary>
		/// Adds the volume and first moments of the cells of this transverse bulkhead section that
		/// overlap the given longitudinal cell. It then turns the totals into a centroid and
		/// negates the volume. Any failed guard below returns with all ref outputs unchanged.
		/// volume is accumulated on top of the caller's value, and extremalX is set or only moved
		/// in one direction, so both depend on what the caller passes in.
		/// </summary>
		public void GetTBHDMassPropertiesInsideCell(ShipDataDS csisDSShipData, MCrossSectionExtent currentCrossSectionExtentP, MCrossSection currentCrossSectionP, MCell3D cell3D, double XPosP, MEnumSegmentSide side, ref double volume,  ref double cgx, ref double cgy, ref double cgz, ref double extremalX)   
		{
			if(!this.IsTransverseBulkhead)
				return;

			// The cast runs before the null check; a null Parent casts to null and the next check
			// returns.
			MCrossSectionExtent thisExtent = (MCrossSectionExtent)Parent;
			if(Parent == null)
				return;

			if(currentCrossSectionP == null ||currentCrossSectionP.IsTransverseBulkhead)
				return;

    	if (this.Compartments.Count == 0)
    		return;

    	if (currentCrossSectionP.Compartments.Count==0)
    		return;
    
    	if(side != MEnumSegmentSide.MAft && side != MEnumSegmentSide.MFront	)
    		return;
      
    	if (cell3D == null || cell3D.IsLongitudinal == false || cell3D.Bounding == null)
    		return;
    	
    	if (csisDSShipData == null)
    		return;
    	
    	// The cell's V range, from MinV to MaxV, is the band that the bulkhead cells and split
    	// segments are tested against below.
    	double cellY =  cell3D.Bounding.MinV;
    	double cellYEnd =  cell3D.Bounding.MaxV;
    	// Get all CSR-spaces inside this TBHD location
    	 
 			List<MCell> allCSRCellsInside = new List<MCell>(); 
			
 			foreach (MCompartment thisCompartment in this.Compartments)
 			{
 				foreach (MCell thisCell in thisCompartment.Cells)
 				{
 					List<MPanel> thisPanels = new List<MPanel>(); 
 					List<MPanelReference> thisPanelReferences = new List<MPanelReference>(); 
 					
 					bool goodCell = true;
 					// A cell qualifies only if every one of its segments lies on a panel; one
 					// segment marked ENoPanel rejects it.
 					foreach (MSegment thisSeg in thisCell.Segments)
 					{
 						if(thisSeg.Level1Position == MEnumLevel1.ENoPanel)
 						{
 							goodCell = false;
 							break;
 						}
 						
 						if(!thisPanels.Contains(thisSeg.Panel))
 							thisPanels.Add(thisSeg.Panel);
 					}
 					
 					if(goodCell)
 					{
 						BoundingBox thisB = new BoundingBox();
 						thisCell.GetBoundingBox(ref thisB);
 						
 						// The overlap must exceed 1 unit at each end. Example: with a cell band
 						// from 0 to 10, a bulkhead cell spanning -3 to 1.5 passes, because 1.5 > 1
 						// and -3 < 9, while one whose MaxV is 0.8 is skipped.
 						if(thisB.MaxV> cellY + 1 && thisB.MinV < cellYEnd - 1)
 						{
 							allCSRCellsInside.Add(thisCell);
 						}
 					}
 				}
 			}
			
 			if(allCSRCellsInside.Count > 0)
 			{
				bool bFoundCSRBulk = false;
				MEnumReferencePoint extentReferenceP = MEnumReferencePoint.Forward;
				
				// The extent length and reference point come from the ship data. A positive length
				// selects the split-frame block and the offset corrections below.
				double extentLength =  GeometryBase.GetTransBulkheadReferencePointAndOffset(csisDSShipData,
																							this, thisExtent.ScriptId, ref extentReferenceP);
				
				
 				double cgyA = 0;  
 				double cgzA = 0;   
 				double cgxA = 0;    
 				double volA = 0;  
				
 				//X
 				double minX = double.MaxValue;
 				double maxX = double.MinValue;
				
 				#region CSRBulk
				// Split-frame segments whose Z range overlaps the cell band by more than 1 set the
				// minX and maxX bounds, which are then clipped to the band. Despite their names,
				// minX and maxX hold Z values.
				if(extentLength > 0)
 				{
 					ArrayList theSplits = new ArrayList();
 					GeometryBase.GetCrossSectionSegments(this,  (int)MEnumLevel2.ECrsSplitFrame, theSplits);
 					
 					foreach (MSegment thisSegment in theSplits)
 					{
 						if(Math.Min(thisSegment.StartNode.Z, thisSegment.EndNode.Z) < cellYEnd -1 &&
 						   Math.Max(thisSegment.StartNode.Z, thisSegment.EndNode.Z) > cellY +1)
 						{
 							bFoundCSRBulk = true;	

 							if(Math.Min(thisSegment.StartNode.Z, thisSegment.EndNode.Z) < minX)
	 							minX = Math.Min(thisSegment.StartNode.Z, thisSegment.EndNode.Z);
	 						if(Math.Max(thisSegment.StartNode.Z, thisSegment.EndNode.Z) > maxX)
	 							maxX = Math.Max(thisSegment.StartNode.Z, thisSegment.EndNode.Z);
 						}
 					}	
					
 					maxX = Math.Min(maxX, cellYEnd);
 					minX = Math.Max(minX, cellY);
					
 					if(bFoundCSRBulk)
 					{
 						double dblVol =0;
 						double cgyA1 =0;
 						double cgyA2 = 0;
						
	 					// For example, an extent length of 2 and a clipped band from 4 to 7 give
	 					// volA 6.
	 					volA = extentLength * (maxX - minX);
 						List<MSegment> listOfCSRBulk = new List<MSegment>();
 						List<MPanelReference> thisPanelRefs = new List<MPanelReference>();
 						
 						// Cuts the current section's 2D cell with a horizontal line at mid-band.
 						// Each resulting segment contributes half of volA times its Y width; for
 						// example, with volA 6 and a width of 4, it contributes 12.
 						if(GeometryBase.IntersectionPointsFromCell(currentCrossSectionP, cell3D.Cell2D,
 						                                           (maxX + minX) / 2, MEnumLineDirection.Horizontal,
 						                                           ref listOfCSRBulk, ref thisPanelRefs) )
 						{
 							foreach (MSegment thisSeg in listOfCSRBulk)
 							{
	 							cgyA1 = thisSeg.StartNode.Y;
	 							cgyA2 = thisSeg.EndNode.Y;
	 							
	 							if (cgyA1 > cgyA2)
		 						{
	 								double dblTemp = cgyA2;
		 							cgyA2 = cgyA1;
		 							cgyA1 = dblTemp;
		 						}

	 							dblVol =  volA * Math.Abs(cgyA2 - cgyA1)/2;
	 							
	 							// The sign and the X lever arm depend on the side and the
	 							// reference point. Aft side with an Aft reference, or front side
	 							// with another reference, subtracts the contribution. The other
	 							// two combinations add it. extremalX is set to the matching end of
	 							// the extent. Volume goes straight into the caller's total, while
	 							// moments build up locally.
	 							if(side == MEnumSegmentSide.MAft)
	 							{
		 							if(extentReferenceP == MEnumReferencePoint.Aft)
		 							{
		 								volume -= dblVol;
				 						cgxA -= dblVol * (XPosP + extentLength / 2);
				 						cgyA -= dblVol * (cgyA2 + cgyA1) / 2 ;
				 						cgzA -= dblVol * (maxX + minX) / 2 ;
										extremalX = XPosP + extentLength;
		 							}
		 							else
		 							{
		 								volume += dblVol;
				 						cgxA += dblVol * (XPosP - extentLength / 2);
				 						cgyA += dblVol * (cgyA2 + cgyA1) / 2 ;
				 						cgzA += dblVol * (maxX + minX) / 2 ;
				 						extremalX = XPosP;
		 							}
	 							}
	 							else
	 							{
		 							if(extentReferenceP == MEnumReferencePoint.Aft)
		 							{
		 								volume += dblVol;
				 						cgxA += dblVol * (XPosP + extentLength / 2);
				 						cgyA += dblVol * (cgyA2 + cgyA1) / 2 ;
				 						cgzA += dblVol * (maxX + minX) / 2 ;
				 						extremalX = XPosP;
		 							}
		 							else
		 							{
		 								volume -= dblVol;
				 						cgxA -= dblVol * (XPosP - extentLength / 2);
				 						cgyA -= dblVol * (cgyA2 + cgyA1) / 2 ;
				 						cgzA -= dblVol * (maxX + minX) / 2 ;
				 						extremalX = XPosP - extentLength;
		 							}
	 							}
 							}
 						}
 					}
 				}
				#endregion
				
				#region  Subdivide cell
				// Each collected bulkhead cell is turned into a polygon; polygons with fewer than
				// three nodes are skipped.
				foreach (MCell thisCell in allCSRCellsInside)
 				{
 					List<MNode> thisPolygon= new List<MNode>(); 
 					GeometryBase.CreatePolygonFromSegments(thisCell.Segments, thisPolygon);
					
 					if(thisPolygon.Count > 2)
 					{
 						double y = 0;
 						double vLen = 0;
 						double z = 0;
 						double a = 0;
 						
 						List<MNode> thisPolyM = null; 
 						
	 					//Trim the thisPolygon with current CSR bulkhead
 						//only 3D
 						if(side == MEnumSegmentSide.MAft)
 						{
 							//Trim away
		 					if(extentLength > 0)
		 					{
		 						if(extentReferenceP == MEnumReferencePoint.Aft)
		 						{
		 							// The trim works on a copy so the cell's own polygon stays
		 							// intact. The trim line is at -extentLength only for an Aft
		 							// reference with a positive length, and at 0 otherwise. The
		 							// last argument is false on the aft side and true on the front
		 							// side.
		 							thisPolyM= GeometryBase.CopyPolygon(thisPolygon);
				 					GeometryBase.TrimPolygonY(thisPolyM, -extentLength, false); //trim away the nodes beyond
		 						}
		 						else
		 						{
		 							thisPolyM= GeometryBase.CopyPolygon(thisPolygon);
				 					GeometryBase.TrimPolygonY(thisPolyM, 0, false); //trim away the nodes beyond
		 						}
		 					}
		 					else //Not needed
		 					{
		 						thisPolyM = GeometryBase.CopyPolygon(thisPolygon);
			 					GeometryBase.TrimPolygonY(thisPolyM, 0, false); //trim away the nodes beyond
		 					}
 						}
 						else
 						{
 							//If CSRbulk then try cutting of,
		 					if(extentLength > 0)
		 					{
		 						if(extentReferenceP == MEnumReferencePoint.Aft)
		 						{
		 							thisPolyM= GeometryBase.CopyPolygon(thisPolygon);
				 					GeometryBase.TrimPolygonY(thisPolyM, -extentLength, true); //trim away the nodes beyond
		 						}
		 						else
		 						{
		 							thisPolyM= GeometryBase.CopyPolygon(thisPolygon);
				 					GeometryBase.TrimPolygonY(thisPolyM, 0, true); //trim away the nodes beyond
		 						}
		 					}
		 					else  //Not needed
		 					{
		 						thisPolyM = GeometryBase.CopyPolygon(thisPolygon);
			 					GeometryBase.TrimPolygonY(thisPolyM, 0, true); //trim away the nodes beyond
		 					}
 						}

 						// Gives the trimmed polygon's area and, through the ref arguments, its
 						// centroid y and z.
 						double vL = GeometryBase.CalcualteAreaPolygon(thisPolyM, ref y, ref z);
	 					
	 					BoundingBox thisBoundingBox = new BoundingBox();
	 					GeometryBase.CalcualtePolygonBounding(thisPolyM, ref thisBoundingBox);
	 					
	 					// Shifts the local y centroid to the ship's X position by adding XPosP,
	 					// plus extentLength for an Aft reference with a positive length. The shift
	 					// is identical on both sides.
	 					if(side == MEnumSegmentSide.MAft)
	 					{
		 					//If lenght is bigger than 0, then we have CSRbulk, correct coordinate
		 					if(extentLength > 0)
		 					{
		 						if(extentReferenceP == MEnumReferencePoint.Aft)
		 						{
		 							y = XPosP + y + extentLength;
				 					thisBoundingBox.MaxU = XPosP + thisBoundingBox.MaxU + extentLength; 
				 					thisBoundingBox.MinU= XPosP + thisBoundingBox.MinU + extentLength;
		 						}
		 						else
		 						{
				 					y = XPosP + y;
				 					thisBoundingBox.MaxU = XPosP + thisBoundingBox.MaxU; 
				 					thisBoundingBox.MinU= XPosP + thisBoundingBox.MinU;
		 						}
		 					}
		 					else  //Not needed
		 					{
			 					y = XPosP + y;
			 					thisBoundingBox.MaxU = XPosP + thisBoundingBox.MaxU; 
			 					thisBoundingBox.MinU= XPosP + thisBoundingBox.MinU;
		 					}
	 					}
	 					else
	 					{
		 					//If lenght is bigger than 0, then we have CSRbulk, correct coordinate
		 					if(extentLength > 0)
		 					{
		 						if(extentReferenceP == MEnumReferencePoint.Aft)
		 						{
		 							y = XPosP + y + extentLength; 
				 					thisBoundingBox.MaxU = XPosP + thisBoundingBox.MaxU + extentLength; 
				 					thisBoundingBox.MinU= XPosP + thisBoundingBox.MinU + extentLength;
		 						}
		 						else
		 						{
		 							y = XPosP + y; 
				 					thisBoundingBox.MaxU = XPosP + thisBoundingBox.MaxU; 
				 					thisBoundingBox.MinU= XPosP + thisBoundingBox.MinU;
		 						}
		 					}
		 					else //Not needed
		 					{
			 					y = XPosP + y; 
			 					thisBoundingBox.MaxU = XPosP + thisBoundingBox.MaxU; 
			 					thisBoundingBox.MinU= XPosP + thisBoundingBox.MinU;
		 					}
	 					}
			 					
 						//Now Cutoff thisPolygon and create a bouding box 'rectangle'
 						if(vL > 0)
 						{
 							// The current section's cell is cut at the polygon's centroid height.
 							// Each cut segment contributes the area times its Y width. Example: an
 							// area of 5 and a width of 2 give 10, and with a mid-Y of 3 this adds
 							// 30 to cgyA.
 							double curVol = 0;
		 					List<MSegment> allSegments = new List<MSegment>();
		 					List<MPanelReference> thisPanelRefs = new List<MPanelReference>();
		 					
		 					if(GeometryBase.IntersectionPointsFromCell(	currentCrossSectionP, cell3D.Cell2D,
		 					                                           z, MEnumLineDirection.Horizontal,
		 					                                           ref allSegments,  ref thisPanelRefs) )
 							{
 								//Construct mass property elements
						
 								foreach (MSegment thisSeg in allSegments)
 								{
	 								double cgyB1 = thisSeg.StartNode.Y;
	 								double cgyB2 = thisSeg.EndNode.Y;
	 							
	 								if (cgyB1 > cgyB2)
		 							{
	 									double dblTemp = cgyB2;
		 								cgyB2 = cgyB1;
		 								cgyB1 = dblTemp;
		 							}
	 								
	 								double vol2 = Math.Abs(cgyB2 - cgyB1);
	 								
	 								//Add up
	 								curVol = vL * vol2;
	 								
	 								a = (cgyB1 + cgyB2 ) / 2 ;
	 								 
	 								//Compensate for extent offset
	 								cgyA += a * curVol;
	 								cgxA += y * curVol;
	 								cgzA += z * curVol;
	 								volume += curVol;
 								}
 								
 								
 							}
 						}
 					}
 				}
				#endregion
 				
 				
 				// Without a split frame, ECrsSplit segments that overlap the band adjust extremalX
 				// instead. On the aft side the shifted largest Y can only lower it. On the front
 				// side the shifted smallest Y can only raise it.
 				if(bFoundCSRBulk == false)
 				{
 					//Now deal with empty cells i.e. cross sections with empty cells
 					//But that are outside a CSRTank or CSRBulker or Forepeak or AftPeak
	 				//X
	 				double extentL = 0;
	 				
	 				
	 				//For long cells which are split by splits, main deck etc we need to find the first interseciton
	 				ArrayList splits = new ArrayList();
 					GeometryBase.GetCrossSectionSegments(this, splits);
	 					foreach (MSegment thisSegment in splits)
	 					{
	 						if(thisSegment.Level2Position == MEnumLevel2.ECrsSplit &&
	 						   Math.Min(thisSegment.StartNode.Z, thisSegment.EndNode.Z) < cellYEnd -1 &&
	 						   Math.Max(thisSegment.StartNode.Z, thisSegment.EndNode.Z) > cellY +1)
	 						{
		 						if(side == MEnumSegmentSide.MAft)
		 						{
		 							if(extentLength > 0)
		 							{
		 								if(extentReferenceP == MEnumReferencePoint.Aft)
		 								{
		 									extentL = XPosP + Math.Max(thisSegment.StartNode.Y, thisSegment.EndNode.Y) + extentLength;
		 								}
		 								else
		 								{
		 									extentL = XPosP + Math.Max(thisSegment.StartNode.Y, thisSegment.EndNode.Y);
		 								}
		 							}
		 							else
		 							{
		 								extentL = XPosP + Math.Max(thisSegment.StartNode.Y, thisSegment.EndNode.Y);
		 							}
		 							
		 							//if smallest
		 							if(extentL < extremalX )
		 								extremalX = extentL;	
			 							
		 						}
		 						else
		 						{
		 							if(extentLength > 0)
		 							{
		 								if(extentReferenceP == MEnumReferencePoint.Aft)
		 								{
		 									extentL = XPosP + Math.Min(thisSegment.StartNode.Y, thisSegment.EndNode.Y) + extentLength;
		 								}
		 								else
		 								{
		 									extentL = XPosP + Math.Min(thisSegment.StartNode.Y, thisSegment.EndNode.Y);
		 								}
		 							}
		 							else
		 							{
		 								extentL = XPosP + Math.Min(thisSegment.StartNode.Y, thisSegment.EndNode.Y);
		 							}
		 							
		 							//if largest
		 							if(extentL > extremalX )
		 								extremalX = extentL;	
		 						}
	 						}
	 					}
				}

 				#region Correct for cell outside TBHD, for mass moment correction
 				// The moments are divided by the full volume, including whatever the caller passed
 				// in. Example: a volume of 10 with cgxA 50 gives cgx 5, and the volume is then
 				// returned as -10. A zero volume produces non-finite centroids.
 				cgx = cgxA/volume ;
 				cgy = cgyA/volume ;
 				cgz = cgzA/volume ;
				
 				//Overrules it all!
 				volume *= -1;
				#endregion 				
 				
 			}			
		}
		#endregion

		#region Events
		public event CrossSectionChangedEventHandler CrossSectionChanged;
		
		/// <summary>
		/// Notify about changed cross section
		/// </summary>
		public virtual void NotifyCrossSectionChanged()
		{ 
			// Raises the event with empty arguments only when at least one handler is subscribed.
			if (this.CrossSectionChanged!=null)
				this.CrossSectionChanged(this, new System.EventArgs());
     }
		#endregion
		
		#region Find minmax
		/// <summary>
		/// Fills minMax with the smallest and largest node Y and Z, creating minMax first if it is
		/// null. The first node seeds all four values, and later nodes widen them. With no nodes
		/// the values are left as they were. The method always reports MSuccess.
		/// </summary>
		public MEnumError FindMinMax(ref MMinMax minMax)
		{
			if(minMax == null)
				minMax = new MMinMax();
			
			int i, iItems;
			MNode thisNode;
			
			MContainerIterator<MNode> thisIterator = Nodes.InitIterator();
			iItems = Nodes.GetItemsInContainer();
			
			
			for (i=1; i <= iItems; i++)
			{
				// Current is read before the iterator is advanced, so the loop visits exactly
				// iItems nodes starting from the first.
				thisNode = thisIterator.Current();
				
				if(i==1)
				{
					minMax.minY = thisNode.Y;
					minMax.maxY = minMax.minY;
					
					minMax.minZ = thisNode.Z;
					minMax.maxZ = minMax.minZ;
				}
				else
				{
					minMax.minY = Math.Min(minMax.minY, thisNode.Y);
					minMax.maxY = Math.Max(minMax.maxY, thisNode.Y);

					minMax.minZ = Math.Min(minMax.minZ, thisNode.Z);
					minMax.maxZ = Math.Max(minMax.maxZ, thisNode.Z);
				}
				
				thisIterator++;
			}
			
			return MEnumError.MSuccess;
		}
		#endregion
		
			
	}
}
