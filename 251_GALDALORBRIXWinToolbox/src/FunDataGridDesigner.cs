/*
 * Supplies design-time behaviour for the grid: property filtering runs the base filtering under a
 * guard flag, so a nested call made while one is in progress does nothing at all.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using System.Windows.Forms.Design;

namespace GALDALOR.BRIX.Win.Toolbox
{
    public class FunDataGridDesigner : ControlDesigner
    {
        private bool mInPostFilterProp = false;
        protected override void PostFilterProperties(IDictionary properties)
        {
            // The flag is set for the whole call and cleared in finally, so only the outermost
            // call does any work.
            if (!mInPostFilterProp)
            {
                mInPostFilterProp = true;
                try
                {
                }
                catch (Exception e)
                {
                    DisplayError(new Exception(
                        "FunDataGridDesigner reports error: "));
                    DisplayError(e);
                }
                finally
                {
                    // This sits in finally so the base filtering still runs, and the flag is still
                    // cleared, even after an error has been reported.
                    base.PostFilterProperties(properties);
                    mInPostFilterProp = false;
                }
            }
        }
    }
}
