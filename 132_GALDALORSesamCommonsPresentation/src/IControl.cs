/*
 * Contract for identified ribbon items that build a WPF control for a RibbonBehavior and react to
 * removal.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public interface IControl
    {
        string Id { get; }
        Control CreateControl(RibbonBehavior ribbonBehavior);
        void OnRemoving(RibbonBehavior ribbonBehavior);
    }
}
