/*
 * Tree-node model for a browser view. Each node carries a name, icon, tooltip, help context, an
 * attached object and an observable list of child nodes, and most flags raise a change
 * notification only when their value really changes. XML serialization skips the runtime-only
 * members and rebuilds children through ChildrenOpenXml. DeepCopy clones a whole subtree, and the
 * HelpContextStartWith overloads test the help context against one prefix or several.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Linq.Expressions;
using System.ComponentModel;

namespace GALDALOR.Commons.Plugin.Model
{
	public class BrowserNode : Observable, IBrowserNode
	{
		public string Name { get; set; }
		[XmlIgnore]
		public IWorkspaceItem WorkspaceItem { get; set; }
		[XmlIgnore]
		public object Object { get; set; }
		[XmlIgnore]
		public ObservableCollection<IBrowserNode> Children { get { return _children; } set { _children = value; } }
		/// <summary>
		/// Reading always gives null, and assigning appends each element to the existing children
		/// instead of replacing the list, so a deserialized array ends up in Children.
		/// </summary>
		public BrowserNode[] ChildrenOpenXml { get { return null; } set { foreach (var item in value) { this._children.Add(item); } } }
		public EnumBrowserNodeType NodeType { get; set; }
		private ObservableCollection<IBrowserNode> _children = new ObservableCollection<IBrowserNode>();
		private string _imageUri;
		/// <summary>
		/// Unlike the flag properties below, this raises the notification on every set, even when
		/// the value is unchanged.
		/// </summary>
		public string ImageUri { get { return _imageUri; } set { _imageUri = value; RaisePropertyChanged(() => this.ImageUri); } }
		public string ToolTip { get; set; }
		public string HelpContext { get; set; }
		private bool _isCheckOut;
		[XmlIgnore]
		public bool IsCheckOut { get { return _isCheckOut; } set { if (_isCheckOut == value) return; _isCheckOut = value; RaisePropertyChanged("IsCheckOut"); } }
		protected bool _isVisible = true;
		[XmlIgnore]
		public bool IsVisible { get { return _isVisible; } set { if (_isVisible == value) return; _isVisible = value; RaisePropertyChanged("IsVisible"); } }
		private bool _isLatest = true;
		[XmlIgnore]
		public bool IsLatest { get { return _isLatest; } set { if (_isLatest == value) return; _isLatest = value; RaisePropertyChanged("IsLatest"); } }
		private bool _isStorageItem = false;
		[XmlIgnore]
		public bool IsStorageItem { get { return _isStorageItem; } set { if (_isStorageItem == value) return; _isStorageItem = value; RaisePropertyChanged("IsStorageItem"); } }
		[XmlIgnore]
		public bool IsEditing { get { return false; } set { } }
		private bool _isExpanded = true;
		[XmlIgnore]
		public bool IsExpanded { get { return _isExpanded; } set { if (_isExpanded == value) return; _isExpanded = value; RaisePropertyChanged("IsExpanded"); } }
		private bool _isSelected = false;
		[XmlIgnore]
		public bool IsSelected { get { return _isSelected; } set { if (_isSelected == value) return; _isSelected = value; RaisePropertyChanged("IsSelected"); } }
		private bool _isEnabled = true;
		public bool IsEnabled { get { return _isEnabled; } set
			{
				if (_isEnabled == value)
					return;

				_isEnabled = value;
				RaisePropertyChanged("IsEnabled");

				// Disabling also collapses the node, but re-enabling leaves IsExpanded false:
				// setting IsEnabled true, then false, then true ends with IsExpanded false.
				if (!value)
					IsExpanded = false;
			}
		}

		public string Category { get; set; }
		public bool IsItemsContainer { get; set; }
		public bool IsBrowserRoot { get; set; }

		public string PasteFullTypeName { get; set; }
		public string PasteAssemblyName { get; set; }

		public BrowserNode DeepCopy()
		{
			// Shallow copy all value properties
			var copy = (BrowserNode)this.MemberwiseClone();

			// Deep copy the Children
			copy.Children = new ObservableCollection<IBrowserNode>();
			foreach (var child in this.Children)
			{
				// Every child must be a BrowserNode, otherwise this cast throws
				// InvalidCastException.
				var childCopy = ((BrowserNode)child).DeepCopy();
				copy.Children.Add(childCopy);
			}

			return copy;
		}

		public bool HelpContextStartWith(string v)
		{
			// Example: HelpContext "Hull.Plate" with v "Hull" gives true, and a null, empty or
			// whitespace HelpContext gives false.
			return (!string.IsNullOrWhiteSpace(HelpContext) && HelpContext.StartsWith(v));
		}

		public bool HelpContextStartWith(IEnumerable<string> v)
		{
			if (!string.IsNullOrWhiteSpace(HelpContext) && v != null)
				foreach (var h in v)
				{
					if (HelpContext.StartsWith(h))
						return true;
				}
			return false;
		}		
	}
}
