/*
 * Declares an empty view-model class that holds no state and defines no behaviour.
 */
namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
	public class UpdateHullformViewModel
	{
	}
}
