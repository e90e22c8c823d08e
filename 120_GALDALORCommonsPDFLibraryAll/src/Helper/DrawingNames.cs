// The canvas draws with WPF shapes and computes with System.Math; the DynamicGeometry figure library, imported for
// its settings, holds figures and a geometry class of the same names.
global using Ellipse = System.Windows.Shapes.Ellipse;
global using Polyline = System.Windows.Shapes.Polyline;
global using Math = System.Math;
