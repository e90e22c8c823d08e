/*
 * Defines a view model contract whose RulesData can be read and replaced.
 */
namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;

    public interface IRulesBaseViewModel
    {
        RulesData RulesData { get; set; }
    }
}
