using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.Hull.ProfileWindows
{
    /// <summary>
    /// Lets the user pick a stiffener from the profile library. OK returns the picked profile in
    /// SelectedStiffener; Cancel or closing leaves the stiffener the caller preset.
    /// </summary>
    public class ProfileSelectionForm : Window
    {
        private readonly ListBox _profiles = new ListBox { Height = 350 };

        public ProfileSelectionForm()
        {
            Title = "Profile selection";
            Width = 400;
            SizeToContent = SizeToContent.Height;
            var library = GALDALOR.Nauticus.Hull.ProfileLibrary.Library.CreateLibraryFromFiles();
            if (library.AllProfiles != null)
            {
                foreach (StiffenerProfile profile in library.AllProfiles)
                {
                    _profiles.Items.Add(profile);
                }
            }
            var ok = new Button { Content = "OK", Width = 75, Margin = new Thickness(5), IsDefault = true };
            var cancel = new Button { Content = "Cancel", Width = 75, Margin = new Thickness(5), IsCancel = true };
            ok.Click += (sender, e) =>
            {
                if (_profiles.SelectedItem is StiffenerProfile picked) SelectedStiffener = picked;
                DialogResult = true;
            };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var root = new StackPanel { Margin = new Thickness(5) };
            root.Children.Add(_profiles);
            root.Children.Add(buttons);
            Content = root;
        }

        public StiffenerProfile SelectedStiffener { get; set; }
    }
}
