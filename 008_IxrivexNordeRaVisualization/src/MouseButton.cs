namespace Ixrivex.NordeRa.Visualization {

/// <summary>
/// Mouse button as the native input handlers pass it, cast straight from its int value.
/// </summary>
public enum MouseButton {
}

}
