/*
 * Holds the name and action text for creating a window, and reports through CanCreate whether a
 * name exists.
 */
using GALDALOR.Commons.ModelCore;
using System;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels
{
    public class NewWindowWindowViewModel : Observable
    {
        public NewWindowWindowViewModel()
        {
        }

        private string _windowName = "";
        public string WindowName
        {
            get { return _windowName; }
            set
            {
                _windowName = value;
                RaisePropertyChanged(nameof(WindowName));
                // CanCreate is derived from WindowName, so it is announced along with it.
                RaisePropertyChanged(nameof(CanCreate));
            }
        }

        private string _windowAction = "";
        public string WindowAction
        {
            get { return _windowAction; }
            set
            {
                _windowAction = value;
                RaisePropertyChanged(nameof(WindowAction));
            }
        }

        /// <summary>
        /// Null or empty disables creation; whitespace does not, since the text is not trimmed.
        /// </summary>
        public bool CanCreate { get { return !String.IsNullOrEmpty(WindowName); } }
    }
}
