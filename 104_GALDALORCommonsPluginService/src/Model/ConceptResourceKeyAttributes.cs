using System;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// Names the resource key of a concept's display name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisplayNameKeyAttribute : Attribute
    {
        public DisplayNameKeyAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    /// <summary>
    /// Names a concept's icon as "file;component/path" within the declaring assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class IconKeyAttribute : Attribute
    {
        public IconKeyAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
