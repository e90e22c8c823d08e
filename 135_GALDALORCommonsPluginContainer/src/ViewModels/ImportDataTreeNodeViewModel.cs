/*
 * Copies a BrowserNode tree into nodes with three-state check marks. Setting IsChecked to true or
 * false passes the value down to enabled children. Each parent then recomputes its own state from
 * its children, without passing anything back down, all the way to the root. Nodes start disabled,
 * so EnableAll decides which nodes follow their parent.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    public class ImportDataTreeNodeViewModel : Observable
    {
        public List<ImportDataTreeNodeViewModel> Children { get; } = new List<ImportDataTreeNodeViewModel>();

        public bool IsExpanded { get; set; } = true;

        public ImportDataTreeNodeViewModel(BrowserNode copyFrom, ImportDataTreeNodeViewModel parent, bool copyBrowserNodeObject = false)
        {
            if (copyFrom != null)
            {
                Name = copyFrom.Name;
                ImageUri = copyFrom.ImageUri;
                HelpContext = copyFrom.HelpContext;
                Parent = parent;

                if (copyBrowserNodeObject)
                {
                    Object = copyFrom.Object;
                }

                foreach (var child in copyFrom.Children)
                {
					// Recurses over the whole source tree. The source Object is carried over only
					// when copyBrowserNodeObject is true.
					Children.Add(new ImportDataTreeNodeViewModel(child as BrowserNode, this, copyBrowserNodeObject));
                }
            }
        }

        public ImportDataTreeNodeViewModel Parent { get; set; }

        public string Name { get; set; }

        public string ImageUri { get; set; }

        public string HelpContext { get; set; }

        public object Object { get; }

        private bool? _isChecked = false;
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                    return;

                _isChecked = value;

                this.RaisePropertyChanged("IsChecked");

                // Null (partly checked) is never passed down. Disabled children keep their state,
                // which can leave this node partly checked once its children are re-read.
                if (value != null)
                {
                    foreach (var child in Children)
                    {
                        if (child.IsEnabled)
                            child.IsChecked = value;
                    }
                }

                // A node named "Brackets" also sets its sibling "Tripping bracket profiles" to the
                // same value.
                if(this.Name == "Brackets")
                {
                    ImportDataTreeNodeViewModel trippingBrackets = Parent.Children.FirstOrDefault(c => c.Name == "Tripping bracket profiles");
                    if(trippingBrackets != null)
                    {
                        trippingBrackets.IsChecked = value;
                    }
                }

                Parent?.UpdateIsCheckedFromChildren();
            }
        }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    this.RaisePropertyChanged("IsEnabled");
                }
            }
        }

        private void UpdateIsCheckedFromChildren()
        {
            // Writes the field directly so that the setter's downward pass does not run. Children
            // true and false give null, and all true give true. With no children both tests hold,
            // so the result is true.
            bool allSelected = Children.All(c => c.IsChecked.GetValueOrDefault());
            bool noneSelected = Children.All(c => c.IsChecked == false);

            if (allSelected)
                _isChecked = true;
            else if (noneSelected)
                _isChecked = false;
            else
                _isChecked = null;

            this.RaisePropertyChanged("IsChecked");

            Parent?.UpdateIsCheckedFromChildren();
        }

        /// <summary>
        /// Enables this node and its direct children only; grandchildren stay disabled.
        /// </summary>
        public void EnableAll()
        {
            IsEnabled = true;
            foreach (var child in Children)
            {
                child.IsEnabled = true;
            }
        }
    }
}
