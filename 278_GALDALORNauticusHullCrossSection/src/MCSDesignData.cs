/*
 * COM-visible class (fixed Guid, AutoDual class interface) holding seven public double design
 * values for a cross section, all zero until set, with no behaviour of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	/// <summary>
	/// Design data of a cross section.
	/// </summary>
	[Guid("A8B99DE2-F335-4713-85DF-A1B3B7A94151"),
	ClassInterface(ClassInterfaceType.AutoDual)]
	public class MCSDesignData
	{
		public double BilgeRadius						= 0;
		public double SheerRadius						= 0;
		public double HFloor							= 0;
		public double yHFloor							= 0;
		public double HCamber							= 0;
		public double yHCamber							= 0;
		public double DoubleBottomHeight				= 0;
		public MCSDesignData()
		{
		}
	}
}
