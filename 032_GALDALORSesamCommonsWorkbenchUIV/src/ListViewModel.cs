/*
 * Shows the selected concepts in a grid whose columns are built at run time. Items is filled from
 * the workspace selection at construction and from later selection messages, and closing the
 * workspace sets it to null. Each change to Items raises a change for View. The View getter builds
 * a new GridView: it finds the common type of the items, asks the list-view provider for that
 * type's columns, and turns each column into a cell template bound by property name.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Shapes;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ApplicationCore.Collections;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.ConceptCore.Localization;
    using GALDALOR.Sesam.Commons.PresentationCore;
    using TableColumn = GALDALOR.Sesam.Commons.ApplicationCore.TableColumn;

    using global::PropertyTools.DataAnnotations;
    using global::PropertyTools.Wpf;

    using Color = System.Windows.Media.Color;
    using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

    public class ListViewModel : ToolViewModel
    {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// This is the localization service itself, cast to the list-view provider interface, and
        /// it is null if the service does not implement that interface. CreateView reads the column
        /// definitions from it.
        /// </summary>
        private readonly IListViewProvider listViewProvider;
        private IEnumerable<Concept> items;

        /// <summary>
        /// Builds the three header styles once for all instances. Each style only sets the
        /// horizontal content alignment of a column header, and GetHeaderContainerStyle picks one
        /// per column.
        /// </summary>
        static ListViewModel()
        {
            RightAlignmentStyle = new Style(typeof(GridViewColumnHeader));
            RightAlignmentStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));

            CenterAlignmentStyle = new Style(typeof(GridViewColumnHeader));
            CenterAlignmentStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));

            LeftAlignmentStyle = new Style(typeof(GridViewColumnHeader));
            LeftAlignmentStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left));
        }

        public ListViewModel(
            ILocalizationService localizationService,
            IWorkspaceService workspaceService,
            IEventAggregator eventAggregator)
            : base(localizationService)
        {
            this.listViewProvider = this.LocalizationService as IListViewProvider;

            this.eventAggregator = eventAggregator;

            this.Title = this.GetLocalizedString(LocalizationKeys.Title);

            // Loads the current selection before subscribing, so the list starts filled. ToList is
            // needed because SetItems takes an IList.
            this.SetItems(workspaceService.GetSelectedConcepts().ToList());

            // With a null aggregator nothing is subscribed, and the list keeps its initial
            // selection.
            if (this.eventAggregator != null)
            {
                eventAggregator.Subscribe<WorkspaceChangedMessage>(this.HandleWorkspaceChanged);
                eventAggregator.Subscribe<SelectionChangedMessage>(this.HandleSelectionChanged);
            }
        }

        public IEnumerable<Concept> Items
        {
            get
            {
                return this.items;
            }

            set
            {
                // SetValue is used as a condition, so View is announced only when it reports a
                // change. The binding then re-reads View, which builds a fresh GridView.
                if (this.SetValue(ref this.items, value, "Items"))
                {
                    this.RaisePropertyChanged("View");
                }
            }
        }

        public GridView View
        {
            get
            {
                // No result is cached, so every read rebuilds all columns from the current Items.
                return this.CreateView();
            }
        }

        private enum LocalizationKeys
        {
            Title
        }

        private static Style CenterAlignmentStyle { get; set; }

        private static Style LeftAlignmentStyle { get; set; }

        private static Style RightAlignmentStyle { get; set; }

        /// <summary>
        /// Matches exact, case-sensitive strings: "Right" and "Left" map to their alignment, and
        /// anything else, including null or "right", gives Center. GetHeaderContainerStyle follows
        /// the same rule, so header and cells agree.
        /// </summary>
        private static TextAlignment ConvertColumnTextAlignment(string alignment)
        {
            switch (alignment)
            {
                case "Right":
                    return TextAlignment.Right;
                case "Left":
                    return TextAlignment.Left;
                default:
                    return TextAlignment.Center;
            }
        }

        /// <summary>
        /// Chooses the cell content from the property type. A Graphics color becomes a centered 12
        /// by 12 rectangle whose fill is bound through ColorToBrushConverter. Every other type
        /// becomes a TextBlock bound to the column's property name, with the column's format string
        /// and alignment.
        /// </summary>
        private static FrameworkElementFactory CreateElementFactory(Type propertyType, TableColumn column)
        {
            if (propertyType == typeof(GALDALOR.Commons.Graphics.Color))
            {
                FrameworkElementFactory rectangleElementFactory = new FrameworkElementFactory(typeof(Rectangle));
                rectangleElementFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                rectangleElementFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                rectangleElementFactory.SetValue(FrameworkElement.WidthProperty, 12d);
                rectangleElementFactory.SetValue(FrameworkElement.HeightProperty, 12d);
                rectangleElementFactory.SetBinding(Shape.FillProperty, new Binding(column.Name) { Converter = new ColorToBrushConverter() });
                return rectangleElementFactory;
            }
            else
            {
                IValueConverter converter = null;
                // Only types assignable to IReference get a converter. For other types the
                // converter stays null, and the binding applies just the format string.
                if (typeof(IReference).IsAssignableFrom(propertyType))
                {
                    converter = new ReferenceToViewModelConverter();
                }

                var textBlockElementFactory = new FrameworkElementFactory(typeof(TextBlock));
                textBlockElementFactory.SetValue(TextBlock.TextAlignmentProperty, ConvertColumnTextAlignment(column.Alignment));
                textBlockElementFactory.SetBinding(TextBlock.TextProperty, new Binding(column.Name) { StringFormat = column.FormatString, Converter = converter });
                return textBlockElementFactory;
            }
        }

        private GridView CreateView()
        {
            // With no items View is null rather than an empty grid.
            if (this.Items == null)
            {
                return null;
            }

            var view = new GridView();

            // When the items share no common type, t is null and the view is returned with no
            // columns.
            Type t = TypeHelper.FindBiggestCommonType(this.Items);
            if (t != null)
            {
                foreach (TableColumn column in this.listViewProvider.GetListView(t).TableColumns)
                {
                    // Each column name must match a public property of the common type; a name
                    // that is not found stops the whole build with a ConceptException.
                    PropertyInfo property = t.GetProperty(column.Name);
                    if (property == null)
                    {
                        throw new ConceptException("Property not found: " + column.Name);
                    }

                    FrameworkElementFactory elementFactory = CreateElementFactory(property.PropertyType, column);

                    var dataTemplate = new DataTemplate
                    {
                        VisualTree = elementFactory,
                        DataType = t
                    };

                    view.Columns.Add(
                        new GridViewColumn
                        {
                            Header = column.Header,
                            HeaderContainerStyle = this.GetHeaderContainerStyle(column.Alignment),
                            CellTemplate = dataTemplate
                        });
                }
            }

            return view;
        }

        private Style GetHeaderContainerStyle(string alignment)
        {
            switch (alignment)
            {
                case "Right":
                    return RightAlignmentStyle;
                case "Left":
                    return LeftAlignmentStyle;
                default:
                    return CenterAlignmentStyle;
            }
        }

        private void HandleSelectionChanged(SelectionChangedMessage m)
        {
            // Messages this instance sent itself are ignored.
            if (m.Sender == this)
            {
                return;
            }

            this.SetItems(m.GetSelectedConcepts().ToArray());
        }

        private void HandleWorkspaceChanged(WorkspaceChangedMessage msg)
        {
            switch (msg.Action)
            {
                // Only closing the workspace clears the list; opening, modifying and removing leave
                // the current items as they are.
                case WorkspaceChangeAction.Closed:
                    this.SetItems(null);
                    break;
                case WorkspaceChangeAction.Opened:
                case WorkspaceChangeAction.Modified:
                case WorkspaceChangeAction.Removed:
                    break;
            }
        }

        /// <summary>
        /// Null or empty input sets Items to null, so View becomes null too. With expandComposites,
        /// a composite with children adds its children instead of itself. The callers here use the
        /// default false, so each concept is added as is, cast to Concept.
        /// </summary>
        private void SetItems(IList<IConcept> concepts, bool expandComposites = false)
        {
            if (concepts == null || !concepts.Any())
            {
                this.Items = null;
                return;
            }

            var list = new List<Concept>();
            foreach (IConcept c in concepts)
            {
                var composite = c as CompositeConcept;
                if (expandComposites && composite != null && composite.Children.Count > 0)
                {
                    list.AddRange(composite.Children);
                }
                else
                {
                    list.Add(c as Concept);
                }
            }

            this.Items = list;
        }
    }
}
