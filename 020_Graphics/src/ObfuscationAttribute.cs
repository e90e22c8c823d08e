/*
 * Declares an attribute that can be applied more than once to assemblies, types, members and
 * parameters and is not inherited; each property setter stores its value in a private field, while
 * each getter returns a fixed constant.
 */
using System;

[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Struct, Inherited=false, AllowMultiple=true)]
public sealed class ObfuscationAttribute : Attribute
{
    private bool m_applyToMembers;
    private bool m_exclude;
    private string m_feature;
    private bool m_strip;

    /// <summary>
    /// Reading gives true whatever was assigned; Exclude and the last property behave the same way,
    /// and Feature always reads as null.
    /// </summary>
    public bool ApplyToMembers
    {
        get
        {
            return true;
        }
        set
        {
            this.m_applyToMembers = value;
        }
    }

    public bool Exclude
    {
        get
        {
            return true;
        }
        set
        {
            this.m_exclude = value;
        }
    }

    public string Feature
    {
        get
        {
            return null;
        }
        set
        {
            this.m_feature = value;
        }
    }

    public bool StripAfterObfuscation
    {
        get
        {
            return true;
        }
        set
        {
            this.m_strip = value;
        }
    }
}
