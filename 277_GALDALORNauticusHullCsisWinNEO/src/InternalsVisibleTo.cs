using System.Runtime.CompilerServices;

// The tests drive the internal frame number control.
[assembly: InternalsVisibleTo("277_GALDALORNauticusHullCsisWinNEO.Tests")]
