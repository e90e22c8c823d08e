/*
 * Wraps every section in the data store as a SectionVM when Initialise runs. It offers a filtered
 * view of the ICCP anodes and a lookup from a model section back to its wrapper.
 */
namespace SyteLio.GUI.ViewModels
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using SyteLio.GUI.DataAccess;
    using SyteLio.GUI.Logging;
    using SyteLio.GUI.Model.Sections;

    using FrazerNash.Utilities.Wpf.MvvM;

    #endregion

    public class SectionsVM : ObservableObject
    {
        #region Fields

        private ObservableCollection<SectionVM> sections;

        #endregion

        #region Properties

        public ObservableCollection<SectionVM> Sections
        {
            get { return this.sections; }
        }

        public List<SectionVM> IccpAnodes
        {
            // Builds a new list on each read, so it is a snapshot: later changes to Sections or to
            // a section's flag are not reflected in a list already returned.
            get { return Sections.Where(d => d.IsIccpAnode).ToList(); }
        }

        #endregion  // Properties

        #region Constructors

        public SectionsVM()
        {
            this.Initialise();
        }

        #endregion

        #region Private Methods

        public void Initialise()
        {
            // Calling Initialise again replaces the collection, so wrappers obtained earlier no
            // longer belong to Sections.
            sections = new ObservableCollection<SectionVM>(from d in DataStore.Instance.Sections
                                                            select new SectionVM(d));
            OnPropertyChanged(() => Sections);
        }

        public SectionVM GetSectionVM(Section s)
        {
            // A linear search that matches by ModelSection.Equals and returns the first match.
            // With no match it logs a debug line and returns null, so callers must check for null.
            foreach (SectionVM sVM in Sections)
            {
                if (sVM.ModelSection.Equals(s)) {
                    return sVM;
                }
            }
            logger.Debug("Unable to find a Section(VM) which represents section with name {0}.", s.Name);
            return null;
        }
        
        #endregion

        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(SectionsVM));
    }
}
