/*
 * Declares an attribute for assemblies, types and most members whose properties drop any assigned
 * value and report fixed constants.
 */
using System;

/// <summary>
/// One target can carry several instances, and derived classes do not inherit it.
/// </summary>
[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
public sealed class ObfuscationAttribute : Attribute
{
    private bool m_applyToMembers;
    private bool m_exclude;
    private string m_feature;
    private bool m_strip;
    public bool ApplyToMembers
    {
        get
        {
            // Always true, since the setter below stores nothing.
            return true;
        }
        set
        {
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
        }
    }

    public string Feature
    {
        get
        {
            // Always null, whatever a usage of the attribute assigns.
            return null;
        }
        set
        {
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
        }
    }
}
