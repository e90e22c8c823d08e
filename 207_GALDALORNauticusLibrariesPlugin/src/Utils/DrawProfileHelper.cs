/*
 * Holds the WPF Path shapes for a profile drawing, its highlights and its collar plates, and
 * raises a change notification whenever one is replaced. Only the reference swap notifies; edits
 * inside an existing Path raise nothing here.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using System.Windows;
using System.Windows.Shapes;

namespace GALDALOR.Nauticus.Libraries.Plugin.Utils
{
    partial class DrawProfileHelper : Observable
    {
        private Path _profilePath;
        private Path _higlightPaths;
        private Path _collarPlatePaths;


        public Path ProfilePath
        {
            get
            {
                return _profilePath;
            }
            set
            {
                _profilePath = value;
                // The string is the property's own name, so renaming the property means changing
                // it here too.
                RaisePropertyChanged("ProfilePath");
            }
        }

        public Path CollarPlatePaths
        {
            get
            {
                return _collarPlatePaths;
            }
            set
            {
                _collarPlatePaths = value;
                RaisePropertyChanged("CollarPlatePaths");
            }
        }

        public Path HiglightPaths
        {
            get
            {
                return _higlightPaths;
            }
            set
            {
                _higlightPaths = value;
                // The notification is raised even when the same Path is assigned again.
                RaisePropertyChanged("HiglightPaths");
            }
        }
    }
}
