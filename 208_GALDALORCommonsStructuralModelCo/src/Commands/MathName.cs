// Math is System.Math here, not the geometry class of the DynamicGeometry figure library that some files import.
global using Math = System.Math;
