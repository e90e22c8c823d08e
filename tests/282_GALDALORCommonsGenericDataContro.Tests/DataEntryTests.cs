using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using Xunit;

namespace GALDALOR.Commons.GenericDataControl.Tests
{
    /// <summary>What the control reads from a form's entries before it draws them.</summary>
    public class DataEntryTests
    {
        /// <summary>A form's resources, noting the keys asked for.</summary>
        private class FormResources : ResourceManager
        {
            public readonly List<string> Asked = new List<string>();

            public override string GetString(string name, CultureInfo culture)
            {
                Asked.Add(name);
                return null;
            }
        }

        [Fact]
        public void AValueOfANamedInput_IsCaptionedByTheInputsName()
        {
            var resources = new FormResources();
            new DataEntry(resources, "RudderData.Thickness.Value");
            Assert.Equal(new[] { "Thickness" }, resources.Asked);
        }
    }
}
