using FrazerNash.Utilities.Wpf.MvvM;


namespace SyteLio.GUI.ViewModels
{
	/// <summary>
	/// A class to calculate the value for the coating parameter in the mesh data based on the three coating parameters a + bt.
	/// t is the coating age in years.
	/// </summary>
	public class CoatingCalculator : ObservableObject
	{
		private double a;
		public double A
		{
			get
			{
				return a;
			}
			set
			{
				// CoatingFactor is derived, so each input setter also signals that it changed.
				a = value;
				OnPropertyChanged(() => A);
				OnPropertyChanged(() => CoatingFactor);
			}
		}

		private double b;
		public double B
		{
			get
			{
				return b;
			}
			set
			{
				b = value;
				OnPropertyChanged(() => B);
				OnPropertyChanged(() => CoatingFactor);
			}
		}

		private double age;
		public double Age
		{
			get
			{
				return age;
			}
			set
			{
				age = value;
				OnPropertyChanged(() => Age);
				OnPropertyChanged(() => CoatingFactor);
			}
		}

		/// <summary>
		/// Coating factor is A + B·Age, e.g. A 0.02, B 0.01 and Age 10 years give 0.12.
		/// </summary>
		public double CoatingFactor
		{
			get
			{
				return A + B * Age;
			}
		}

		public CoatingCalculator()
		{
			A = 0;
			B = 0;
			Age = 0;
		}

	}

}
