/*
 * Backs a "Delete parts" dialog built around one checkable tree root. SetRoot adds the root,
 * enables it and its direct children, and listens to the root's IsChecked. A check change on any
 * node re-raises IsChecked on each of its ancestors, so that one handler sees every change below
 * the root. The handler then refreshes CanSubmit and the Info summary.
 */
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    class DeletePartsViewModel : DialogViewModel
    {
        public List<ImportDataTreeNodeViewModel> Children { get; } = new List<ImportDataTreeNodeViewModel>();

        public DeletePartsViewModel() : base(true)
        {
            this.Title = "Delete parts";
            CheckAllCommand = new RelayCommand(param => this.CheckAll(param), param => this.CanCheckAll(param));
            UncheckAllCommand = new RelayCommand(param => this.UncheckAll(param), param => this.CanUncheckAll(param));

            this.MinWidth = 300;
            this.MinHeight = 200;
            // The dialog can grow to the main window's current size but no larger.
            this.MaxWidth = Application.Current.MainWindow.Width;
            this.MaxHeight = Application.Current.MainWindow.Height;
            this.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
        }

        internal void SetRoot(ImportDataTreeNodeViewModel root)
        {
            Children.Add(root);
            root.EnableAll();
            root.PropertyChanged += Root_PropertyChanged;
        }

        private void Root_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                this.OnPropertyChanged("CanSubmit");
                UpdateInfo();
            }
        }

        public ICommand UncheckAllCommand { get; private set; }

		private bool CanUncheckAll(object obj)
		{
			return true;
		}

		/// <summary>
		/// Acts on the roots in Children; each root's IsChecked setter passes the value down to its
		/// enabled descendants.
		/// </summary>
		private void UncheckAll(object obj)
		{
			foreach (var child in Children)
			{
				if (child.IsEnabled)
				{
					child.IsChecked = false;
				}
			}
		}

		public ICommand CheckAllCommand { get; private set; }

        private bool CanCheckAll(object obj)
        {
            return true;
        }

        private void CheckAll(object obj)
        {
            foreach (var child in Children)
            {
                if (child.IsEnabled)
                {
                    child.IsChecked = true;
                }
            }
        }

        protected override bool CanSubmit()
        {
            // Submit is allowed while the root is checked or partly checked (null). SetRoot must
            // have run first, because an empty Children list makes this index throw.
            return Children[0].IsChecked != false;
        }

        public override void Submit()
        {
            base.Submit();
        }

        /// <summary>
        /// Depth-first search that checks the first node whose Name matches, then stops; returns
        /// false when no node matches.
        /// </summary>
        internal bool CheckNode(ImportDataTreeNodeViewModel root, string name)
        {
            if (root.Name == name)
            {
                root.IsChecked = true;
                return true;
            }

            foreach (var child in root.Children)
            {
                if (CheckNode(child, name))
                    return true;
            }

            return false;
        }

        private void UpdateInfo()
        {
            if (Children.Count == 1)
            {
				// Looks only at the root's direct children, and a partly checked child (null)
				// counts as unchecked. One checked child gives "Delete: " plus its name; three
				// give "Delete 3 parts".
				var checkedChildren = Children[0].Children.Where(c => c.IsChecked.GetValueOrDefault()).ToList();
                if (checkedChildren.Count == 1)
                {
                    Info = "Delete: " + checkedChildren[0].Name;
                }
                else if (checkedChildren.Count > 1)
                {
                    Info = $"Delete {checkedChildren.Count} parts";
                }
                else
                {
                    Info = string.Empty;
                }
            }
            else
            {
                Info = "!?";
            }

            // Info has a plain auto-property setter, so its change is raised here by hand.
            OnPropertyChanged("Info");
        }

        public string Info { get; set; }
    }
}
