/*
 * Property attributes holding a display name and a MaxSize flag; Link derives from Info, so
 * attribute lookups by the Info type also return Link instances.
 */
using System;

[AttributeUsage(AttributeTargets.Property)]
public class Info : Attribute
{
    public String DisplayName;
    public Boolean MaxSize;

    public Info(String displayName, Boolean maxSize)
    {
        DisplayName = displayName;
        MaxSize = maxSize;
    }

    /// <summary>
    /// MaxSize is false unless it is given.
    /// </summary>
    public Info(String displayName)
    {
        DisplayName = displayName;
        MaxSize = false;
    }
}

[AttributeUsage(AttributeTargets.Property)]
public class Link : Info
{
    public Link(String displayName, Boolean maxSize) : base(displayName, maxSize)
    {
    }
    public Link(String displayName) : base(displayName)
    {
    }
}
