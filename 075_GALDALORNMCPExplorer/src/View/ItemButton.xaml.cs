/*
 * A button with an image and a caption that switches between an active look (blue background,
 * white text) and an inactive look (transparent background, blue text). Clicking any instance
 * stores it in a static ActiveButton shared by all instances. Activate and UnActivate only change
 * colours, so callers must call them to match ActiveButton. Disable greys out the caption and
 * turns off the inner elements.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// ItemButton.xaml 的交互逻辑
    /// </summary>
    public partial class ItemButton : Button
    {
        private static readonly Brush ActivateBackgroundBrush = Brushes.Blue;
        private static readonly Brush ActivateTextBlockBrush = Brushes.White;
        private static readonly Brush UnActivateBackgroundBrush = Brushes.Transparent;
        private static readonly Brush UnActivateTextBlockBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 102, 179));
        public ItemButton()
        {
            InitializeComponent();
        }
        /// <summary>
        /// These forward to named XAML elements, so they work only after InitializeComponent has
        /// run.
        /// </summary>
        public ImageSource ImageSource { get { return image.Source; } set { image.Source = value; } }
        public string Text { get { return textBlock.Text; } set { this.textBlock.Text = value; } }

        public static ItemButton ActiveButton { get; set; }

        protected override void OnClick()
        {
            // Set before base.OnClick, so Click handlers already see this button as ActiveButton.
            ActiveButton = this;
            base.OnClick();
        }

        public void Activate()
        {
            panel.Background = ActivateBackgroundBrush;
            textBlock.Foreground = ActivateTextBlockBrush;
        }

        public void UnActivate()
        {
            panel.Background = UnActivateBackgroundBrush;
            textBlock.Foreground = UnActivateTextBlockBrush;
        }

        public void Disable()
        {
            // UnActivate later resets only the colours, not IsEnabled.
            textBlock.Foreground = Brushes.Gray;
            textBlock.IsEnabled = false;
            panel.IsEnabled= false;
        }
    }
}
