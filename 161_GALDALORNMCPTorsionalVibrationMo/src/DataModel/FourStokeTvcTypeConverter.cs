/*
 * Decides whether an empirical-method excitation object in the property grid accepts converted
 * input: it accepts unless the object belongs to a diesel engine with "4" strokes.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    internal sealed class FourStokeTvcTypeConverter : Unit.TvcTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            // Do nothing if it is not a Diesel engine.
            var engine = context.Instance as DieselEngine.ExcitationDataEmpiricalMethod;
            if (engine == null)
            {
                return false;
            }

            // Do nothing if the diesel engine is not a 4-stroke
            DieselEngine rotationalElm = null; 
            // Finds the engine owning this excitation data by matching EmpiricalMethod Oid across
            // every diesel engine in the current model; if several match, the last one wins.
            var elements = TvcDataModel.Current.GetElements<DieselEngine>();
            for (int i = 0; i < elements.Count; i++)
            {
                var elm = elements[i] as DieselEngine;
                if (elm != null && elm.EmpiricalMethod.Oid == engine.Oid)
                    rotationalElm = elm;
            }
               
            // If no owning engine is found, input stays accepted.
            if (rotationalElm != null && rotationalElm.NumberOfStrokes == "4")
            {
                return false;
            }
            return true;
        }
    }
}
