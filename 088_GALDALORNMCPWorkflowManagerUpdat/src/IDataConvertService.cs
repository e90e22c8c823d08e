/*
 * Declares a conversion contract whose seven methods each take an XmlDocument and return an
 * XmlDocument; only the torsional vibration conversion needs a second document. It also defines an
 * enumeration of shaft segment kinds.
 */
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    public interface IDataConvertService
    {
        XmlDocument ConvertGearRating(XmlDocument doc);

        /// <summary>
        /// 转换扭振数据
        /// </summary>
        XmlDocument ConvertTorsionalVibration(XmlDocument doc, XmlDocument docYVC);

        XmlDocument ConvertShaftAlignment(XmlDocument doc);

        XmlDocument ConvertCrankShaftFatigue(XmlDocument doc);

        XmlDocument ConvertShaftFatigue(XmlDocument doc);

        XmlDocument ConvertPropellerBlade(XmlDocument doc);
         
        XmlDocument ConvertControllablePitchMechanism(XmlDocument doc);
    }

    public enum ShaftTypeEnum
    {
        Shaft,
        Cone,
        Flange,
        SpacerRing,
        Joint,
        ShrinkFit,
        /// <summary>
        /// Only the two propeller shaft members carry a Description label; the other members have
        /// none.
        /// </summary>
        [System.ComponentModel.Description("Propeller shafts (aft of inboard seal)")]
        PropellerShaftAft,
        [System.ComponentModel.Description("Propeller shafts (fwd of inboard seal)")]
        PropellerShaftForward
    }
}
