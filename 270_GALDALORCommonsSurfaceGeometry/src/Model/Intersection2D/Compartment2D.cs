/*
 * Presents a 3D surface-geometry compartment as a 2D compartment that owns a list of 2D cells. The
 * mapping number and the reference are not stored here but read from and written to Compartment3D.
 * Without a 3D compartment they read as -1 and null, and writes to them are dropped. JSON
 * serialization goes through CellsJson instead of Cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

[Serializable]
public class Compartment2D : ICompartment2D
{
    private readonly List<ICell2D> _cells = new List<ICell2D>();
    private string _label = "";

    public Compartment2D(Compartment compartment3D)
    {
        Compartment3D = compartment3D;

        if (compartment3D != null)
        {
            CsisCompartment = compartment3D.CsisMapping;
        }
    }

    [JsonConstructor]
    public Compartment2D()
    {
    }

    [JsonIgnore]
    public IList<ICell2D> Cells => _cells;

    [JsonPropertyName("Cells")]
    public List<Cell2D> CellsJson
    {
        // Builds a new list on each read, and cells that are not Cell2D instances are left out of
        // the serialized form.
        get => _cells.OfType<Cell2D>().ToList();

        set
        {
            // Replaces the existing cells rather than appending, and a null value leaves the
            // compartment empty.
            _cells.Clear();
            if (value != null)
            {
                foreach (var c2D in value)
                {
                    _cells.Add(c2D);
                    // Points each incoming cell back to this compartment as its owner.
                    c2D.Compartment2D = this;
                }
            }
        }
    }

    public int CsisCompartment
    {
        get
        {
            if (Compartment3D != null)
            {
                return Compartment3D.CsisMapping;
            }

            // -1 means no 3D compartment is attached.
            return -1;
        }

        set
        {
            if (Compartment3D != null)
            {
                Compartment3D.CsisMapping = value;
            }
        }
    }

    [JsonIgnore]
    public object CsisReference
    {
        get => Compartment3D?.CsisReference;

        set
        {
            if (Compartment3D != null)
            {
                Compartment3D.CsisReference = value;
            }
        }
    }

    [JsonIgnore]
    public string Label { get => _label; set => _label = value; }

    /// <summary>
    /// Reference to the original surface geoemtry compartment
    /// </summary>
    public Compartment Compartment3D { get; set; }

    public bool IsOutside()
    {
        // Reports false when no 3D compartment is attached.
        if (Compartment3D != null && Compartment3D.IsOutside)
        {
            return true;
        }

        return false;
    }
}
