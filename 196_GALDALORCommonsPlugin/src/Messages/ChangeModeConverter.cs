/*
 * Extension methods that convert between two mode enums by casting the underlying integer, so each
 * member maps to the member with the same number.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Model;

    /// <summary>
    /// Converts a ModelChangeMode to a CrossSectionChangeMode
    /// </summary>
    public static class ChangeModeConverter
    {
        public static CrossSectionChangeMode ToCrossSectionChangeMode(this ModelChangeMode mode)
        {
            // A value with no member of that number in the target enum still casts, giving a bare
            // number rather than an error.
            return (CrossSectionChangeMode)mode;
        }

        public static ModelChangeMode ToModelChangeMode(this CrossSectionChangeMode mode)
        {
            return (ModelChangeMode)mode;
        }
    }
}
