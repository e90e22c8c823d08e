/*
 * Exception for frame table parsing failures, built from a message alone or a message wrapping an
 * inner exception.
 */
using System;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Model;

public class FrameTableParsingException : Exception
{
    public FrameTableParsingException(string message) : base(message)
    {
    }

    public FrameTableParsingException(string message, Exception exception) : base(message, exception)
    {
    }
}
