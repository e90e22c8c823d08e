/*
 * NUnit tests set out how AssemblyWrapper resolves type names within one wrapped assembly, given a
 * namespace to search. Each fixture builds a fresh wrapper in SetUp and checks three cases. A full
 * name returns exactly that type. A bare name returns the same-named type from the given
 * namespace, not the one beside the tests. An unknown name throws TypeLoadException.
 */
using System;
using GALDALOR.ShipRules.Common.Assemblies;
using NUnit.Framework;

namespace MT_RuleServiceLibrary_NEO.Assemblies
{
    [TestFixture]
    public class AssemblyWrapperTests
    {
        private AssemblyWrapper ruleInterfacesAssemblyWrapper;

        [SetUp]
        public void SetUp()
        {
            // The wrapped assembly is the test assembly itself, so both classes named
            // SomeRuleInterface are visible to the lookup; the namespace is passed with a trailing
            // dot.
            ruleInterfacesAssemblyWrapper = new AssemblyWrapper(typeof (SomeRuleInterface).Assembly, "Scripting.");
        }

        [Test]
        public void GetsTypeByTypeFullName()
        {
            var foundType = ruleInterfacesAssemblyWrapper.GetType("MT_RuleServiceLibrary_NEO.Assemblies.SomeRuleInterface");

            Assert.AreEqual(typeof(SomeRuleInterface), foundType);
        }

        [Test]
        public void GetsTypeFromScriptingNamespacesIfTypeNameGiven()
        {
            // Two types share this simple name, so the test passes only if the bare name is
            // resolved through the Scripting namespace.
            var foundType = ruleInterfacesAssemblyWrapper.GetType("SomeRuleInterface");

            Assert.AreEqual(typeof(Scripting.SomeRuleInterface), foundType);
        }

        [Test]
        public void ThrowsTypeLoadExceptionIfTypeIsNotFound()
        {
            Assert.Throws(typeof(TypeLoadException), () => ruleInterfacesAssemblyWrapper.GetType("TypeThatIsNotInTheWrappedAssebly"));
        }
    }

    [TestFixture]
    public class AssemblyWrapperSomeOtherNamespace
    {
        private AssemblyWrapper ruleInterfacesAssemblyWrapper;

        [SetUp]
        public void SetUp()
        {
            // Here the namespace has no trailing dot, yet the bare-name test below expects the
            // same resolution as in the first fixture.
            ruleInterfacesAssemblyWrapper = new AssemblyWrapper(typeof (SomeOtherInterface).Assembly, "SomeOtherNamespace");
        }

        [Test]
        public void GetsTypeByTypeFullName()
        {
            var foundType = ruleInterfacesAssemblyWrapper.GetType("MT_RuleServiceLibrary_NEO.Assemblies.SomeOtherInterface");

            Assert.AreEqual(typeof(SomeOtherInterface), foundType);
        }

        [Test]
        public void GetsTypeFromScriptingNamespacesIfTypeNameGiven()
        {
            var foundType = ruleInterfacesAssemblyWrapper.GetType("SomeOtherInterface");

            Assert.AreEqual(typeof(SomeOtherNamespace.SomeOtherInterface), foundType);
        }

        [Test]
        public void ThrowsTypeLoadExceptionIfTypeIsNotFound()
        {
            Assert.Throws(typeof(TypeLoadException), () => ruleInterfacesAssemblyWrapper.GetType("TypeThatIsNotInTheWrappedAssebly"));
        }
    }

    /// <summary>
    /// This class shares its simple name with the type in the searched namespace, so the full-name
    /// and bare-name lookups must return different types.
    /// </summary>
    class SomeRuleInterface
    {
    }

    class SomeOtherInterface
    {
    }

    
}
