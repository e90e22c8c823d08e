/*
 * Turns on point picking through the event aggregator. EnablePointPicker subscribes to
 * PointPickerModeChanged and then announces Normal mode with itself as sender. The handler ignores
 * its own announcement and drops the subscription once another sender reports mode None.
 */
using GALDALOR.Commons.Plugin.Messages;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateGirderClickViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Kept so the subscription can be removed when picking ends; each EnablePointPicker call
        /// overwrites it.
        /// </summary>
        SubscriptionToken _pointToken;
        public CreateGirderClickViewModel()
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        }

        public void EnablePointPicker()
        {
            _pointToken = _eventAggregator.Subscribe<PointPickerModeChanged>(message => PointPickerModeChanged(message));
            _eventAggregator.Publish(new PointPickerModeChanged { Sender = this, Mode = PointPickerMode.Normal });
        }

        private void PointPickerModeChanged(PointPickerModeChanged message)
        {
            if (Equals(message.Sender, this)) return;

            if (message.Mode == PointPickerMode.None)
            {
                _eventAggregator.Unsubscribe(_pointToken);
            }
        }
    }
}
