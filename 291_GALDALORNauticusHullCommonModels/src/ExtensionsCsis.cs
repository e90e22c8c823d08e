using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
	public static class ExtensionsCsis
	{
		/// <summary>
		/// Get a list of all the Transverse Bulkhead positions of a ship.
		/// </summary>
		/// <param name="ship"></param>
		/// <returns></returns>
		public static List<LongitudinalPos> GetTrvBhdPositionsFromShipData(this CsisShip ship)
		{
			List<LongitudinalPos> positions = new();
			string error;

			//collect all trans bhds from shipdata.
			foreach (DataRow row in ship.ShipData.DataSet.CTransBulkPositions.Select())
			{
				var transBhd = (ShipDataDS.CTransBulkPositionsRow)row;
				// Bulkheads whose frame number the frame table cannot resolve are skipped without
				// logging.
				if (ship.FrameTable.GetPosOfFrameNo(transBhd.mPos, out double posmm, out error))
				{
					LongitudinalPos lPos = new( transBhd.mPos, posmm);
					{
						// Duplicates are dropped by LongitudinalPos equality, so two rows with the
						// same frame and position give one entry.
						if (!positions.Contains(lPos))
						{
							positions.Add( lPos);
						}
					}
				}				
			}

			// The sort uses the default comparison of LongitudinalPos.
			positions.Sort();

			return positions;
		}

		/// <summary>
		/// Get the position for a given frame
		/// </summary>
		/// <param name="ship"></param>
		/// <param name="frame"></param>
		/// <returns></returns>
		public static LongitudinalPos GetLongitudinalPos(this CsisShip ship, string frame)
		{
			// An unknown frame is logged and then thrown as an exception rather than returned as
			// null.
			if (ship.FrameTable.GetPosOfFrameNo(frame, out double longPos, out string error))
			{
				return new LongitudinalPos(frame, longPos);
			}

			Utilities.Log.Error(error);

			throw new Exception(error);
		}

		/// <summary>
		/// Get the frame at a given longitudinal position
		/// </summary>
		/// <param name="ship"></param>
		/// <param name="xposmm"></param>
		/// <returns></returns>
		public static LongitudinalPos GetLongitudinalPos(this CsisShip ship, double xposmm)
		{
			// The frame number comes from the frame table, while the position is kept exactly as
			// passed in.
			if (ship.FrameTable.GetFrameNoAtPos(xposmm, out string frameNo, out string error))
			{
				return new LongitudinalPos(frameNo, xposmm);
			}

			Utilities.Log.Error(error);

			throw new Exception(error);
		}

	}
}
