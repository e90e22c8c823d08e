/*
 * Reads three lists of shell rule results from the task context (axial hogging, axial sagging and
 * shear), casts each element to MCurvedCapacityModel, and stores the three cast lists under their
 * output keys. Each string property holds a context key rather than data. The error list is
 * fetched by key, appended to, and stored back under the same key. The three loops are independent
 * and identical, so a change to the conversion rule has to be made in all of them.
 */
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.MELVENIX;
using System;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.HULS_Tasks;

public class ConvertRpShells : Weldetec.TaskExecution.Task
{
    String _curvedAH = String.Empty;
    String _curvedAS = string.Empty;
    String _curvedShear = string.Empty;
    String _errorList = string.Empty;
    String _curvedCapHog = string.Empty;
    String _curvedCapSag = string.Empty;
    String _curvedCapShear = string.Empty;

    [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Undefined, "Curved_axial_hog")]
    public string Curved_axial_hog { get { return _curvedAH; } set { _curvedAH = value; } }
    [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Undefined, "Curved_axial_sag")]
    public string Curved_axial_sag { get { return _curvedAS; } set { _curvedAS = value; } }
    [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Undefined, "Curved_shear")]
    public string Curved_shear { get { return _curvedShear; } set { _curvedShear = value; } }
    [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "ErrorList")]
    public string ErrorList { get { return _errorList; } set { _errorList = value; } }
    [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "Curved_cap_hog")]
    public string Curved_cap_hog { get { return _curvedCapHog; } set { _curvedCapHog = value; } }
    [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "Curved_cap_sag")]
    public string Curved_cap_sag { get { return _curvedCapSag; } set { _curvedCapSag = value; } }
    [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "Curved_cap_shear")]
    public string Curved_cap_shear { get { return _curvedCapShear; } set { _curvedCapShear = value; } }
    
    protected override void ExecuteTask(IExecutionContext context)
    {
        base.ExecuteTask(context);

        // Each lookup uses as, so a missing key and a value of another list type both give null
        // and are handled the same way.
        MList<IRpShell> axialHogging = context[_curvedAH] as MList<IRpShell>;
        MList<IRpShell> axialSagging = context[_curvedAS] as MList<IRpShell>;
        MList<IRpShell> shearStrength = context[_curvedShear] as MList<IRpShell>;
        RuleErrorList errorList = context[_errorList] as RuleErrorList;

        // Conversion to capacity models
        MList<MCurvedCapacityModel> axialHoggingConverted = new();
        MList<MCurvedCapacityModel> axialSaggingConverted = new();
        MList<MCurvedCapacityModel> shearStrengthConverted = new();

        // Null rule results
        if (errorList != null)
        {
            // The early return needs all three inputs to be null; in that case the error is
            // recorded and no output key is written, while any single non-null input lets the task
            // continue.
            if (axialHogging == null && axialSagging == null && shearStrength == null)
            {
                errorList.AddError("All input arrays are zero in ConvertRpShells");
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
                        // Casting each element inside try keeps one bad entry from aborting the
                        // rest. For two hogging items where the first is not an
                        // MCurvedCapacityModel, one converted item remains and one message goes to
                        // the error list.
                        MCurvedCapacityModel tmp = (MCurvedCapacityModel)axialHogging[i];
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
                        MCurvedCapacityModel tmp = (MCurvedCapacityModel)axialSagging[i];
                        axialSaggingConverted.Add(tmp);
                    }
                    catch (Exception exception)
                    {
                        errorList.AddError(exception.Message);
                    }
                }
            }

            // Shear
            if (shearStrength != null)
            {
                for (int i = 0; i < shearStrength.Count; i++)
                {
                    try
                    {
                        MCurvedCapacityModel tmp = (MCurvedCapacityModel)shearStrength[i];
                        shearStrengthConverted.Add(tmp);
                    }
                    catch (Exception exception)
                    {
                        errorList.AddError(exception.Message);
                    }
                }
            }

            // The error list is stored back before the outputs, and all three outputs are written
            // no matter how many casts failed.
            context[_errorList] = errorList;
            context[_curvedCapHog] = axialHoggingConverted;
            context[_curvedCapSag] = axialSaggingConverted;
            context[_curvedCapShear] = shearStrengthConverted;
        }
        else
        {
            // With no error list there is nowhere to report problems, so the task only prints to
            // the console and leaves every output key unwritten.
            Console.WriteLine("Errorlist is null inside ConvertRpShells. No computations are done");
        }
    }
}
