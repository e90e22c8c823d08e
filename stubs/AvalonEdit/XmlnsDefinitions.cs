// Stand-in for AvalonEdit's XML namespace map (AvalonEdit is not served by a registry for net48 here):
// XAML names the TextEditor by AvalonEdit's XML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]
