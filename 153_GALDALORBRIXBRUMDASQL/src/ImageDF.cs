using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM;
using BRUM = GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	public class ImageDF : DataFacadeBase
	{
		private CImageDO CImageDO = new CImageDO();

		/// <summary>
		/// Default ImageDF constructor
		/// </summary>
		public ImageDF () 
		{
		}
		
		#region Public Methods

		/// <summary>
		/// Writes the changed rows of ds through tx. A null data set or one without changes does
		/// nothing. InsertUpdate mode sends inserts and updates but not deletes. Delete mode sends only
		/// deletes.
		/// </summary>
		public void CommitChanges(ImageData ds, SqlTransaction tx, CommitMode mode)
		{
			if ((null != ds) && ds.HasChanges()) {
				ImageData.CImage cimage;
				DataRow[] tmpRows;	// used to re-use certain memory allocated objects.
				int tmpCounter;	// used to re-use certain memory allocated objects.
				// Inserts run before updates, and both run in the order Select returns the rows.
				if (CommitMode.InsertUpdate == mode) {
					// Handle all Inserted rows
					tmpRows = ds.CImageTable.Select("","",DataViewRowState.Added);
					for (tmpCounter=0; tmpCounter < tmpRows.Length; tmpCounter++) {
						cimage = (ImageData.CImage)tmpRows[tmpCounter];
						CImageDO.Insert (cimage, tx.Connection, tx);
					}

					// Handle all Modified rows
					tmpRows = ds.CImageTable.Select("","",DataViewRowState.ModifiedCurrent);
					for (tmpCounter=0; tmpCounter < tmpRows.Length; tmpCounter++) {
						cimage = (ImageData.CImage)tmpRows[tmpCounter];
						CImageDO.Update (cimage, tx.Connection, tx);
					}
				}

				// Handle all deleted rows
				if (CommitMode.Delete == mode) {
					tmpRows = ds.CImageTable.Select("","",DataViewRowState.Deleted);
					for (tmpCounter=0; tmpCounter < tmpRows.Length; tmpCounter++) {
						cimage = (ImageData.CImage)tmpRows[tmpCounter];
						CImageDO.Delete (cimage, tx.Connection, tx);
					}
				}

				// The in-memory state is reset only after an InsertUpdate commit. After Delete the rows
				// stay marked as changed.
				if (CommitMode.InsertUpdate == mode)
					ds.AcceptChanges();
			}
		}

		#endregion
	}
}
