/*
 * Builds a GoXam diagram of how data flows around one DataFlowEntry and shows the selected entry's
 * public property values as text. The entry's sources are walked recursively into nodes linked
 * toward it, then its targets into nodes linked away from it. Both walks fill fresh observable
 * collections that become the GraphLinksModel's node and link sources. Selected is shared state:
 * setting it rebuilds ReflectionInfo, and the select button redraws the graph around it. The data
 * classes below hold per-node keys, colors and expansion state for the diagram, and a converter
 * maps true/false text to brushes.
 */
using GALDALOR.Commons.DataFlow;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
	/// <summary>
	/// Interaction logic for DataFlowControl.xaml
	/// </summary>
	public partial class DataFlowControl : Window, INotifyPropertyChanged
	{
		private DataFlowEntry _selected;
		/// <summary>
		/// Setting this recomputes ReflectionInfo first, then raises change for both Selected and
		/// SelectedType, since SelectedType is derived from it and has no setter of its own.
		/// </summary>
		public DataFlowEntry Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				_selected = value;
				GetSelectedReflectionInfo();
				this.RaisePropertyChanged("Selected");
				this.RaisePropertyChanged("SelectedType");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged([CallerMemberName] string property = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
		}

		public Type SelectedType
		{
			get
			{
				// Null while nothing is selected; otherwise the runtime type of the wrapped
				// DataFlowObject, not of the entry itself.
				return Selected?.DataFlowObject.GetType();
			}
		}

		public string ReflectionInfo
		{
			get { return _reflectionInfo; }
			set
			{
				_reflectionInfo = value;
				this.RaisePropertyChanged("ReflectionInfo");
			}
		}
		private string _reflectionInfo = "some reflectionInfo";
		/// <summary>
		/// Depth cap for both recursive walks; the root's direct neighbours are level 0, so at most
		/// 25 levels appear on each side of the root.
		/// </summary>
		private readonly int _maxChildLevels = 25;

		public DataFlowControl()
		{
			InitializeComponent();
			// These generic arguments must match the casts in InitDiagram and
			// SelectButton_OnClick, or those casts yield null and the collections are never
			// assigned.
			this.myDiagram.Model = new GraphLinksModel<DataFlowNodeData, string, string, LinkData>();
			this.myDiagram.Model.Modifiable = true;			
			// Bindings without an explicit source resolve against this window, which is why it
			// raises PropertyChanged itself.
			this.DataContext = this;
		}

		private void GetSelectedReflectionInfo()
		{
			// With no selection, ReflectionInfo keeps its previous text.
			if (Selected == null)
			{
				return;
			}

			System.Text.StringBuilder bld = new System.Text.StringBuilder();

			// One line per public property, as "Name: value", or just the name when the value is
			// null.
			var properties = Selected.DataFlowObject.GetType().GetProperties();
			foreach (var property in properties)
			{
				var value = property.GetValue(Selected.DataFlowObject);
				if (value != null)
				{
					bld.AppendLine(property.Name + ": " + value.ToString());
				}
				else
				{
					bld.AppendLine(property.Name);
				}
			}
			this.ReflectionInfo = bld.ToString();
		}

		/// <summary>
		/// Unlike SelectButton_OnClick, this applies the graph whatever its node count.
		/// </summary>
		public void InitDiagram(DataFlowService service, DataFlowEntry startEntry)
		{
			ObservableCollection<LinkData> linkDataCollection = new ObservableCollection<LinkData>();
			ObservableCollection<DataFlowNodeData> nodeDataCollection = new ObservableCollection<DataFlowNodeData>();

			this.GenerateNodesAndLinks(nodeDataCollection, linkDataCollection, startEntry);

			var gm = this.myDiagram.Model as GraphLinksModel<DataFlowNodeData, string, string, LinkData>;
			if (gm != null)
			{
				gm.LinksSource = linkDataCollection;
				gm.NodesSource = nodeDataCollection;
			}
		}

		private void GenerateNodesAndLinks(ObservableCollection<DataFlowNodeData> nodes, ObservableCollection<LinkData> links, DataFlowEntry startEntry)
		{
			var children = this.GetChildEntries(startEntry);
			// The start entry becomes the single root node, shared by the backward and forward
			// walks so both trees hang off it.
			DataFlowNodeData parentNode = new UserControls.DataFlowNodeData(null, startEntry);
			parentNode.IsRootNode = true;
			nodes.Add(parentNode);

			this.GenerateChildNodesReqursive(nodes, links, parentNode, children, 0);

			// Setting this between the two walks fills ReflectionInfo for the start entry.
			Selected = startEntry;

			var childrenForward = this.GetChildEntriesForward(startEntry);
			this.GenerateChildNodesReqursiveForward(nodes, links, parentNode, childrenForward, 0);
		}

		/// <summary>
		/// Backward neighbours: the entry behind each of the entry's Sources, in their order.
		/// </summary>
		private List<DataFlowEntry> GetChildEntries(DataFlowEntry entry)
		{
			var result = new List<DataFlowEntry>();
			foreach (var source in entry.Sources)
			{
				result.Add(source.DataFlowEntry as DataFlowEntry);
			}

			return result;
		}

		/// <summary>
		/// Forward neighbours: the entry behind each of the entry's Targets, in their order.
		/// </summary>
		private List<DataFlowEntry> GetChildEntriesForward(DataFlowEntry entry)
		{
			var result = new List<DataFlowEntry>();
			foreach (var target in entry.Targets)
			{
				result.Add(target.DataFlowEntry as DataFlowEntry);
			}

			return result;
		}

		/// <summary>
		/// Depth-first: each entry gets its node and link before its own sources are walked, so
		/// nodes are added in pre-order. Links run from the source node to its parent, following
		/// the flow. Keys are fresh GUIDs, so an entry reached by two paths appears twice, and a
		/// loop in the flow ends only at the level cap.
		/// </summary>
		private void GenerateChildNodesReqursive(ObservableCollection<DataFlowNodeData> nodes, ObservableCollection<LinkData> links, DataFlowNodeData parentNode, List<DataFlowEntry> entriesToGenerate, int level)
		{
			if (entriesToGenerate.Count <= 0)
			{
				return;
			}

			if (level >= _maxChildLevels)
			{
				return;
			}

			// Leaves are marked expanded below and parents here, so the only nodes left unexpanded
			// are those whose children were cut off by the level cap.
			parentNode.IsExpanded = true;

			foreach (var entry in entriesToGenerate)
			{
				var children = this.GetChildEntries(entry);
				DataFlowNodeData node = new UserControls.DataFlowNodeData(parentNode, entry);

				if (children.Count <= 0)
				{
					node.IsExpanded = true;
				}

				LinkData link = new LinkData();
				link.From = node.Key;
				link.To = parentNode.Key;

				links.Add(link);
				nodes.Add(node);

				this.GenerateChildNodesReqursive(nodes, links, node, children, level + 1);
			}
		}

		/// <summary>
		/// Mirror of the backward walk over Targets; here links run from the parent to the new
		/// node, again following the flow.
		/// </summary>
		private void GenerateChildNodesReqursiveForward(ObservableCollection<DataFlowNodeData> nodes, ObservableCollection<LinkData> links, DataFlowNodeData parentNode, List<DataFlowEntry> entriesToGenerate, int level)
		{
			if (entriesToGenerate.Count <= 0)
			{
				return;
			}

			if (level >= _maxChildLevels)
			{
				return;
			}

			parentNode.IsExpanded = true;

			foreach (var entry in entriesToGenerate)
			{
				var children = this.GetChildEntriesForward(entry);
				DataFlowNodeData node = new UserControls.DataFlowNodeData(parentNode, entry);

				if (children.Count <= 0)
				{
					node.IsExpanded = true;
				}

				LinkData link = new LinkData();
				link.From = parentNode.Key;
				link.To = node.Key;

				links.Add(link);
				nodes.Add(node);

				this.GenerateChildNodesReqursiveForward(nodes, links, node, children, level + 1);
			}
		}

		private void btnExpand_Click(object sender, RoutedEventArgs e)
		{
		}

		private void Ellipse_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}

		private void Node_MouseEnter(object sender, MouseEventArgs e)
		{
			this.SetPortsVisible(sender as UIElement, true);
		}

		private void Node_MouseLeave(object sender, MouseEventArgs e)
		{
			SetPortsVisible(sender as UIElement, false);
		}

		/// <summary>
		/// Stores the visibility flag in the Tag of the Node around a hovered SpotPanel; elements
		/// inside a Palette, senders that are not a SpotPanel, and panels outside a Node are left
		/// untouched.
		/// </summary>
		private void SetPortsVisible(UIElement uielement, bool visible)
		{
			Palette palette = Part.FindAncestor<Palette>(uielement);
			if (palette != null)
			{
				return;
			}
			SpotPanel panel = uielement as SpotPanel;
			if (panel == null)
			{
				return;
			}
			Node node = Part.FindAncestor<Node>(panel);
			if (node == null)
			{
				return;
			}
			node.Tag = visible;
		}

		private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		/// <summary>
		/// Rebuilds the graph around the current Selected entry into new collections and swaps them
		/// into the model only when fewer than 200 nodes result; otherwise the previous graph stays
		/// and a message box is shown. The count covers the root and both walks, e.g. 120 backward
		/// plus 80 forward plus the root gives 201 and is refused.
		/// </summary>
		private void SelectButton_OnClick(object sender, RoutedEventArgs e)
		{
			ObservableCollection<LinkData> linkDataCollection = new ObservableCollection<LinkData>();
			ObservableCollection<DataFlowNodeData> nodeDataCollection = new ObservableCollection<DataFlowNodeData>();

			this.GenerateNodesAndLinks(nodeDataCollection, linkDataCollection, this.Selected);

			var gm = this.myDiagram.Model as GraphLinksModel<DataFlowNodeData, string, string, LinkData>;
			if (gm != null && nodeDataCollection.Count < 200)
			{
				gm.LinksSource = linkDataCollection;
				gm.NodesSource = nodeDataCollection;
				return;
			}
			MessageBox.Show(this, "Too many nodes for diagram ... a fix will be provided!");
		}
	}

	/// <summary>
	/// Key is a new GUID set by Init in both constructors, and links refer to nodes through it;
	/// Name reads and writes the wrapped DataFlowEntry's Name.
	/// </summary>
	public class DataFlowNodeData : GraphLinksModelNodeData<string>
	{
		public DataFlowEntry DataFlowEntry { get; set; }

		public DataFlowNodeData Parent { get; set; }

		public string ValueBegin { get; set; } = "";
		public string ValueEnd { get; set; } = "";

		public bool HasBreakpointBefore { get; set; }
		public bool HasBreakpointAfter { get; set; }
		public bool IsRootNode { get; set; }
		
		public DataFlowNodeData()
		{
			this.Init();
		}

		public DataFlowNodeData(DataFlowNodeData parent, DataFlowEntry entry)
		{
			this.Init();
			this.DataFlowEntry = entry;
			this.Parent = parent;
		}

		public void Init()
		{
			this.Key = Guid.NewGuid().ToString();
			this.IsRootNode = false;
			this.HasBreakpointBefore = false;
			this.HasBreakpointAfter = false;
		}

		public string Name
		{
			get
			{
				return this.DataFlowEntry.Name;
			}
			set
			{
				this.DataFlowEntry.Name = value;
			}
		}

		private String _color = "White";
		public String Color
		{
			get
			{
				return this._color;
			}
			set
			{
				// Change is raised only when the value differs; StrokeThickness below raises on
				// every assignment.
				if (this._color != value)
				{
					String oldval = this._color;
					this._color = value;
					this.RaisePropertyChanged("Color", oldval, value);
				}
			}
		}

		private String _colorBorder = "Black";
		public String ColorBorder
		{
			get
			{
				return this._colorBorder;
			}
			set
			{
				if (this._colorBorder != value)
				{
					String oldval = this._colorBorder;
					this._colorBorder = value;
					this.RaisePropertyChanged("ColorBorder", oldval, value);
				}
			}
		}

		private double _strokeThickness = 1;
		public double StrokeThickness
		{
			get
			{
				return this._strokeThickness;
			}
			set
			{
				double oldval = this._strokeThickness;
				this._strokeThickness = value;
				this.RaisePropertyChanged("StrokeThickness", oldval, value);
			}
		}

		private bool _isExpanded;
		public bool IsExpanded
		{
			get
			{
				return this._isExpanded;
			}
			set
			{
				// Visible is derived from _isExpanded, so its old value is captured before the
				// change, and the notification names Visible rather than IsExpanded. An expanded
				// node reports Hidden, a collapsed one Visible.
				Visibility oldval = this.Visible;
				this._isExpanded = value;
				this.RaisePropertyChanged("Visible", oldval, this.Visible);
			}
		}

		public Visibility Visible
		{
			get
			{
				return this._isExpanded ? Visibility.Hidden : Visibility.Visible;
			}
		}
	}

	public class LinkData : GraphLinksModelLinkData<string, string>
	{
		private String _color = "Black";
		public String Color
		{
			get
			{
				return this._color;
			}
			set
			{
				if (this._color != value)
				{
					String oldval = this._color;
					this._color = value;
					this.RaisePropertyChanged("Color", oldval, value);
				}
			}
		}

		private double _strokeThickness = 1;
		public double StrokeThickness
		{
			get
			{
				return this._strokeThickness;
			}
			set
			{
				double oldval = this._strokeThickness;
				this._strokeThickness = value;
				this.RaisePropertyChanged("StrokeThickness", oldval, value);
			}
		}
	}

	public class SimpleComparer : IComparer<TreeVertex>
	{
		public int Compare(TreeVertex x, TreeVertex y)
		{
			return -1;
		}
	}

	public class ListBrushConverter : BooleanBrushConverter
	{
		public Brush NullBrush { get; set; }

		/// <summary>
		/// Compares the value's text case-sensitively: a bool true or the string "True" gives
		/// TrueBrush, "False" gives FalseBrush, and null or any other text, such as "true", gives
		/// NullBrush.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter,
			System.Globalization.CultureInfo culture)
		{
			string reallyTrue = value != null ? value.ToString() : null;
			if (reallyTrue == "True") return this.TrueBrush;
			if (reallyTrue == "False") return this.FalseBrush;
			return this.NullBrush;
		}
	}
}
