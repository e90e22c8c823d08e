/*
 * Finds Sesam section profiles of one type by their GEONO and delegates conversion of the found
 * profile to the IProfileConverter for that type. Each lookup is a linear scan that enumerates the
 * supplied sequence again. GetProfile turns a miss into a KeyNotFoundException, so callers can
 * test with IsProfileDefined first. The PBEAML property id is the profile id itself.
 */
using System.Collections.Generic;

using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements
{
    public class ProfileFinder<T> : IProfileFinder where T :class, ISectionProfile
    {
        readonly IEnumerable<T> profiles;
        readonly IProfileConverter<T> profileConverter;

        public ProfileFinder(IEnumerable<T> profiles, IProfileConverter<T> profileConverter)
        {
            this.profiles = profiles;
            this.profileConverter = profileConverter;
        }

        public bool IsProfileDefined(int profileId)
        {
            return GetProfileOrNull(profileId) != null;
        }

        /// <summary>
        /// Returns the first profile whose GEONO matches, so when ids repeat the later profiles are
        /// never found; returns null when none match.
        /// </summary>
        protected T GetProfileOrNull(int profileId)
        {
            foreach (var profile in profiles)
            {
                if (profile.GEONO == profileId)
                {
                    return profile;
                }
            }
            return null;
        }

        protected T GetProfile(int profileId)
        {
            var profile = GetProfileOrNull(profileId);
            if (profile == null)
            {
                throw new KeyNotFoundException();
            }
            return profile;
        }

        public Pbeaml ConvertSesamProfileToNastranProperty(int profileId, int materialId)
        {
            var sesamProfile = GetProfile(profileId);
            return profileConverter.ConvertProfile(sesamProfile, profileId, materialId);
        }

        /// <summary>
        /// The found profile is used twice, once for the reversed-node flag and once for the
        /// converted orientation, and both results are returned together in one holder.
        /// </summary>
        public ProfileOrientationHolder ConvertSesamOrientationToNastran(int profileId, Vector3D orientationVector, Vector3D beamVector)
		{
			var sesamProfile = GetProfile(profileId);
			bool isReversed = profileConverter.IsOrderOfNodesReversed(sesamProfile);
            Vector3D converted = profileConverter.ConvertOrientation(sesamProfile, orientationVector, beamVector);
			var orientationHolder = new ProfileOrientationHolder(converted, isReversed);
		    return orientationHolder;
	    }
    }
}
