/*
 * Shows modal error dialogs, each titled "Error defining node" with a single OK button, for three
 * node-modelling failures: an equal node already on the same panel, a snap that would create a
 * circular dependency, and a missing intersection with the snap panel. Two of the messages are
 * also public constants, so other code can use the same text.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public static class ShowNodeModellingMessageBox
    {
        public const string EqualNodeOnSamePanelExistsError = "Another node on the same panel already exists on this position. Changes will not be applied";
        public const string IntersectionWithSnapPanelNotFoundErrorMessage = "Intersection with snap panel not found";

        public static void EqualNodeOnSamePanelExists()
        {
            V20MessageBox.Show(ShowNodeModellingMessageBox.EqualNodeOnSamePanelExistsError, "Error defining node", V20MessageBoxButton.OK, V20MessageBoxImage.Error);
        }

        public static void CircularDependencyDetected()
        {
            V20MessageBox.Show("Cannot snap node to object because it would create a circular " +
                    "dependency in the model.", "Error defining node", V20MessageBoxButton.OK, V20MessageBoxImage.Error);
        }

        public static void IntersectionWithSnapPanelNotFound()
        {
            V20MessageBox.Show(ShowNodeModellingMessageBox.IntersectionWithSnapPanelNotFoundErrorMessage, "Error defining node", V20MessageBoxButton.OK, V20MessageBoxImage.Error);
        }
    }
}
