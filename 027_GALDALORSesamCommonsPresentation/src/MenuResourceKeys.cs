/*
 * Static holder of the menu styling resource keys. One is keyed by the MenuStyleSelector type, the
 * other by the string "MainMenuStyle", both created once in the static constructor.
 */
using System.Windows;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class MenuResourceKeys
    {
        static MenuResourceKeys()
        {
            ItemContainerStyleSelectorKey = new PresentationCoreResourceKey(typeof(MenuStyleSelector));
            MainMenuStyleKey = new PresentationCoreResourceKey("MainMenuStyle");
        }

        public static ResourceKey ItemContainerStyleSelectorKey
        {
            get;
            private set;
        }


        public static ResourceKey MainMenuStyleKey
        {
            get;
            private set;
        }
    }
}
