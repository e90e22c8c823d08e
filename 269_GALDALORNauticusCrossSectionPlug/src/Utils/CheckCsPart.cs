/*
 * Puts a cross-section properties view model into a property grid and clears the help picture
 * beside it. Check either reuses a view model passed in, when it is a
 * CrossSectionPropertiesViewModel, or builds a new one from the part. It then calls SwitchDrawing
 * with an empty name and refreshes positions. SwitchDrawing loads a PNG by name from a relative
 * images folder or clears the image, and it hides the image if loading throws.
 */
using System;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
    public static class CheckCsPart
    {
        public static void Check(CrossSectionPart csPart, PropertyGrid propGridParameters, Image helpImage, object viewModel)
        {
            // A null part returns before the grid or the image is touched.
            if (csPart == null)
                return;

            if (viewModel != null)
            {
                var vm = viewModel as CrossSectionPropertiesViewModel;
                // A view model of another type leaves the grid and the image as they were.
                if(vm == null)
                   return;

                propGridParameters.SelectedObject = vm;
                // The part has no help picture: the image is cleared and the shown values refreshed.
                SwitchDrawing("", helpImage);
                vm.UpdatePositions();
                return;
            }

            // With no view model given, a fresh one is built from the part on every call.
            var vmend = new CrossSectionPropertiesViewModel(csPart);
            propGridParameters.SelectedObject = vmend;
            SwitchDrawing("", helpImage);
            vmend.UpdatePositions();
        }

        public static void SwitchDrawing(String image, Image helpImage)
        {
            try
            {
                if (!String.IsNullOrEmpty(image))
                {
                    helpImage.Visibility = System.Windows.Visibility.Visible;
                    // A name such as "Deck" becomes ..\ResourceFolder\Images\Deck.png.
                    String relativeImagePath1 = @"..\ResourceFolder\Images\" + image + ".png";
                    helpImage.Source = new BitmapImage(new Uri(relativeImagePath1, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    // An empty or null name leaves the image visible but with no source.
                    helpImage.Visibility = System.Windows.Visibility.Visible;
                    helpImage.Source = null;
                }
            }
            catch (Exception)
            {
                // Any failure while building the URI or the bitmap hides the image instead of
                // letting the exception reach the caller.
                helpImage.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
