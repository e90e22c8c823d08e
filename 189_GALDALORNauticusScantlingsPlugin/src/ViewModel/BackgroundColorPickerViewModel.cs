/*
 * Backs a background-colour picker: it offers the user's saved viewer background as the starting
 * colour and the viewer's top colour as the default, each as a colour and a brush. When a colour
 * is picked, it announces the change through the event aggregator and stores the colour as the
 * user's background in DisplayOptions, so the next picker opens with it.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using Color = OBBEBEX.One.Graphics.Color;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class BackgroundColorPickerViewModel
    {
        #region private fields

        private readonly IEventAggregator _eventAggregator;

        #endregion

        #region public properties

        public System.Windows.Media.Color BackgroundInitialColor
        {
            get
            {
                // A saved user colour takes priority; the viewer's top colour is used only when
                // none has been stored.
                Color color = DisplayOptions.UserBackgroundColor ?? DisplayOptions.ViewerTopColor;

                // Only red, green and blue are copied, so the returned colour is always fully
                // opaque even though the saved colour keeps its alpha.
                return System.Windows.Media.Color.FromRgb(color.R, color.G, color.B);
            }
        }

        public System.Windows.Media.Brush BackgroundInitialColorBrush
        {
            // A new brush is built on each read, so it reflects the current DisplayOptions value.
            get { return new System.Windows.Media.SolidColorBrush(BackgroundInitialColor); }
        }

        public System.Windows.Media.Color DefaultColor
        {
            get
            {
                Color color = DisplayOptions.ViewerTopColor;

                return System.Windows.Media.Color.FromRgb(color.R, color.G, color.B);
            }
        }

        public System.Windows.Media.Brush DefaultColorBrush
        {
            get { return new System.Windows.Media.SolidColorBrush(DefaultColor); }
        }

        #endregion

        #region constructor

        public BackgroundColorPickerViewModel()
        {
            if (_eventAggregator == null)
            {
                // The aggregator is resolved once here and reused for every later colour change.
                _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            }
        }


        
        #endregion
        

        #region public methods



        public void OnSelectedColorChanged(System.Windows.Media.Color color )
        {
            // Subscribers are notified before the colour is saved, so during the event
            // DisplayOptions still holds the previous user colour.
            _eventAggregator.Publish(new ViewBackgroundColorChanged(color));

            //save color used
            DisplayOptions.UserBackgroundColor = new Color(color.A, color.R, color.G, color.B);
        }

        #endregion
    }
}
