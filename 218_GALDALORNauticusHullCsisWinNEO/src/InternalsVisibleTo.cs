using System.Runtime.CompilerServices;

// The tests drive the internal multi-edit helpers of the load editor.
[assembly: InternalsVisibleTo("218_GALDALORNauticusHullCsisWinNEO.Tests")]
