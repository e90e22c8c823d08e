namespace GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain
{
    /// <summary>
    /// Incremental PID speed controller held in static state, so only one controller exists per
    /// process. Integral, PreviousError and LastValue must be reset before each new run.
    /// </summary>
    public static class PidController
    {
        #region region for PID control

        /// <summary>
        /// Time step for PID control
        /// </summary>
        public static double TimeStep { set; get; }

        /// <summary>
        /// The set point of pid controller.
        /// </summary>
        public static double TargetValue { set; get; }

        /// <summary>
        /// Previous error between setpoint value and output value.
        /// </summary>
        public static double PreviousError { set; get; }

        /// <summary>
        /// Accumulating the errors.
        /// </summary>
        public static double Integral { set; get; }

        /// <summary>
        /// Record the value calculated by pid controller.
        /// </summary>
        public static double LastValue { set; get; }

        public static double Kp { set; get; }
        public static double Ki { set; get; }
        public static double Kd { set; get; }

        /// <summary>
        /// The output is accumulated: each call adds the PID terms to the previous output rather
        /// than replacing it. TimeStep must be non-zero, or the derivative divides by zero.
        /// </summary>
        public static double PidOutput()
        {
            double error = TargetValue - LastValue;
            Integral = Integral + error * TimeStep; // Error integration
            double derivative = (error - PreviousError) / TimeStep; // Error differentiation
            LastValue = LastValue + Kp * error + Ki * Integral + Kd * derivative;
            PreviousError = error;
            return LastValue;
        }
        #endregion
    }
}
