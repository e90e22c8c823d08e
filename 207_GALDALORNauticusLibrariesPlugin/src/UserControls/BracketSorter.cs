/*
 * Orders BracketTemplate objects for a non-generic sort. Items with the same Group1Text are
 * ordered by Group2Text and then by mId. Items whose Group1Text differs are ordered by
 * mBracketType.
 */
#region Using

using System;
using System.Collections;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

#endregion Using

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    internal class BracketSorter : IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            var t1 = x as BracketTemplate;
            if (t1 != null)
            {
                var t2 = y as BracketTemplate;
                if (t2 != null)
                    if (t1.Group1Text == t2.Group1Text)
                    {
                        var p = String.Compare(t1.Group2Text, t2.Group2Text);
                        if (p != 0)
                            return p;
                        return t1.mId.Value.CompareTo(t2.mId);
                    }
                    else
                    {
                        return t1.mBracketType.CompareTo(t2.mBracketType);
                    }
            }
            // Reached when either argument is not a BracketTemplate, so such pairs compare as
            // equal.
            return 0;
        }

        #endregion IComparer Members
    }
}
