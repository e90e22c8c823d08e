using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;
using Xunit;

namespace GALDALOR.HydroD.Analysis.Tests
{
    /// <summary>
    /// A right-click in the browser (098's BrowserViewModel.CreateContextMenuForConceptActions) heads each action registered
    /// for the concept's type with GetString(action.Name, action.LocalizationType ?? action.OwnerType) and each action group
    /// with GetString(group, concept type); a null header makes 095's MenuItemViewModel throw and the menu stays empty. Mono
    /// can't load those WPF view models: this asks the same lookups of the shipped dictionaries for every concept type of
    /// HydroD's parts (their static constructors register the actions, as the first concept the script makes does).
    /// </summary>
    public class ActionMenuTests
    {
        [Fact]
        public void EveryActionOfAHydroDConceptHasItsMenuHeader()
        {
            var localizationService = new XmlLocalizationService { LocalizationFolder = "Locale" };
            var types = new[] { typeof(StabilityAnalysis), typeof(HydroModel), typeof(HydroViewSetting), typeof(Location) }
                .SelectMany(t => t.Assembly.GetTypes())
                .Where(t => typeof(Concept).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters).ToList();
            types.ForEach(t => RuntimeHelpers.RunClassConstructor(t.TypeHandle));

            var headers = types.SelectMany(t => ConceptAction.GetConceptActions(t).Select(a => new
            {
                Action = t.Name + "." + a.Name,
                Header = localizationService.GetString(a.Name, a.LocalizationType ?? a.OwnerType),
                Group = string.IsNullOrEmpty(a.Group) ? "" : localizationService.GetString(a.Group, t),
            })).ToList();

            Assert.Contains(headers, h => h.Action == "StabilityAnalysis.ExecuteCommand" && h.Header == "Execute");
            Assert.Empty(headers.Where(h => h.Header == null || h.Group == null).Select(h => h.Action));
        }
    }
}
