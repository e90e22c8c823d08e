/*
 * Drives a crank-dimension illustration from keyboard focus on the geometry input fields. When a
 * field gains focus, its handler takes the Geometry from the focused element's DataContext, clears
 * every image flag and then sets the one flag for that dimension. When a field loses focus,
 * Field_LostFocus clears the flags again and shows the whole-crank drawing that matches the
 * crankshaft type. The view only flips these Geometry properties and holds no state of its own.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    /// <summary>
    /// Interaction logic for GeometryView.xaml
    /// </summary>
    public partial class GeometryView : UserControl
    {
        public GeometryView()
        {
            InitializeComponent();
            // Binds the attached FieldBase.CalculationContextProperty to the CalculationContext
            // path of this control's DataContext, so child fields can inherit the context.
            SetBinding(FieldBase.CalculationContextProperty, new Binding("CalculationContext"));
        }
        /// <summary>
        /// Runs when a field loses focus and returns the picture to the general crank drawing.
        /// </summary>
        private void Field_LostFocus(object sender, RoutedEventArgs e)
        {
            // Uses OriginalSource, the element that actually had focus, and relies on its
            // DataContext being a Geometry, since the result is used without a null check.
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            RestoreImage(result);
        }
        /// <summary>
        /// Sets each of the twenty image flags below to false. ShowSemiBuilt is not among them and
        /// keeps its value.
        /// </summary>
        private void HideImage(Geometry result)
        {
            result.ShowCrankDimensionsImage = false;
            result.ShowCrankDimensionsSemibuiltImage = false;
            result.ShowBImage = false;
            result.ShowDAImage = false;
            result.ShowDBGImage = false;
            result.ShowDBHImage = false;
            result.ShowDGImage = false;
            result.ShowDImage = false;
            result.ShowDSImage = false;
            result.ShowEImage = false;
            result.ShowLSImage = false;
            result.ShowPHIImage = false;
            result.ShowRGImage = false;
            result.ShowRHImage = false;
            result.ShowSImage = false;
            result.ShowTGImage = false;
            result.ShowTHImage = false;
            result.ShowWImage = false;
            result.ShowYImage = false;
            result.ShowAngleCounterWeightImage = false;
        }
        /// <summary>
        /// Clears any detail image left by a GotFocus handler, then shows one overview image chosen
        /// by Type.
        /// </summary>
        private void RestoreImage(Geometry result)
        {
            HideImage(result);
            // SolidForged gets the plain crank drawing, and every other type gets the semi-built
            // drawing. For example, after leaving the D field on a SolidForged crank, ShowDImage
            // is false, ShowSemiBuilt is false and ShowCrankDimensionsImage is true.
            if (result.Type == CrankShaftType.SolidForged)
            {
                result.ShowSemiBuilt = false;
                result.ShowCrankDimensionsImage = true;
                result.ShowCrankDimensionsSemibuiltImage = false;
            }
            else
            {
                result.ShowSemiBuilt = true;
                result.ShowCrankDimensionsImage = false;
                result.ShowCrankDimensionsSemibuiltImage = true;
            }
        }
        #region GotFocus
        /// <summary>
        /// Each handler in this region follows the same order: clear all flags, then raise one.
        /// This keeps a single detail image visible at a time.
        /// </summary>
        private void D_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            // Hiding must come before the flag is set. Otherwise, the image from the previously
            // focused field or the overview image would stay visible alongside this one.
            HideImage(result);
            result.ShowDImage = true;
        }

        private void W_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowWImage = true;
        }

        private void TG_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowTGImage = true;
        }

        private void TH_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowTHImage = true;
        }

        private void DBG_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowDBGImage = true;
        }

        private void DBH_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowDBHImage = true;
        }

        private void RG_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowRGImage = true;
        }

        private void RH_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowRHImage = true;
        }

        private void DG_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowDGImage = true;
        }

        private void E_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowEImage = true;
        }

        private void B_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowBImage = true;
        }

        private void S_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowSImage = true;
        }

        private void DS_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowDSImage = true;
        }

        private void LS_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowLSImage = true;
        }

        private void DA_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowDAImage = true;
        }

        private void Y_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowYImage = true;
        }

        /// <summary>
        /// Follows the same pattern as the other handlers. A new handler of this kind also needs
        /// its flag added to HideImage, or its image will stay visible after the focus moves to
        /// another field.
        /// </summary>
        private void AngleCounterWeight_GotFocus(object sender, RoutedEventArgs e)
        {
            var result = ((FrameworkElement)e.OriginalSource).DataContext as Geometry;
            HideImage(result);
            result.ShowAngleCounterWeightImage = true;
        }
        #endregion
    }
}
