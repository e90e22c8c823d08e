using System.Runtime.CompilerServices;

// The import dialog's view model is internal, as the calculation files it lists (089's NMCPCalculation) are.
[assembly: InternalsVisibleTo("075_GALDALORNMCPExplorer.Tests")]
