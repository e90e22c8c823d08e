using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	internal class MigrateV20_ShipDataDSF
	{
		internal static void MigrateToCurrentVersion(ShipDataDS ds)
		{
			if (ds == null)
				return;

			switch (ds.Fingerprint.Version)
			{
				case "4.0":
					UpdateShipData04to05(ds);
					break;
				case "5.0":
					// Introduced to 2.0.
					break;
			}
		}

		private static void UpdateShipData04to05(ShipDataDS ds)
		{
			// A tanker or OBO carrier should not have any value on mDll, only on mD:
			// NOTE: Per 15.04.2009 this is kind of solved by changing visibility. 
			// No point in doing this reversal that we do now (transfer of mDll to mD then remove of value from mDll.
			if (ds != null && ds.CVesselClassNotationsAttrTable.Count == 1 && ds.CVesselPrincipleDataAttrTable.Count == 1)
			{
				ShipDataDS.CVesselClassNotationsAttr attrNot = ds.CVesselClassNotationsAttrTable[0];
				ShipDataDS.CVesselPrincipleDataAttr attrPr = ds.CVesselPrincipleDataAttrTable[0];
				if (!attrNot.IsmRuleCategoryNull() &&
					attrNot.mRuleCategory == 50)
				{
					// Only category 50 rows with an empty or zero mDll and a positive mD get mDll
					// set to mD; a non-zero mDll is never overwritten.
					if (attrPr.IsmDllNull() || attrPr.mDll == 0)
					{
						if (!attrPr.IsmDNull() && attrPr.mD > 0)
						{
							attrPr.mDll = attrPr.mD;
						}
					}
				}
			}
		}
	}
}
