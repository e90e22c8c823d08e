/*
 * A pilot object holding a start point and an end point, exposed to COM through an auto-dual class
 * interface. Both points start as new MPoint instances.
 */
using System;
using System.Runtime.InteropServices;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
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
