/*
 * Document header metadata held as plain strings, including the timestamp, which is kept unparsed.
 * Only TimeStamp and Name are marked required; the other fields may be null.
 */
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class DocumentHeader
{
    public string TimeStamp { get; set; }      // Timestamp 1..1
    public string Name { get; set; }      // string 1..1
    public string Author { get; set; }      // string 0..1
    public string Organization { get; set; }      // string 0..1
    public string ApplicationVersion { get; set; }      // string 0..1
    public string OriginatingSystem { get; set; }      // string 0..1
    public string Documentation { get; set; }      // string 0..1
}
