using System.Runtime.CompilerServices;

// The explorer's import screen lists the calculation files as this part's data converter does (NMCPCalculation).
[assembly: InternalsVisibleTo("075_GALDALORNMCPExplorer")]
[assembly: InternalsVisibleTo("075_GALDALORNMCPExplorer.Tests")]
