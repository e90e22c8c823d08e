using System;

namespace OBBEBEX.One.Graphics
{
    public enum MouseButton
    {
        None,
        Left,
        Middle,
        Right
    }

    /// <summary>
    /// Keyboard modifiers held during a gesture; they combine as flags.
    /// </summary>
    [Flags]
    public enum ModifierKeys
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4
    }

    /// <summary>
    /// How a selection changes the current selection.
    /// </summary>
    public enum SelectionModifier
    {
        Set,
        Add,
        Subtract,
        Toggle
    }

    /// <summary>
    /// Whether a rectangle hit test takes models it touches or only models it encloses.
    /// </summary>
    public enum RectangleHitMode
    {
        Enclosed,
        Partial
    }

    /// <summary>
    /// Rectangle hit mode of a selection drag; Automatic picks it from the drag direction.
    /// </summary>
    public enum RectangleSelectionMode
    {
        Automatic,
        Partial,
        Enclosed
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }
}
