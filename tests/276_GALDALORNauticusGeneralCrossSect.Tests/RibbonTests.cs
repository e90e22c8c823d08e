using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands;
using Xunit;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Tests
{
    public class RibbonTests
    {
        /// <summary>
        /// The ribbon's XAML (its DataContext is the commands object) binds one button to each command the commands
        /// object exposes, in a group with an Id of its own on the Home tab: the General Cross Section program keeps a
        /// plugin ribbon's Home tab only and merges the groups whose Id its Home tab lacks.
        /// </summary>
        [Fact]
        public void RibbonBindsAButtonToEachCommandOfItsDataContext()
        {
            var xaml = XDocument.Load(Path.Combine(Path.GetDirectoryName(typeof(RibbonTests).Assembly.Location), "GeneralCrossSectionRibbon.xaml"));
            var tab = xaml.Descendants().Single(e => e.Name.LocalName == "Tab");
            var group = tab.Elements().Single(e => e.Name.LocalName == "Group");
            var bound = group.Elements().Where(e => e.Name.LocalName == "Button").Select(e => (string)e.Attribute("Command"));
            var commands = typeof(GeneralCrossSectionCommands).GetProperties().Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType));

            Assert.Equal("Home", (string)tab.Attribute("Label"));
            Assert.False(string.IsNullOrEmpty((string)group.Attribute("Id")));
            Assert.Equal(commands.Select(p => "{Binding " + p.Name + "}").OrderBy(b => b), bound.OrderBy(b => b));
        }
    }
}
