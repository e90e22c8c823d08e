/*
 * Holds a title and a selected flag for data binding, and raises PropertyChanged with the property
 * name on every set, even when the new value equals the old one.
 */
using System.ComponentModel;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public class Node : INotifyPropertyChanged
    {
        private bool _isSelected = false;
        private string _title;

        public Node()
        {
            // Starts with an empty title rather than null.
            Title = "";
        }

        public Node(string title)
        {
            Title = title;
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call does nothing when there are no handlers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
