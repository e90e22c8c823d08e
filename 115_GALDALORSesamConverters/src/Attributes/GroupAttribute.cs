using System;

namespace GALDALOR.Sesam.Converters.Attributes
{
    /// <summary>
    /// Heading under which a card class is listed.
    /// </summary>
    public enum GroupHeading
    {
        Geometry
    }

    /// <summary>
    /// Names the heading group of a card class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class GroupAttribute : Attribute
    {
        public GroupAttribute(GroupHeading heading)
        {
            Heading = heading;
        }

        public GroupHeading Heading { get; }
    }

    /// <summary>
    /// Plain-text description of a card class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
