using NUnit.Framework;
using System;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.CsisModel.Test
{
    /// <summary>
    /// Class with tests that need to be checked in the different environments.
    /// </summary>
    /// <date>2012-02-28 Created.</date>
    /// <remarks>
    /// <para>Test <see cref="DecimalSeparator"/>, failes on PC with Norsk(Norway) as default <b>Language for non-Unicode programs</b>.</para>
    /// <b>Fix</b>: Change language for non-Unicode programs to <b>English(United States)</b> under 'Administrative' settings.
    /// </remarks>
    [TestFixture]
    public class General
    {
        /// <summary> 
        /// Verify decimal separator of current culture.
        /// </summary>
        /// <date>2012-02-28 Created.</date>
        /// <remarks>
        /// <para>No-affection on Unit-tests. Only affects Nunit Console on some computers!! </para>
        /// <b>Solution</b>: Change language for non-Unicode programs to <b>English(United States)</b> under 'Administrative' settings.
        /// </remarks>
        [Test]
        [Ignore("This should not be required in V20, but might be used to check settings on test-pc's")]
        [Description("Verify that decimal separator is '.' and number group separator is not '.'.")]
        public void DecimalSeparator()
        {
            // A point as the group separator would make number strings with a point parse as
            // thousands.
            Assert.AreNotEqual(".", CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator,
             "PC has wrong NumberGroupSeparator. Culture is " + CultureInfo.CurrentCulture.DisplayName);

            // Number strings in test data use a point, so this fails on machines whose culture
            // uses a comma.
            Assert.AreEqual(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
             "PC has wrong NumberDecimalSeparator. Culture is " + CultureInfo.CurrentCulture.DisplayName);
        }
    }
}
