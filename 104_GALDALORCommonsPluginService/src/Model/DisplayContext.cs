/*
 * Holds the view cases on offer and the one selected; both selectors search the list in order, and
 * neither property is serialized.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Service.Model
{
	public class DisplayContext
	{
		[XmlIgnore]
		public List<IViewCase> ViewCases
		{
			get { return _viewCases; }
			set { _viewCases = value; } 
		}

		[XmlIgnore]
		public IViewCase SelectedViewCase { get; set; }

		List<IViewCase> _viewCases = new List<IViewCase>();

		public DisplayContext()
		{
			SelectedViewCase = null;
		}

		public void SetDefaultViewCase(string category)
		{
			// There is no fallback here: if the category has no default, the selection becomes
			// null.
			SelectedViewCase = ViewCases.FirstOrDefault(viewCase => viewCase.IsDefault && viewCase.CategoryEquals(category));
		}

		public void SetSelectedViewCase(string displayName)
		{
			// An unknown name falls back to the first view case, and an empty list leaves the
			// selection null.
			SelectedViewCase = ViewCases.FirstOrDefault(viewCase => viewCase.DisplayName == displayName) ?? ViewCases.FirstOrDefault();
		}
	}
}
