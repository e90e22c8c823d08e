/*
 * Reads a cross-section, an optional damage list and a ship from the execution context, using the
 * three string properties as keys, and passes them to RunCreateHgObjects.
 */
using System.Collections.Generic;
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks;

public class CreateHgObjects : Weldetec.TaskExecution.Task
{
    [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "CrossSection")]
    public string CrossSection { get; set; }

    [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "DamageList")]
    public string DamageList { get; set; }

    [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "Ship")]
    public string Ship { get; set; }

    protected override void ExecuteTask(IExecutionContext context)
    {
        base.ExecuteTask(context);

        // Each "as" cast gives null when the stored object is of another type, and such nulls are
        // passed on unchecked.
        var crossSection = context[this.CrossSection] as MCrossSection;
        List<HgDamage> damages = null;
        // A null or empty DamageList skips the lookup, so damages stays null.
        if (!string.IsNullOrEmpty(this.DamageList))
        {
            damages = context[this.DamageList] as List<HgDamage>;
        }
        var ship = context[this.Ship] as GALDALOR.Nauticus.Hull.Model.Ship;

        // A new generator is created on every execution.
        var taskWrapper = new CreateHgObjects_Generator();
        taskWrapper.RunCreateHgObjects(crossSection, damages, ship);
    }
}
