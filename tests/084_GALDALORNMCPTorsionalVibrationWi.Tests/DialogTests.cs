/*
 * Checks the axis setting view model's cycle of loading, formatting, parsing and saving under a
 * fixed culture, and the misfiring excitation helpers on a diesel engine. The view model keeps the
 * axis values as numbers and shows them as text in the chosen format. Changing the format rewrites
 * those texts and raises change events for them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Win.Dialogs;
using Xunit;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Tests
{
    public class DialogTests
    {
        [Fact]
        public void AxisSettingViewModel_LoadsFormatsAndSavesTheSetting()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes the decimal point and the exponent form, so the expected
            // texts hold on any machine.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var vm = new AxisSettingViewModel();
                vm.LoadFrom(new AxisSetting { UseSpecifiedSetting = true, Minimum = 0.05, Maximum = 1200, Step = 100, Decimals = 2 });
                // A loaded setting shows the Number format, with the minimum written as plain
                // decimal text.
                Assert.Equal("Number", vm.Format);
                Assert.Equal("0.05", vm.MinimumText);

                var changed = new List<string>();
                vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
                vm.Format = "Scientific";
                // Switching the format rewrites every value text: 0.05 becomes 5.00E-002, and
                // MaximumText reports a change as well.
                Assert.Equal("5.00E-002", vm.MinimumText);
                Assert.Contains("MaximumText", changed);

                vm.StepText = "not a number";
                // Text that does not parse leaves Step at its last good value of 100.
                Assert.Equal(100, vm.Step);
                vm.StepText = "0.123";
                Assert.Equal(0.123, vm.Step);

                var saved = new AxisSetting();
                vm.SaveTo(saved);
                Assert.True(saved.UseSpecifiedSetting);
                Assert.Equal(new[] { 0.05, 1200, 0.123 }, new[] { saved.Minimum, saved.Maximum, saved.Step });
                Assert.Equal("Scientific", saved.Format);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MisfiringExcitation_IsNoFileSingleFuelOrDualFuel()
        {
            var engine = new DieselEngine();
            // A new engine has no misfiring data, so it counts as neither single nor dual fuel
            // excitation.
            Assert.True(Utility.NoHarmonicDataForMisfiring(engine));
            Assert.False(Utility.IsSingleFuelExcitationForMisfiring(engine));

            engine.HarmonicsMethod.MisfiringData = new byte[] { 1, 2 };
            Assert.False(Utility.NoHarmonicDataForMisfiring(engine));
            // Any misfiring data makes the excitation single fuel while the engine has no
            // operating-mode dependent properties.
            Assert.True(Utility.IsSingleFuelExcitationForMisfiring(engine));

            engine.OperatingModeDependentPropertieses.Add(new OperatingModeDependentProperties(new OperatingMode()) { TuningModeSetting = new EngineTuningModeSetting() });
            // Adding operating-mode properties with a tuning mode setting makes the excitation
            // dual fuel, and single fuel then no longer holds.
            Assert.True(Utility.IsDualFuelExcitationForMisfiring(engine));
            Assert.False(Utility.IsSingleFuelExcitationForMisfiring(engine));
        }
    }
}
