/*
 * Defines how to get the maximum pressure head at a 3D point.
 */
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
	internal interface IPressureHeadCalulator
	{
		PressureHeadResult GetMaxPressureHeadAt(Point3D pressurePoint);
	}
}
