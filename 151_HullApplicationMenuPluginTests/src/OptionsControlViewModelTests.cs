/*
 * Holds an NUnit fixture for the options control view model, with no tests yet.
 */
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModels;
using NUnit.Framework;

namespace HullApplicationMenuPlugin.Tests
{
    [TestFixture]
    class OptionsControlViewModelTests
    {
    }
}
