namespace GALDALOR.Nauticus.Hull.Calculations
{
    using GALDALOR.Nauticus.Hull.Basis;
    using System;

    public class CalcResultEvent : EventArgs
    {
        private int _resultStatus;
        private string _resultDescription;
        private LMessage[] _msgLog;

        /// <summary>
        /// CalcResultEvent constructor.
        /// </summary>
        /// <param name="resultStatus">The result stausas reported in ResultValue in result start up XML file.</param>
        /// <param name="resultDescription">The result stausas reported in ResultDescription in result start up XML file.</param>
        /// <param name="messageLog">The message log from calculation.</param>
        public CalcResultEvent(int resultStatus, string resultDescription, LMessage[] messageLog)
        {
            _resultStatus = resultStatus;
            _resultDescription = resultDescription;
            _msgLog = messageLog;
        }

        public int ResultStatus { get { return _resultStatus; } }

        public string ResultDescription { get { return _resultDescription; } }
        public LMessage[] MessageLog { get { return _msgLog; } }

        /// <summary>
        /// Only status values 1, 8 and 9 count as success; every other value, including 0, is an
        /// error.
        /// </summary>
        public bool IsErrorStatus
        {
            get
            {
                bool retValue = true;      // Default, no valid result

                switch (_resultStatus)
                {
                    case 1:
                    case 8:
                    case 9:
                        retValue = false;    // Result OK!
                        break;
                }
                return retValue;
            }
        }
    }
}
