using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Commands;
using Xunit;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Tests
{
    public class RibbonTests
    {
        /// <summary>
        /// The ribbon, as its XAML gives it to 135's MergeRibbon (WPF does not run here): a Ribbon whose tab is labelled as
        /// the category's button in 016's plugin list and holds a group of its own Id, with a button bound to each command
        /// of CTypeTankCommands (the DataContext the plugin gives the ribbon).
        /// </summary>
        [Fact]
        public void Ribbon_HasACategoryTab_WithAButtonBoundToEachCommand()
        {
            var xaml = XDocument.Load(Path.Combine(Path.GetDirectoryName(typeof(RibbonTests).Assembly.Location), "CTypeTankRibbon.xaml"));
            var ribbon = xaml.Root.Elements().Single();
            var tab = ribbon.Elements().Single();
            var group = tab.Elements().Single();
            var bound = group.Descendants().Where(e => e.Name.LocalName == "Button").Select(e => (string)e.Attribute("Command"));
            var commands = typeof(CTypeTankCommands).GetProperties().Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType)).Select(p => p.Name);

            Assert.Equal(("Ribbon", "Tab", "C-type tank", "Group"), (ribbon.Name.LocalName, tab.Name.LocalName, (string)tab.Attribute("Label"), group.Name.LocalName));
            Assert.False(string.IsNullOrEmpty((string)group.Attribute("Id")));
            Assert.Equal(commands.Select(c => "{Binding " + c + "}").OrderBy(b => b), bound.OrderBy(b => b));
        }
    }
}
