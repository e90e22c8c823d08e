/*
 * Extension methods on CrossSectionComponent that save its cross sections to disk, find the extent
 * covering a longitudinal position, and add a scantling to an extent. Saving writes each extent as
 * XML under the vessel directory, then the ship's CSIS files. Position lookup converts each
 * extent's frame numbers to millimetres through the ship's frame table.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.IO;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
	public static class ExtensionsCrossSectionComponent
	{
		/// <summary>
		/// Resolves the vessel directory from the ship's VesselID and delegates to the directory
		/// overload.
		/// </summary>
		public static void Save( this CrossSectionComponent csc)
		{
			string vesselDir = HullPath.VesselDir(csc.Ship.VesselID);
			csc.Save(vesselDir);
		}

		//SAVE CROSS SECTIONS -----------------------------------------------------------------------
		public static void Save( this CrossSectionComponent csc, string vesselDir)
		{
			// Each extent is written to CrossSections/<ScriptId>.xml. ResetScript runs right after
			// each write, with that extent's id and bulkhead flag.
			foreach (MCrossSectionExtent extent in csc.CrossSectionExtents)			
			{
				string file = Path.Combine(vesselDir, "CrossSections", extent.ScriptId + ".xml");
				extent.SaveXML( file);

				csc.ResetScript(extent.ScriptId, extent.IsTransverseBulkhead, vesselDir);
			}

			// Transverse bulkhead extents go through the same write-then-reset steps into the same
			// folder.
			foreach (MCrossSectionExtent extent in csc.TransBulkheadExtents)
			{
				string file = Path.Combine(vesselDir, "CrossSections", extent.ScriptId + ".xml");
				extent.SaveXML( file);

				csc.ResetScript(extent.ScriptId, extent.IsTransverseBulkhead, vesselDir);
			}

			//THEN THE new CSIS FILES
			// SHOULD BE STORED IN SPECIAL ORDER - to get the best chances at backward compatibility		

			//shipdata
			string found = Path.Combine(vesselDir, "CSIS", CsisShipData.DefaultFileName);
			csc.Ship.ShipData.WriteFile(found);

			//frametable 
			found = Path.Combine(vesselDir, "CSIS", CsisFrameTable.DefaultFileName);
			csc.Ship.FrameTable.WriteFile(found);

			//comp and loads	
			found = Path.Combine(vesselDir, "CSIS", CsisCompAndLoads.DefaultFileName);
			csc.Ship.CompAndLoads.WriteFile(found);
		}


		/// <summary>
		/// Get the Cross cross section extent at the position in the longitudinal direction
		/// </summary>
		/// <param name="csc"></param>
		/// <param name="xPos"></param>
		/// <returns></returns>
		public static MCrossSectionExtent GetExtentAtPos( this CrossSectionComponent csc, LongitudinalPos xPos)
		{
			string error = "";
			// Ranges are half-open: an extent from 10000 mm to 12000 mm matches 11999.5 but not
			// 12000. Extents whose frame numbers cannot be resolved are skipped. The first match
			// in list order wins, only CrossSectionExtents are searched, and null means no match.
			foreach (MCrossSectionExtent extent in csc.CrossSectionExtents)
			{
				if (csc.Ship.FrameTable.GetPosOfFrameNo( extent.Extent.FromFrameNo, out double fromPos, out error))
				{
					if (csc.Ship.FrameTable.GetPosOfFrameNo( extent.Extent.ToFrameNo, out double toPos, out error))
					{
						if (xPos.mmPosD >= fromPos && xPos.mmPosD < toPos)
						{
							return extent;
						}
					}
				}				
			}

			return null;
		}

		public static void InsertScantling(this CrossSectionComponent _csComponent, MCrossSectionExtent extent, MCrossSection scantling)
		{
			// Null arguments are ignored without error.
			if (extent == null || scantling == null)
				return;


			//controlleres that the script id is unique.
			foreach (MCrossSection scan in extent.CrossSections)
			{
				// The check runs before the add, so a duplicate ScriptId leaves the extent
				// unchanged.
				if (scan.ScriptId == scantling.ScriptId)
					throw new ApplicationException("Can't insert scantling. ScriptId is not unique.");
			}

			extent.CrossSections.Add(scantling);
			extent.UpdateRelations();
		}	 
	}
}
