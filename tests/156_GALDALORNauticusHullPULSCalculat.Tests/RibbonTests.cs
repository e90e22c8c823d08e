using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Commands;
using Xunit;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Tests
{
    public class RibbonTests
    {
        /// <summary>
        /// The ribbon, as its XAML gives it to 135's MergeRibbon (WPF does not run here): a Ribbon whose tab is labelled as
        /// the category's button in 016's plugin list and holds a group of its own Id, with a button bound to each command
        /// of PULSCommands (the DataContext the plugin gives the ribbon), but Rename, whose body is empty.
        /// </summary>
        [Fact]
        public void Ribbon_HasACategoryTab_WithAButtonBoundToEachCommandButRename()
        {
            var xaml = XDocument.Load(Path.Combine(Path.GetDirectoryName(typeof(RibbonTests).Assembly.Location), "PULSRibbon.xaml"));
            var ribbon = xaml.Root.Elements().Single();
            var tab = ribbon.Elements().Single();
            var group = tab.Elements().Single();
            var bound = group.Descendants().Where(e => e.Name.LocalName == "Button").Select(e => (string)e.Attribute("Command"));
            var commands = typeof(PULSCommands).GetProperties().Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType)).Select(p => p.Name);

            Assert.Equal(("Ribbon", "Tab", "PULS calculations", "Group"), (ribbon.Name.LocalName, tab.Name.LocalName, (string)tab.Attribute("Label"), group.Name.LocalName));
            Assert.False(string.IsNullOrEmpty((string)group.Attribute("Id")));
            Assert.Equal(commands.Where(c => c != "RulesRenameCommand").Select(c => "{Binding " + c + "}").OrderBy(b => b), bound.OrderBy(b => b));
        }
    }
}
