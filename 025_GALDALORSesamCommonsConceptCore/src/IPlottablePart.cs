/*
 * Lets a part of a plot be shown or hidden.
 */
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public interface IPlottablePart
    {
        bool IsVisible { get; set; }
    }
}
