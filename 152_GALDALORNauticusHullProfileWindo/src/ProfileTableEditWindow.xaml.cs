using System.Windows;

namespace GALDALOR.Nauticus.Hull.ProfileWindows
{
    /// <summary>
    /// The profile library table editor window (the default start mode).
    /// </summary>
    public partial class ProfileTableEditWindow : Window
    {
        public ProfileTableEditWindow()
        {
            InitializeComponent();
        }
    }
}
