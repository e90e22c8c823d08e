using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using Xunit;

namespace GALDALOR.Nauticus.HullGeometry.Tests
{
    public class StiffenerProfileOrientationTests
    {
        // Job: pick an orientation for a stiffener profile on a sloped plate; the profile's web slope is the
        // absolute web angle (perpendicular to the plate), and the flange side only sets the flange-to-web angle.
        [Fact]
        public void RightFlangeProfileGetsWebPerpendicularToSlopedPlate()
        {
            var profile = new StiffenerProfile();

            StiffenerOrientationHelper.ToStiffenerProfile(profile, StiffenerOrientationType.LeftRF, 0.3);

            Assert.Equal(Math.PI / 2 + 0.3, profile.WebSlopeAngleInRadians, 9);
            Assert.Equal(3 * Math.PI / 2, profile.FlangeToWebAngleInRadians, 9);
        }
    }
}
