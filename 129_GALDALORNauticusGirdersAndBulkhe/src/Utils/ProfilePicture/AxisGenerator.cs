/*
 * Builds the tick entries shown along one axis of a profile picture: it picks a power-of-ten unit
 * size, then runs each tick-mark generator in order over one shared list. Generate runs once from
 * the constructor and may be called again. It sets CurrentSizeOfUnit before the generators run,
 * and each generator receives this instance, so they can see the new unit. The result refills the
 * same AxisSource list rather than replacing it, and change notifications follow.
 */
namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    using System;
    using System.Collections.Generic;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;
    using log4net;

    public class AxisGenerator : Observable, IAxisGenerator
    {
        /// <summary>
        /// Smallest rescaled span, measured past AxisStart, that one tenth of a candidate unit must
        /// still cover for CalculateSizeOfUnit to step down to that smaller unit.
        /// </summary>
        private const int DefaultMinimalTickDistance = 7;

        private static readonly ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IAxisGeneratorSource _axisGeneratorSource;
        private readonly IProfilePictureUnitAdapter _profileViewParameters;
        private readonly IList<ITickMarksGenerator> _rulerTickMarksGenerators;
        private ObservableList<AxisEntry> _axisSource;
        private double _currentSizeOfUnit;

        public AxisGenerator(
            IProfilePictureUnitAdapter profileViewParameters,
            IAxisGeneratorSource axisGeneratorSource,
            IList<ITickMarksGenerator> tickMarksGenerators)
        {
            if (profileViewParameters == null)
            {
                throw new ArgumentNullException("profileViewParameters");
            }

            if (axisGeneratorSource == null)
            {
                throw new ArgumentNullException("axisGeneratorSource");
            }

            this._profileViewParameters = profileViewParameters;
            this._axisGeneratorSource = axisGeneratorSource;
            // tickMarksGenerators must not be null, since Generate, called below, enumerates it.
            this._rulerTickMarksGenerators = tickMarksGenerators;

            _axisSource = new ObservableList<AxisEntry>();

            Generate();
        }

        public ObservableList<AxisEntry> AxisSource
        {
            get
            {
                return this._axisSource;
            }

            private set
            {
                this._axisSource = value;
                this.RaisePropertyChanged("AxisSource");
            }
        }

        public double CurrentSizeOfUnit
        {
            get
            {
                return _currentSizeOfUnit;
            }
            set
            {
                _currentSizeOfUnit = value;
                RaisePropertyChanged(nameof(CurrentSizeOfUnit));
            }
        }

        public void Generate()
        {
            CurrentSizeOfUnit = CalculateSizeOfUnit();

            IList<AxisEntry> tickEntries = new List<AxisEntry>();

            foreach (var tickGenerator in _rulerTickMarksGenerators)
            {
                try
                {
                    tickGenerator.Generate(this, _axisGeneratorSource, _profileViewParameters, tickEntries);
                }
                catch(Exception ex)
                {
                   // A failing generator ends the pass. AxisSource keeps its previous entries and
                   // the entries gathered so far are dropped, although CurrentSizeOfUnit has
                   // already been changed and announced.
                   Log.Debug("Exception generating axis marks.", ex);
                   return;
                }
            }

            // Clearing and refilling keeps the same ObservableList instance, so anything bound to
            // it stays attached.
            _axisSource.Clear();

            foreach (var axisEntry in tickEntries)
            {
                _axisSource.Add(axisEntry);
            }

            // Hack: if there are three elements, then two of them have exactly the same value as there
            // are only two lines pr axis{Y/X}, remove the center one
            if (_axisSource != null && 3 == _axisSource.Count)
            {
                _axisSource.RemoveAt(1);
            }

            this.RaisePropertyChanged("AxisSource");
            RaisePropertyChanged(nameof(CurrentSizeOfUnit));
        }

        private double CalculateSizeOfUnit()
        {
            // Starts one decade below the total length: for a length of 2500, Log10 gives 3.398,
            // minus 1 is 2.398, and the ceiling is 3.
            var exponent = (int)Math.Ceiling(Math.Log10(_axisGeneratorSource.GetTotalLength(_profileViewParameters.AxisType)) - 1.0);

            // Steps down a decade while the next smaller power of ten still rescales to at least
            // DefaultMinimalTickDistance past AxisStart. For example, at exponent 3 it tests 100
            // and moves to exponent 2 if 100 rescales to 7 or more past the axis start.
            while (_profileViewParameters.RescaleDistance(Math.Pow(10.0, exponent - 1)) - _profileViewParameters.AxisStart >= DefaultMinimalTickDistance)
            {
                exponent--;
            }

            return Math.Pow(10.0, exponent);
        }
    }
}
