using System;
using System.Runtime.InteropServices;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.ProfileLibrary.Profiles;
using GALDALOR.Nauticus.Hull.ProfileLibrary.Sections.Simple;
using GALDALOR.Nauticus.Hull.ProfileLibrary.Shape;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.MELVENIX.Common;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	/// <summary>
	/// COM-visible object that holds only a start point and an end point. Both are non-null by
	/// default, but the setters accept null.
	/// </summary>
	[Guid("A9E81899-0F3E-4a49-A6A2-B848EB8D5F2B"),
	ClassInterface(ClassInterfaceType.AutoDual)]
	public class MCrossFlow : MPilotObject
	{
		private MPoint _startPoint = new MPoint();
		public MPoint StartPoint
		{
			get
			{
				return _startPoint;
			}
			set
			{
				_startPoint = value;
			}
		}

		private MPoint _endPoint = new MPoint();
		public MPoint EndPoint
		{
			get
			{
				return _endPoint;
			}
			set
			{
				_endPoint = value;
			}
		}
	}
}
