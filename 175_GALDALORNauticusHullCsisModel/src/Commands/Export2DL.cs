/*
 * Assigns one of four level codes to each segment of an outer-shell polyline, walking the segments
 * in order with a step counter that only moves forward. The counter advances on the segment end
 * height, measured against a bilge limit or the scaled depth, and on the segment angle. Index 0 of
 * the result stays 0.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.CsisModel.Commands
{
	public class Export2DL
	{
		public static int[] CalculateOSLevel1Position(CsisShip ship, PolyLine2D outerShell)
		{
			if (outerShell == null)
				return null;
			if (ship == null)
				throw new Exception("Ship not defined.");
			int[] res = new int[outerShell.Count];
			double fDepth = 1000*ship.GetDouble(AttrShip.DepthHuldInMoulded); 
			ship.GetDouble(AttrShip.LppInMoulded);
			double dLimitTop = 3000;
			ShipDataDS.CVesselPrincipleDataAttr vpd = ship.ShipData.CVesselPrincipleDataAttr;
			// The top-of-bilge value replaces the 3000 default only when it is present,
			// non-negative and below half the scaled depth.
			if (!vpd.IsmHullGeoTopOfBilgeNull() && vpd.mHullGeoTopOfBilge >= 0 && vpd.mHullGeoTopOfBilge<fDepth/2)
				dLimitTop = vpd.mHullGeoTopOfBilge;
			int[] levelStep = new int[]{101, 104, 105, 107};
			Double x1 = 0.02;
			int step = 0;
			for (int i=1; i<outerShell.Count; i++)
			{					
				LineD segment = outerShell.Segment(i);
				if (step == 0)	// Start
				{
					double x2 = segment.AngleX;
					// An endpoint already above the limit skips from the first code straight to
					// the third; otherwise an angle larger than the previous segment's (0.02
					// before the first) moves to the second.
					if (segment.P2.Z > dLimitTop)
					{
						step += 2;
					}
					else if (x2 > x1)
					{
						step+=1;
					}
					res[i] = levelStep[step];
				}
				else if (step == 1)
				{
					if (segment.P2.Z > dLimitTop)
					{
						step += 1;
					}
					res[i] = levelStep[step];
				}
				else if (step == 2)
				{
					if ((Math.Abs(segment.AngleX) > 2.356194490192345) && segment.P2.Z > fDepth/1.6667)// > 135° && Z > Depth/1.6667
					{
						step += 1;
					}
					res[i] = levelStep[step];
				}
				else
				{
					res[i] = levelStep[step];
				}
				x1 = segment.AngleX;
			}
			return res;
		}
	}
}
