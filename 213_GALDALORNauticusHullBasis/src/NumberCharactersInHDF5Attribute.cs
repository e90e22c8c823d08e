/*
 * An attribute whose Value MTableBuilder copies into a string column's HDF5 character count.
 */
using System;
namespace GALDALOR.Nauticus.Hull.Basis
{
    public class NumberCharactersInHDF5Attribute : Attribute
    {
        public int Value { get; protected set; }
    }
}
