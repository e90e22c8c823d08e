using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Model
{
    /// <summary>
    /// A node of the report element tree; a null Children marks a leaf.
    /// </summary>
    [System.Serializable()]
	public class GenericWordReportElement{
		
	public bool IsPage { get; set; }

	public bool IsSelected { get; set; }
	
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
}
}
