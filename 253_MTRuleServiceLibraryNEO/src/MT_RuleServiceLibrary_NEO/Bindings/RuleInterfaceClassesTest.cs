/*
 * Checks that two clients built by a NonCachingProvider for different rule categories, with the
 * same numeric argument, give Classes objects of different runtime types. It also checks that the
 * second client's type comes from the assembly expected for its category.
 */
using System;
using MT_RuleServiceLibrary_NEO.TestHelpers;
using GALDALOR.Nauticus.Hull.CsisModel;
using NUnit.Framework;

namespace MT_RuleServiceLibrary_NEO.Bindings
{
    [TestFixture]
    public class RuleInterfaceClassesTest
    {
        /// <summary>
        /// The two cases swap the categories, so each category is checked as the second client,
        /// created after the other category's client already exists.
        /// </summary>
        [TestCase(RuleCategories.GALRETO, RuleCategories.CSR_H, "MELVENIX.ShipRules.RuleInterfaces.CSRH")]
        [TestCase(RuleCategories.CSR_H, RuleCategories.GALRETO, "GALDALOR.ShipRules.RuleInterfaces_GALRETO")]
        public void CreatesInstanceOfCorrectType(RuleCategories firstRuleCategory, RuleCategories secondRuleCategory, string secondAssemblyNamePrefix)
        {
            var nonCachingProvider = new NonCachingProvider();
            var firstClient = nonCachingProvider.GetNewClient(firstRuleCategory, 201601);
            var secondClient = nonCachingProvider.GetNewClient(secondRuleCategory, 201601);

            Type firstClientClassesType = firstClient.PrescriptiveClient.Classes.HSRCommonType().GetType();
            Type secondClientClassesType = secondClient.PrescriptiveClient.Classes.HSRCommonType().GetType();

            Assert.IsNotNull(firstClientClassesType);
            Assert.IsNotNull(secondClientClassesType);
            Assert.AreNotEqual(firstClientClassesType, secondClientClassesType);
            // Matching only the start of the assembly full name accepts any version, culture or
            // public key token that follows the name.
            Assert.IsTrue(secondClientClassesType.Assembly.FullName.StartsWith(secondAssemblyNamePrefix));
        }

    }


}
