/*
 * Wraps each value of the position enumeration in an object with a localized display name, and
 * keeps one shared list of these wrappers, built the first time PositionList is read.
 * GetPositionFromList returns the instance held in that shared list, so it is the same object as
 * the matching item taken from the list.
 */
using System.Collections.ObjectModel;
namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers
{
    /// <summary>
    /// Helper class that provides all the position information
    /// </summary>
    public class Position
    {
        // Enumeration Position
        public enum EPosition
        {
            /// <summary>
            /// Values start at 1, so the enumeration's default 0 is not a member.
            /// </summary>
            UnprotectedFronts = 1,
            SidesProtectedFronts = 2,
            AftEndAbaft = 3,
            AftEndForward = 4
        }

        private static ObservableCollection<Position> _positionList;
        public static ObservableCollection<Position> PositionList
        {
            get
            {
                if (_positionList == null)
                {
                    _positionList = new ObservableCollection<Position>();
                    // Enum.GetValues yields members in ascending value order, so the list holds
                    // four positions, from UnprotectedFronts to AftEndForward.
                    foreach (EPosition e in System.Enum.GetValues(typeof(EPosition)))
                    {
                        _positionList.Add(new Position(e));
                    }
                }
                return _positionList;
            }
        }

        public static Position GetPositionFromList(EPosition ePositionType)
        {
            foreach (Position position in PositionList)
            {
                if (position.Value == ePositionType)
                    return position;
            }

            // Only an undefined value, such as a cast 0 or 7, reaches this null.
            return null;
        }

        public Position(EPosition position)
        {
            Value = position;
            // Values under 1, such as (EPosition)0, are raised to UnprotectedFronts; values above
            // 4 are kept as given, and their Name is null.
            if (Value < EPosition.UnprotectedFronts)
            {
                Value = EPosition.UnprotectedFronts;
            }
        }

        public EPosition Value { get; set; }

        public string Name
        {
            get
            {
                switch (Value)
                {
                    case EPosition.UnprotectedFronts:
                        return Properties.Resources.TX_UnprotectedFronts;

                    case Position.EPosition.SidesProtectedFronts:
                        return Properties.Resources.TX_SidesProtectedFronts;

                    case Position.EPosition.AftEndAbaft:
                        return Properties.Resources.TX_AftEndAbaft;

                    case Position.EPosition.AftEndForward:
                        return Properties.Resources.TX_AftEndForward;
                }

                return null;
            }
        }
    }
}
