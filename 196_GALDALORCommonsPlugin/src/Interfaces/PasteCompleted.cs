/*
 * Declares a callback receiving the copy-pasteable object once a paste completes.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public delegate void PasteCompleted(ICopyPasteable toPaste);
}
