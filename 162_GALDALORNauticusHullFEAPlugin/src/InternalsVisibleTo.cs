using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("162_GALDALORNauticusHullFEAPlugin.Tests")]
