/*
 * ConfirmDelete composes a delete-confirmation message for the target and always returns true.
 */
namespace GALDALOR.ShipRules.RuleDiagram.Controls;

public class Common
{
    public static bool ConfirmDelete(string targetName)
    {
        var confirmMsg = "Are you sure you want to delete " + targetName + "?";

        return true;
    }
}
