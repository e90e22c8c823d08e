/*
 * Looks up Sesam section profiles of one type by GEONO and converts them through the matching
 * IProfileConverter. BeamConverter first calls IsProfileDefined to choose a finder. It then calls
 * ConvertSesamOrientationToNastran and ConvertSesamProfileToNastranProperty, which each repeat the
 * lookup. Each lookup is a linear scan of the profile sequence, and the first profile with the
 * requested GEONO is used.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements;

public class ProfileFinder<T> : IProfileFinder where T : class, ISectionProfile
{
    private readonly IProfileConverter<T> profileConverter;
    private readonly IEnumerable<T> profiles;

    public ProfileFinder(IEnumerable<T> profiles, IProfileConverter<T> profileConverter)
    {
        this.profiles = profiles;
        this.profileConverter = profileConverter;
    }

    public bool IsProfileDefined(int profileId)
    {
        return GetProfileOrNull(profileId) != null;
    }

    public Pbeaml ConvertSesamProfileToNastranProperty(int profileId, int materialId)
    {
        T profile = GetProfile(profileId);
        Pbeaml newProperty = profileConverter.ConvertProfile(profile, profileId, materialId);

        return newProperty;
    }

    public ProfileOrientationHolder ConvertSesamOrientationToNastran(int profileId, Vector3D orientationVector, Vector3D beamVector)
    {
        T profile = GetProfile(profileId);
        // The converter's reversed flag is stored as OrderOfNodes; true makes BeamConverter swap
        // the end nodes and the offsets.
        bool orderOfNodes = profileConverter.IsOrderOfNodesReversed(profile);
        Vector3D nastranOrientation = profileConverter.ConvertOrientation(profile, orientationVector, beamVector);
        return new ProfileOrientationHolder(nastranOrientation, orderOfNodes);
    }

    protected T GetProfileOrNull(int profileId)
    {
        return profiles.FirstOrDefault(profile => profile.GEONO == profileId);
    }

    protected T GetProfile(int profileId)
    {
        T profile = GetProfileOrNull(profileId);
        if (profile == null)
        {
            // Converting an id this finder does not hold throws here instead of passing null to
            // the converter.
            throw new KeyNotFoundException();
        }

        return profile;
    }
}
