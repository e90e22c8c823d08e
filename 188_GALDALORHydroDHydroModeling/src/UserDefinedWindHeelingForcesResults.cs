/*
 * Exposes the latest force results of a UserDefinedWindHeelingForces folder to its results data
 * source, reading them live from that folder on every access.
 */
namespace GALDALOR.HydroD.HydroModeling;

using System.ComponentModel;
using System.Xml.Serialization;
using QuantityTypes;

public class UserDefinedWindHeelingForcesResults : UserDefinedWindHeelingResults
{
    public UserDefinedWindHeelingForcesResults(UserDefinedWindHeelingForces userDefinedWindHeelingForces)
        : base(userDefinedWindHeelingForces)
    {
        this.UserDefinedWindHeelingMoments = userDefinedWindHeelingForces;
    }

    /// <summary>
    /// Kept as the specific force folder type so that its force properties can be read; they stay
    /// null until a calculation succeeds.
    /// </summary>
    private UserDefinedWindHeelingForces UserDefinedWindHeelingMoments { get; }

    [XmlIgnore]
    [Browsable(false)]
    public Force? WindHeelingForce => this.UserDefinedWindHeelingMoments.WindHeelingForce;
    
    [XmlIgnore]
    [Browsable(false)]
    public Length? WindHeelingForceCenterZ => this.UserDefinedWindHeelingMoments.WindHeelingForceCenterZ;
    [XmlIgnore]
    [Browsable(false)]
    public Length? LateralResistanceCenterZ => this.UserDefinedWindHeelingMoments.LateralResistanceCenterZ;
}
