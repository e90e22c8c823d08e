/*
 * Holds the range, accuracy, step limits, chosen method and step statistics that BasicODESolver
 * reads and writes around a run. New settings default to AdaptiveRungeKutta, with the range,
 * minimum step and counts all zero.
 */
namespace Weldetec.Mathlib {
    public class IntegrationSettings {
        double _hTrial;
        bool _hTrialSet = false;
        double _eps;
        double _hMin;
        double _x1;
        double _x2;
        int _nMaxSteps; // number of steps to threshold integration
        IntegrationMethod _method;

        // outer loop counts for statistical info
        public int nok;
        public int nbad;

        internal IntegrationSettings(int maxNumberOfSteps, double accuracy) {
            _eps = accuracy;
            _nMaxSteps = maxNumberOfSteps;
            _hTrial = 0.0;
            _hMin = 0.0;
            nok = nbad = 0;
            _hTrialSet = false;
            _x2 = _x1 = 0.0;
            _method = IntegrationMethod.AdaptiveRungeKutta;
        }

        public double x2 { get { return _x2; } set { _x2 = value; } }
        public double x1 { get { return _x1; } set { _x1 = value; } }
        
        public int nMaxStep { get { return _nMaxSteps; } set { _nMaxSteps = value; } }


        public double hTrial {
            // Until a value is assigned, the trial step is the range split into nMaxStep steps:
            // x1=0, x2=10 and 10000 steps give 0.001. After any assignment the stored value is
            // used, whatever the range.
            get { return _hTrialSet ? _hTrial : (_x2 - _x1)/_nMaxSteps; }
            set { _hTrial = value; _hTrialSet = true; }
        }

        public double hMin { get { return _hMin; } set { _hMin = value; } }

        public double eps { get { return _eps; } set { _eps = value; } }

        public IntegrationMethod Method { get { return _method; } set { _method = value; } }

    }

}
