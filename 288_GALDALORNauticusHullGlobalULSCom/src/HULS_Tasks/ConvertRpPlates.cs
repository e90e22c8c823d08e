/*
 * Copies two lists of plate rule results out of the task context, casts each element to
 * MClassNote301CapacityModel, and writes the cast lists back under two output keys. The string
 * properties hold context keys, not data, and the error list key is read as input and then written
 * back. A failed cast is logged for that element and does not stop the task, and no work happens
 * without an error list.
 */
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.MELVENIX;
using System;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.HULS_Tasks;

public class ConvertRpPlates : Weldetec.TaskExecution.Task
{
    String _CN301_AH = String.Empty;
    String _CN301_AS = string.Empty;
    String _errorList = string.Empty;
    String _CN301_cap_hog = string.Empty;
    String _CN301_cap_sag = string.Empty;

    [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Undefined, "CN301_axial_hog")]
    public string CN301_axial_hog { get { return _CN301_AH; } set { _CN301_AH = value; } }
    [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Undefined, "CN301_axial_sag")]
    public string CN301_axial_sag { get { return _CN301_AS; } set { _CN301_AS = value; } }
    [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "ErrorList")]
    public string ErrorList { get { return _errorList; } set { _errorList = value; } }
    [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "CN301_cap_hog")]
    public string CN301_cap_hog { get { return _CN301_cap_hog; } set { _CN301_cap_hog = value; } }
    [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "CN301_cap_sag")]
    public string CN301_cap_sag { get { return _CN301_cap_sag; } set { _CN301_cap_sag = value; } }

    protected override void ExecuteTask(IExecutionContext context)
    {
        base.ExecuteTask(context);

        // The as operator gives null when the key is absent or holds another type, so a wrongly
        // set key looks like missing input instead of throwing.
        MList<IRpPlate> axialHogging = context[_CN301_AH] as MList<IRpPlate>;
        MList<IRpPlate> axialSagging = context[_CN301_AS] as MList<IRpPlate>;
        RuleErrorList errorList = context[_errorList] as RuleErrorList;

        // Conversion to capacity models
        MList<MClassNote301CapacityModel> axialHoggingConverted = new();
        MList<MClassNote301CapacityModel> axialSaggingConverted = new();

        // Null rule results
        if (errorList != null)
        {
            // The task stops early only when both inputs are null, and then it writes neither
            // output key; a single null input just leaves its output empty.
            if (axialHogging == null && axialSagging == null)
            {
                errorList.AddError("All input arrays are zero in ConvertRpPlates");
                context[_errorList] = errorList;
                return;
            }

            // Axial hogging
            if (axialHogging != null)
            {
                for (int i = 0; i < axialHogging.Count; i++)
                {
                    try
                    {
                        // A failed cast is logged and the element is skipped. With three inputs
                        // where the second is another type, the output holds two items and one
                        // error is added. A null element passes the cast and is added as null.
                        MClassNote301CapacityModel tmp = (MClassNote301CapacityModel)axialHogging[i];
                        axialHoggingConverted.Add(tmp);
                    }
                    catch (Exception exception)
                    {
                        errorList.AddError(exception.Message);
                    }
                }
            }

            // Axial sagging
            if (axialSagging != null)
            {
                for (int i = 0; i < axialSagging.Count; i++)
                {
                    try
                    {
                        MClassNote301CapacityModel tmp = (MClassNote301CapacityModel)axialSagging[i];
                        axialSaggingConverted.Add(tmp);
                    }
                    catch (Exception exception)
                    {
                        errorList.AddError(exception.Message);
                    }
                }
            }

            // Outputs are written even when some elements failed, so later tasks see partial lists
            // alongside the recorded errors.
            context[_errorList] = errorList;
            context[_CN301_cap_hog] = axialHoggingConverted;
            context[_CN301_cap_sag] = axialSaggingConverted;
        }
        else
        {
            // Without an error list this task writes none of its output keys.
            Console.WriteLine("Errorlist is null inside ConvertRpPlates. No computations are done");
        }
    }
}
