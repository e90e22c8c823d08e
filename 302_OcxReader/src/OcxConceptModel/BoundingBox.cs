/*
 * Box given by Min and Max points; each instance gets a new Guid at construction, exposed
 * read-only afterwards.
 */
using System;
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class BoundingBox
{
    public BoundingBox()
    {
        Guid = Guid.NewGuid();
    }

    public Point3D Min { get; set; }
    public Point3D Max { get; set; }
    public Guid Guid { get; }
}
