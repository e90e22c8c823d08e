/*
 * Produces a new Style derived from an existing one, found by key in the shared generic resource
 * dictionary or passed in directly, and exposes it through the Style property. The new style
 * refers back to its source through BasedOn. It therefore inherits all of the source's setters and
 * triggers, yet it is a separate, unsealed object that callers can extend without touching the
 * shared dictionary style.
 */
using System;
using System.Windows;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    /// <summary>
    /// Allows for the cloning of a style, often so that it will work on a different ViewModel
    /// class.  See the Puppet generating code to see examples of usage
    /// </summary>
    public class StyleClone
    {
        /// <summary>
        /// Loaded once and shared by all instances of this class.
        /// </summary>
        private static readonly ResourceDictionary ResourceDictionary = new ResourceDictionary()
        {
            Source = new Uri("pack://application:,,,/GALDALOR.Commons.GenericDataControl;component/Resources/GenericDictionary.xaml")
        };

        /// <summary>
        /// Returns a clone style based on a resource dictionary source style
        /// </summary>
        /// <param name="sourceStyle"></param>
        public StyleClone(string sourceStyle)
        {
            // A missing key or a resource that is not a Style leaves Style null rather than
            // throwing.
            if (ResourceDictionary[sourceStyle] is not System.Windows.Style)
            {
                return;
            }
            Style style = ResourceDictionary[sourceStyle] as Style;
            Style = CloneStyle(style);
        }
        /// <summary>
        /// Returns a clone style based on direct style input
        /// </summary>
        /// <param name="sourceStyle"></param>
        public StyleClone(Style sourceStyle)
        {
            if (sourceStyle == null)
            {
                return;
            }
            Style = CloneStyle(sourceStyle);
        }

        /// <summary>
        /// Holds cloned Styles
        /// </summary>
        public Style Style { get; }


        /// <summary>
        /// Handles the actual process of cloning the styles
        /// </summary>
        private Style CloneStyle(Style source)
        {
            if (source == null)
            {
                return null;
            }

            // TargetType is copied because a BasedOn style must target the same type as its base
            // or a type derived from it; the new style holds no setters of its own.
            Style newStyle = new Style()
            {
                TargetType = source.TargetType,
                BasedOn = source  // magic allows us to quasi-clone the style
            };

            return newStyle;
        }
    }
}
