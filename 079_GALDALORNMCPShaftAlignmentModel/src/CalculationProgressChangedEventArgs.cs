/*
 * Carries the message text and message type of a calculation progress event, and neither can
 * change after construction. One constructor maps its bool to Error when true and Information when
 * false, while the other takes any ProgressMessageType directly.
 */
using System;

using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class CalculationProgressChangedEventArgs : EventArgs
    {
        private readonly string _m;
        private readonly ProgressMessageType _progressMessagetype;

        public ProgressMessageType ProgressMessagetype
        {
            get { return _progressMessagetype; }
        }

        public CalculationProgressChangedEventArgs(string message, bool errors)
        {
            _m = message;
            if (errors)
                _progressMessagetype = ProgressMessageType.Error;
            else
                _progressMessagetype = ProgressMessageType.Information;
        }

        public CalculationProgressChangedEventArgs(string message, ProgressMessageType progressMessageType)
        {
            _m = message;
            _progressMessagetype = progressMessageType;
        }

        public string Message
        {
            get { return _m; }
        }
    }
}
