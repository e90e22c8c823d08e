/*
 * Offers a fixed list of theme names and applies the chosen one through Actipro's ThemeManager.
 * "Use Windows settings" registers automatic themes that follow the system, mapping light, dark
 * and high contrast to MetroLight, Dark and HighContrast. Any other choice removes automatic
 * theming and sets CurrentTheme directly. The viewer colours in DisplayOptions are then adjusted
 * to suit a dark or light theme, and listeners are told through PreferencesChangedMessage.
 * SelectedTheme starts null, and no theme is applied until it is set.
 */
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    using ActiproSoftware.Windows.Themes;
    using OBBEBEX.Sigma.ApplicationCore;
    using OBBEBEX.One.Graphics;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

    public class ThemeViewModel : Observable
    {
        private ObservableCollection<string> _themeCollection;
        private string _selectedTheme;

        public ThemeViewModel()
        {
            _themeCollection = new ObservableCollection<string>();
            populateThemeCollection();
        }



        public ObservableCollection<string> ThemeCollection
        {
            get
            {
                return _themeCollection;
            }

            set
            {
                _themeCollection = value;
                RaisePropertyChanged(nameof(ThemeCollection));
            }
        }

        private void populateThemeCollection()
        {
            // The first entry is recognized by its "Use Windows" prefix; every other entry is used
            // as a ThemeManager theme name.
            this._themeCollection.Add("Use Windows settings");       
            this._themeCollection.Add("HighContrast");
            this._themeCollection.Add("MetroLight");
            this._themeCollection.Add("MetroWhite");
            this._themeCollection.Add("Dark");
        }

        public string SelectedTheme
        {
            get
            {
                return _selectedTheme;
            }
            set
            {
                if (value != _selectedTheme)
                {
                    _selectedTheme = value;
                    // EndUpdate sits in the finally block, so the batched update is always closed
                    // even when applying the theme fails.
                    ThemeManager.BeginUpdate();
                    try
                    {
                        // Setting null after a non-null theme throws here; the exception is caught
                        // below and written to the console.
                        if (value.StartsWith("Use Windows"))
                        {
                            if (!ActiproSoftware.Windows.Themes.ThemeManager.HasAutomaticThemes)
                            {
                                ActiproSoftware.Windows.Themes.ThemeManager.RegisterAutomaticThemes(/*lightTheme:*/"MetroLight", /*darkTheme:*/"Dark", /*highContrastTheme:*/"HighContrast");
                            }
                        }
                        else
                        {
                            // Remove automatic theming.
                            if (ThemeManager.HasAutomaticThemes)
                            {
                                ThemeManager.UnregisterAutomaticThemes();
                            }

                            ThemeManager.CurrentTheme = _selectedTheme;
                        }
                        

                        // In automatic mode CurrentTheme is whatever ThemeManager chose for the
                        // system, so the check reads the resulting theme by the substring "Dark".
                        if (ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme.Contains("Dark"))
                        {
                            // Set viewer (foreground) colors to Dark
                            var viewerColor =  OBBEBEX.One.Graphics.Color.FromArgb(255, 63, 63, 63);

                            DisplayOptions.ViewerBottomColor = viewerColor;
                            DisplayOptions.ViewerTopColor = viewerColor;
                            DisplayOptions.GradientBackground = false;
                            PublishPreferencesChangedMessage();
                        }
                        else // Not dark theme
                        {
                            // Are viewer background colors dark, ie does user have dark theme
                            // and just changed to light theme?
                            if (DisplayOptions.ViewerTopColor.R < 128)
                            {
                                // Set viewer (foreground) colors back to something reasonable
                                var viewerColor = OBBEBEX.One.Graphics.Color.FromArgb(255, 240, 248, 255);

                                DisplayOptions.ViewerBottomColor = viewerColor;
                                DisplayOptions.ViewerTopColor = viewerColor;
                                DisplayOptions.GradientBackground = false;
                                PublishPreferencesChangedMessage();
                            }
                        }
                    }
                    catch( Exception exception )
                    {
                        // Errors are only written to the console. _selectedTheme has already
                        // changed even if the theme was only partly applied.
                        System.Console.WriteLine(exception);
                    }
                    finally
                    {
                        ThemeManager.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the services on each call. The message is published only when an event
        /// aggregator exists and the current workspace is a PluginWorkspace.
        /// </summary>
        private static void PublishPreferencesChangedMessage()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            var currentWorkspace = workspaceService.CurrentWorkspace as PluginWorkspace;
            if (eventAggregator != null && currentWorkspace != null)
            {
                eventAggregator.Publish(new PreferencesChangedMessage());
            }
        }
    }
}
