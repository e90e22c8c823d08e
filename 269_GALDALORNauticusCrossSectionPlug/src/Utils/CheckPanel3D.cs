/*
 * Picks the property-grid view model and help drawing for a selected cross-section panel. Check
 * either forwards a caller-supplied view model or creates a fresh one from the panel's runtime
 * type, then hands both to SetView. SetView repeats the same type dispatch to cast the view model,
 * put it in the grid, load the panel into it with Set, and choose a help image. SwitchDrawing
 * turns an image name into a relative PNG path and puts it in the shared Image, or hides that
 * Image if loading throws. The order of the type checks is the same in Check and SetView, and the
 * first match wins.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
    public static class CheckPanel3D
    {
        /// <summary>
        /// Has no return value; all results are written into propGridParameters and helpImage.
        /// </summary>
        public static void Check(ICrossSectionPanel panel3D, PropertyGrid propGridParameters, Image helpImage,
            object viewModel)
        {
            // A supplied view model is used as is. SetView casts it with 'as', so one whose type
            // does not match the panel's branch ends up as a null grid selection, and Set is not
            // called.
            if (viewModel != null)
            {
                SetView(panel3D, propGridParameters, helpImage, viewModel);
                return;
            }

            // Each 'is' test runs in order and the first match wins, so a type that derives from a
            // later-listed type must stay above it. SetView depends on that same order.
            if (panel3D is OuterShell3D outerShell3D)
            {
                var outerShellViewModel = new OuterShellPropertiesView();
                SetView(panel3D, propGridParameters, helpImage, outerShellViewModel);
            }
            else if (panel3D is InnerBottomSide3D innerBottomSide3D)
            {
                var innerBottomSideViewModel = new InnerBottomSidePropertiesView();
                SetView(panel3D, propGridParameters, helpImage, innerBottomSideViewModel);
            }
            else if (panel3D is InnerBottomHopper3D innerBottomHopper3D)
            {
                var innerBottomHopperViewModel = new InnerBottomHopperPropertiesView();
                SetView(panel3D, propGridParameters, helpImage, innerBottomHopperViewModel);
            }
            else if (panel3D is TopWingTank3D topWingTank3D)
            {
                var topWingTankViewModel = new TopWingTankPropertiesView();
                SetView(panel3D, propGridParameters, helpImage, topWingTankViewModel);
            }
            else if (panel3D is TopDeck3D topDeck3D)
            {
                var topDeckViewModel = new TopDeckPropertiesViewModel();
                SetView(panel3D, propGridParameters, helpImage, topDeckViewModel);
            }
            else if (panel3D is Deck3D deck3D)
            {
                // A Deck3D is split by FunctionType. SecondBottom gets the inner-bottom view
                // model, and every other function type, including any new enum value, gets the
                // tween-deck one.
                if ((panel3D as Deck3D)?.FunctionType == EnumSurfaceFunctionType.SecondBottom)
                {
                    var innerBottomViewModel = new InnerBottomPropertiesViewModel();
                    SetView(panel3D, propGridParameters, helpImage, innerBottomViewModel);
                }
                else
                {
                    var tweenDeckViewModel = new TweenDeckPropertiesViewModel();
                    SetView(panel3D, propGridParameters, helpImage, tweenDeckViewModel);
                }
            }
            else if (panel3D is Stringer3D stringer3D)
            {
                var sideStringersViewModel = new SideStringersPropertiesView();
                SetView(panel3D, propGridParameters, helpImage, sideStringersViewModel);
            }
            else if (panel3D is LongGirder3D longGirder3D)
            {
                var doubleBottomGirdersViewModel = new DoubleBottomGirdersPropertiesView();
                SetView(panel3D, propGridParameters, helpImage, doubleBottomGirdersViewModel);
            }
            else if (panel3D is GirderStringer3D girderStringer3D)
            {
                var girderStringerViewModel = new GirderStringerPropertiesViewModel();
                SetView(panel3D, propGridParameters, helpImage, girderStringerViewModel);
            }
            else if (panel3D is GirderStringerWebPanel girderStringerWebPanel)
            {
                var girderStringerViewModel = new GirderStringerPropertiesViewModel();
                // Web and flange panels are shown through their parent girder-stringer. If
                // GetParent does not return a GirderStringer3D, the null panel matches no branch
                // in SetView and nothing changes.
                SetView(girderStringerWebPanel.GetParent() as GirderStringer3D, propGridParameters, helpImage,
                    girderStringerViewModel);
            }
            else if (panel3D is GirderStringerFlangePanel girderStringerFlangePanel)
            {
                var girderStringerViewModel = new GirderStringerPropertiesViewModel();
                SetView(girderStringerFlangePanel.GetParent() as GirderStringer3D, propGridParameters,
                    helpImage, girderStringerViewModel);
            }
            else if (panel3D is PlaneTransverseBulkhead3D planeTransverseBulkhead3D)
            {
                var planeTransBulkheadViewModel = new PlaneTransBulkheadPropertiesViewModel();
                SetView(panel3D, propGridParameters, helpImage, planeTransBulkheadViewModel);
            }
            else if (panel3D is PlaneLongitudinalBulkhead3D planeLongitudinalBulkhead3D)
            {
                var planeLongBulkheadViewModel = new PlaneLongBulkheadPropertiesViewModel();
                SetView(panel3D, propGridParameters, helpImage, planeLongBulkheadViewModel);
            }
            else if (panel3D is GeneralLimitPanel3D generalLimitPanel3D)
            {
                // Both general panel kinds get no view model and leave the grid selection as it
                // was; only the help image is cleared.
                SwitchDrawing("", helpImage);
            }
            else if (panel3D is GeneralPanel3D generalPanel3D)
            {
                SwitchDrawing("", helpImage);
            }
        }


        /// <summary>
        /// vm must be the view model type that Check creates for the same panel type, because each
        /// branch casts it with 'as' and skips Set on a mismatch.
        /// </summary>
        private static void SetView(ICrossSectionPanel panel3D, PropertyGrid propGridParameters, Image helpImage,
            object vm)
        {
            // The grid selection is set before Set loads the panel, so the grid shows the object
            // that Set then fills. This branch, the hopper, the side and the top wing tank are the
            // only branches with a named drawing.
            if (panel3D is OuterShell3D outerShell3D)
            {
                var outerShellViewModel = vm as OuterShellPropertiesView;
                propGridParameters.SelectedObject = outerShellViewModel;
                // The panel is cast again to its concrete type because Set on each view model
                // takes that type; the girder-stringer branch instead passes the interface as is.
                outerShellViewModel?.Set(panel3D as OuterShell3D);
                // For example, "createoutershell" loads
                // "..\ResourceFolder\Images\createoutershell.png".
                SwitchDrawing("createoutershell", helpImage);
            }
            else if (panel3D is InnerBottomSide3D innerBottomSide3D)
            {
                var innerBottomSideViewModel = vm as InnerBottomSidePropertiesView;
                propGridParameters.SelectedObject = innerBottomSideViewModel;
                innerBottomSideViewModel?.Set(panel3D as InnerBottomSide3D);
                SwitchDrawing("innerbtmside", helpImage);
            }
            else if (panel3D is InnerBottomHopper3D innerBottomHopper3D)
            {
                var innerBottomHopperViewModel = vm as InnerBottomHopperPropertiesView;
                propGridParameters.SelectedObject = innerBottomHopperViewModel;
                innerBottomHopperViewModel?.Set(panel3D as InnerBottomHopper3D);
                SwitchDrawing("innerbtmhopper", helpImage);
            }
            else if (panel3D is TopWingTank3D topWingTank3D)
            {
                var topWingTankViewModel = vm as TopWingTankPropertiesView;
                propGridParameters.SelectedObject = topWingTankViewModel;
                topWingTankViewModel?.Set(panel3D as TopWingTank3D);
                SwitchDrawing("twtstandard", helpImage);
            }
            else if (panel3D is TopDeck3D topDeck3D)
            {
                var topDeckViewModel = vm as TopDeckPropertiesViewModel;
                propGridParameters.SelectedObject = topDeckViewModel;
                topDeckViewModel?.Set(panel3D as TopDeck3D);
                SwitchDrawing("", helpImage);
            }
            else if (panel3D is Deck3D deck3D)
            {
                // Must use the same FunctionType test as in Check, so that a deck gets the view
                // model type that Check made for it.
                if ((panel3D as Deck3D)?.FunctionType == EnumSurfaceFunctionType.SecondBottom)
                {
                    var innerBottomViewModel = vm as InnerBottomPropertiesViewModel;
                    propGridParameters.SelectedObject = innerBottomViewModel;
                    innerBottomViewModel?.Set(panel3D as Deck3D);
                    SwitchDrawing("", helpImage);
                }
                else
                {
                    var tweenDeckViewModel = vm as TweenDeckPropertiesViewModel;
                    propGridParameters.SelectedObject = tweenDeckViewModel;
                    tweenDeckViewModel?.Set(panel3D as Deck3D);
                    SwitchDrawing("", helpImage);
                }
            }
            else if (panel3D is Stringer3D stringer3D)
            {
                var sideStringersViewModel = vm as SideStringersPropertiesView;
                propGridParameters.SelectedObject = sideStringersViewModel;
                sideStringersViewModel?.Set(panel3D as Stringer3D);
                SwitchDrawing("", helpImage);
            }
            else if (panel3D is LongGirder3D longGirder3D)
            {
                var doubleBottomGirdersViewModel = vm as DoubleBottomGirdersPropertiesView;
                propGridParameters.SelectedObject = doubleBottomGirdersViewModel;
                doubleBottomGirdersViewModel?.Set(panel3D as LongGirder3D);
                SwitchDrawing("", helpImage);
            }
            else if (panel3D is GirderStringer3D girderStringer3D)
            {
                var girderStringerViewModel = vm as GirderStringerPropertiesViewModel;
                propGridParameters.SelectedObject = girderStringerViewModel;
                // Here Set takes the panel as ICrossSectionPanel, with no cast to
                // GirderStringer3D.
                girderStringerViewModel?.Set(panel3D);
                SwitchDrawing("", helpImage);
            }
            else if (panel3D is PlaneTransverseBulkhead3D planeTransverseBulkhead3D)
            {
                var planeTransBulkheadViewModel = vm as PlaneTransBulkheadPropertiesViewModel;
                propGridParameters.SelectedObject = planeTransBulkheadViewModel;
                planeTransBulkheadViewModel?.Set(panel3D as PlaneTransverseBulkhead3D);
                SwitchDrawing("", helpImage);
            }
            else if (panel3D is PlaneLongitudinalBulkhead3D planeLongitudinalBulkhead3D)
            {
                var planeLongBulkheadViewModel = vm as PlaneLongBulkheadPropertiesViewModel;
                propGridParameters.SelectedObject = planeLongBulkheadViewModel;
                planeLongBulkheadViewModel?.Set(panel3D as PlaneLongitudinalBulkhead3D);
                SwitchDrawing("", helpImage);
            }
            else if (panel3D is GeneralLimitPanel3D generalLimitPanel3D)
            {
                // There is no branch for web or flange panels here, because Check replaces them
                // with their parent before calling.
                SwitchDrawing("", helpImage);
            }
            else if (panel3D is GeneralPanel3D generalPanel3D)
            {
                SwitchDrawing("", helpImage);
            }
        }

        /// <summary>
        /// Switch the displayed image/drawing
        /// </summary>
        /// <param name="image">The image/drawign to be displayed, given by name</param>
        /// <param name="helpImage">The container for the images</param>
        public static void SwitchDrawing(string image, Image helpImage)
        {
            // Any exception from building the URI or the BitmapImage is caught below, so a bad
            // name never escapes this method.
            try
            {
                // A null or empty name means "no drawing" rather than an error.
                if (!string.IsNullOrEmpty(image))
                {
                    helpImage.Visibility = Visibility.Visible;
                    // Relative path built from the name. For example, "innerbtmhopper" becomes
                    // "..\ResourceFolder\Images\innerbtmhopper.png", resolved with
                    // RelativeOrAbsolute.
                    var source = "..\\ResourceFolder\\Images\\" + image + ".png";
                    helpImage.Source = new BitmapImage(new Uri(source, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    // The control stays visible but shows nothing, which clears any earlier
                    // drawing.
                    helpImage.Visibility = Visibility.Visible;
                    helpImage.Source = null;
                }
            }
            catch (Exception)
            {
                // On failure only the visibility changes, so Source keeps whatever it held before.
                helpImage.Visibility = Visibility.Hidden;
            }
        }
    }
}
