using System;

namespace GALDALOR.Nauticus.Hull.Basis.HDF5v18
{
	/// <summary>
	/// Wraps one dataspace id; 0 means none is held, so Close may be called twice.
	/// </summary>
	public class HDF5DataSpace
	{
		private int _spaceid = 0;

		public HDF5DataSpace(int spaceid)
		{
			_spaceid = spaceid;
		}

		public void Close()
		{
			if( _spaceid != 0 )
				HDF5.H5Sclose(_spaceid);
			_spaceid = 0;
		}
		public int ID { get { return _spaceid; } }
		// H5Sselect_elements
		//   num_elements	IN:	number of elements in COORD array.
		//   coord	IN:	array with the coordinates of the elements..
		// Returns SUCCEED/FAIL
		public int H5Sselect_elements(
			int		num_elements, 
			int	[,]	coord
			)
		{
			// Selection operator 0 is passed fixed; the count becomes a pointer-sized value for
			// the native size argument.
			return HDF5.H5Sselect_elements(_spaceid, 0, new IntPtr(num_elements), coord);
		}
	}
}
