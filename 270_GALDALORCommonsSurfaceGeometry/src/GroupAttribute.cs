/*
 * Attribute that puts an enum member in a named group, read by EnumAttributeHelper, which matches
 * the name by substring.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class GroupAttribute : Attribute
    {
        public string GroupName;

        public GroupAttribute(string groupName)
        {
            GroupName = groupName;
        }
    }
}
