/*
 * An attribute whose Value MTableBuilder copies into a string column's UseUtf8Encoding flag.
 */
using System;
namespace GALDALOR.Nauticus.Hull.Basis
{
    public class UTF8EncodingAttribute : Attribute
    {
        public bool Value { get; protected set; }
    }
}
