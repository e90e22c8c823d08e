using System.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
	/// <summary>
	/// The plate seam path's nodes and segments for a panel of a part that is no global model
	/// (the counterpart of GeneralPlateSeamPropertiesView_OnGlobalModel).
	/// </summary>
	public sealed class GeneralPlateSeamPropertiesView : GeneralPlateSeamPropertiesViewBase
	{
		[Category("General")]
		[ReadOnly(true)]
		[Description("Name")]
		[DisplayName("Name")]
		public override string Name
		{
			// The name the plate seam was given, which its path carries too.
			get { return Path?.GetAncestor<ScantlingsObjectBase>(false)?.Name; }
			set
			{
			}
		}

		protected override bool IsOk(bool isGlobalModel)
		{
			return !isGlobalModel;
		}
	}
}
