/*
 * Migration entry point for frame table data, whose body leaves the data set as it is, plus a
 * helper that copies the frame table file to a backup tagged with a version.
 */
using GALDALOR.Nauticus.Hull.Basis;
using System;
using System.IO;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	internal class MigrateFrameTableDSF
	{
		internal static void MigrateToCurrentVersion(FrameTableDS ds, string vesselId)
		{
		}

		#region Helper functions
		private static void CopyBackup(string vesselId, string ver)
		{
			string aFilename = Path.Combine(HullPath.CsisDir(vesselId), CsisFrameTable.DefaultFileName);
			FileInfo fi = new FileInfo(aFilename);
			if (fi.Exists)
			{
				aFilename = aFilename + "." + ver + ".bkp";
				try
				{
					if (!File.Exists(aFilename))
						fi.CopyTo(aFilename, false);
				}
				catch { }
			}
		}
		#endregion
	}

}
