using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public partial class FEMLoadCondAndCompLoadsCtrl
	{
		/// <summary>The compartment editor's controller, for the RV5 load combination dialogs.</summary>
		internal EditCompartmentController EditController => _ctrl;

		/// <summary>The top of the compartment's bounding box: a fill up to the compartment top.</summary>
		private static double GetFillingHeight(CCompartment csisComp)
		{
			var minPoint = new Nauticus.Hull.Basis.Trigonometry.Vector();
			var maxPoint = new Nauticus.Hull.Basis.Trigonometry.Vector();
			FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisComp, minPoint, maxPoint);
			return maxPoint.z;
		}
	}
}
