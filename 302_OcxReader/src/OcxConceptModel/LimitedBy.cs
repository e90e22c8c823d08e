/*
 * Wraps the list of limiting objects for an item; the note requires one or more.
 */
using System.Collections.Generic;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class LimitedBy
{
    public List<LimitingObject> LimitingObjects { get; set; }        // 1. loads
}
