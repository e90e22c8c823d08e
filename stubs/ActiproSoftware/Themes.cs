// Stand-in for ActiproSoftware's WPF theme catalogs (not served by a registry): theme names, the catalogs an application
// registers with the theme manager, and tinted catalogs; only the members callers use. It restyles nothing.
using System.Collections.Generic;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Themes
{
    /// <summary>The built-in theme names.</summary>
    public enum ThemeName
    {
        Office2010Black,
        MetroDark,
        Windows7,
        VistaAero,
        SunkissedPink,
        WhiteLotus,
        EclipseBlueGlow,
        EclipseGreenGlow,
        EclipseOrangeGlow,
        ForestInBloom,
        Office2007Blue,
        Office2007Silver,
        Office2007Black,
        Office2010Blue,
        Office2010Silver
    }

    /// <summary>A set of themes that can be registered with the theme manager.</summary>
    public abstract class ThemeCatalog
    {
        /// <summary>The names of the themes the catalog holds.</summary>
        public abstract IEnumerable<string> ThemeNames { get; }
    }

    /// <summary>Registers one catalog of type T with the theme manager, once.</summary>
    public abstract class ThemeCatalogRegistrarBase<T> where T : ThemeCatalog, new()
    {
        private static T registered;

        public static void Register()
        {
            if (registered != null)
                return;
            registered = new T();
            ThemeManager.RegisterThemeCatalog(registered);
        }
    }

    /// <summary>The Office themes.</summary>
    public class ThemesOfficeThemeCatalog : ThemeCatalog
    {
        public override IEnumerable<string> ThemeNames => new[] { ThemeName.Office2010Black.ToString() };
    }

    /// <summary>The Metro themes.</summary>
    public class ThemesMetroThemeCatalog : ThemeCatalog
    {
        public override IEnumerable<string> ThemeNames => new[] { ThemeName.MetroDark.ToString() };
    }

    /// <summary>One theme of the given name: a base theme tinted with a colour.</summary>
    public class TintedThemeCatalog : ThemeCatalog
    {
        public TintedThemeCatalog(string themeName, string baseThemeName, Color tintColor)
        {
            ThemeName = themeName;
            BaseThemeName = baseThemeName;
            TintColor = tintColor;
        }

        public string ThemeName { get; }

        public string BaseThemeName { get; }

        public Color TintColor { get; }

        public override IEnumerable<string> ThemeNames => new[] { ThemeName };
    }
}
