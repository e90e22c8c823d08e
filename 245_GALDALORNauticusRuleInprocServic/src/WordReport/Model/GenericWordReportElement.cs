using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Model
{
    /// <summary>
    /// A node of the report element tree; a null Children marks a leaf.
    /// </summary>
    [System.Serializable()]
	public class GenericWordReportElement{
		
	public bool IsPage { get; set; }

	public bool? IsSelected { get; set; }
	
	/// <summary>
	/// A nullable flag that GenericWordReportContent sets to true for result-status elements.
	/// </summary>
	public bool? IsSelectedPlot
	{
		get;
		set;
	}

	public string Name { get; set; }

	public List<GenericWordReportElement> Children { get; set; }
	
	public int BimResCode { get; set; }

	public int BimResIndex { get; set; }

	public bool IsSummary { get; set; }

	public GenericWordReportElement(string name, bool hasResultTable, bool hasResultPlot, List<GenericWordReportElement> children,
		GenericWordReportElement parent, CalculationResult calculationResult, ICommand openCommand)
	{
		Name = name;
		HasResultTable = hasResultTable;
		HasResultPlot = hasResultPlot;
		Children = children;
		Parent = parent;
		CalculationResult = calculationResult;
		OpenCommand = openCommand;
	}

	public bool HasResultTable { get; set; }

	public bool HasResultPlot { get; set; }

	public GenericWordReportElement Parent { get; set; }

	public CalculationResult CalculationResult { get; set; }

	/// <summary>
	/// Opens the result node of this element, so that its plot can be taken.
	/// </summary>
	[NonSerialized]
	private ICommand _openCommand;
	public ICommand OpenCommand { get { return _openCommand; } set { _openCommand = value; } }

	/// <summary>
	/// The picture taken of this element's plot; empty when it has none.
	/// </summary>
	public string PlotFile { get; set; }

	/// <summary>
	/// The names from the top element down to this one, separated by '|' (frame, group, table).
	/// </summary>
	public string Path => Parent == null ? Name : Parent.Path + "|" + Name;

	/// <summary>
	/// A summary element or one without children is a leaf; otherwise the leaves of its children, in order.
	/// </summary>
	public List<GenericWordReportElement> Leaves =>
		Children == null || !Children.Any() || IsSummary
			? new List<GenericWordReportElement> { this }
			: Children.SelectMany(c => c.Leaves).ToList();
}
}
