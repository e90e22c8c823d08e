/*
 * Abstract base for content view models. The constructor fills defaults from the runtime type, and
 * the state properties store through the base SetValue. The icon is looked up on every read: the
 * type name has "ViewModel" turned into "View", and IconProvider is asked within the type's own
 * assembly. For XML serialisation, ToolTip is written under the element name Title and Icon is
 * skipped.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;

using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public abstract class ContentViewModel : ViewModelBase, IContentViewModel
    {
        private bool isActive;
        private bool isVisible;
        private string toolTip;
        private string description;

        protected ContentViewModel(ILocalizationService localizationService) : base(localizationService)
        {
            // Defaults: the tooltip is the short type name and the content id is the
            // assembly-qualified name. Two instances of one type therefore share an id until
            // ContentId is set.
            ToolTip = GetType().Name;
            IsVisible = true;
            ContentId = GetType().AssemblyQualifiedName;
        }

        public string ContentId
        {
            get;
            set;
        }

        [XmlIgnore]
        public ImageSource Icon
        {
            get
            {
                Type type = GetType();
                // Example: OrdersViewModel gives OrdersView; every occurrence of the text is
                // replaced, not only a suffix.
                string name = type.Name.Replace("ViewModel", "View");

                return IconProvider.GetIcon(type.Assembly, name);
            }
        }

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                SetValue(ref isActive, value);
            }
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                SetValue(ref isVisible, value);
            }
        }

        [XmlElement(DataType = "String", ElementName = "Title")]
        public string ToolTip
        {
            get
            {
                return toolTip;
            }
            set
            {
                SetValue(ref toolTip, value);
            }
        }

        /// <summary>
        /// The interface's Title returns the inherited Title, not ToolTip.
        /// </summary>
        string IContentViewModel.Title
        {
            get
            {
                return Title;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                SetValue(ref description, value);
            }
        }

        public override string ToString()
        {
            return Title;
        }

        /// <summary>
        /// Returns null here; derived view models override it to supply their own tabs.
        /// </summary>
        public virtual ObservableObject CreateContextualTabs()
        {
            return null;
        }
    }
}
