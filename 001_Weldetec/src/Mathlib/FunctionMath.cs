using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Globalization;
using Weldetec.Framework;
using Weldetec.Mathlib.Functions;

namespace Weldetec.Mathlib 
{
	/// <summary>
	/// Process-wide singleton caching sampled spherical Bessel splines keyed by the order l as
	/// text.
	/// </summary>
	public class FunctionLibrary
	{
		public const string SphericalBesselFileLocation = "SphericalBesselFunctions";
		ManualResetEvent _libraryLock;
		SplinePool _besselLibrary;
		string _functionLibraryLocation;

		static FunctionLibrary _instance = new FunctionLibrary();

		private FunctionLibrary()
		{
			_libraryLock = new ManualResetEvent(false);
			_besselLibrary = new SplinePool(SphericalBesselFileLocation);
			_libraryLock.Set();
		}

		public static FunctionLibrary Instance
		{
			get
			{
				return _instance;
			}
		}

		public IFileStreamProvider FileStreamProvider { get; set; }

		public void RegisterFunctionLibraryLocation(string functionLibraryLocation)
		{
			_functionLibraryLocation = functionLibraryLocation;
		}

		public string FunctionLibraryLocation
		{
			get
			{
				return _functionLibraryLocation;
			}
		}

		/// <summary>
		/// Loads the table for l on first request, then checks out a spline from the pool.
		/// </summary>
		public Spline CheckoutSphericalBesselFunction(int l)
		{
			string key = l.ToString();
			if(!_besselLibrary.HasSpline(key))
			{
				// Path is location\SphericalBesselFunctions\l.bdat, read in binary format.
				string fileName = string.Format("{0}\\{1}\\{2}.bdat", _functionLibraryLocation, SphericalBesselFileLocation, l);
				if(FileStreamProvider == null)
				{
					throw new System.InvalidOperationException(string.Format("Unable to access file {0} because no file provider is given", fileName));
				}
				else
				{
					Stream stream = FileStreamProvider.OpenReadableFile(fileName);
					Spline s = FunctionSerializer.Deserialize(stream, true);
					if(s != null)
						_besselLibrary.AddSplineData(key, s);
					else
						throw new ArgumentException(String.Format("The function library contains no entry for Bessel function with l={0}", l));
				}
			}
			return _besselLibrary.Checkout(key);
		}
		
		public void CheckinSphericalBesselFunction(int l, Spline besselFn)
		{
			_besselLibrary.Checkin(l.ToString(), besselFn);
		}
		
		public void LoadSphericalBesselFunctions(int[] lValues) {
			if(String.IsNullOrEmpty(_functionLibraryLocation))
				throw new WeldetecException("FunctionLibrary not initialized: Location of the function library not set");
			
			// Individual file names are built per task as fileLocation\l.bdat.
			string fileLocation = string.Format("{0}\\{1}", _functionLibraryLocation, SphericalBesselFileLocation);
			if(Instance.FileStreamProvider == null)
				throw new System.InvalidOperationException(string.Format("Unable to access {0} because no file provider is given", fileLocation));
			// Queue threadpool tasks to load each spline in parallel and wait for all to complete.
			List<BesselFunctionLibraryContext> contexts = new List<BesselFunctionLibraryContext>();
			// Each order gets its own context and thread-pool work item; duplicate l values load
			// the same file twice.
			foreach(int l in lValues) {
				BesselFunctionLibraryContext	context = new BesselFunctionLibraryContext();
				contexts.Add(context);
				context.BesselFileLocation = fileLocation;
				context.l = l;
				ThreadPool.QueueUserWorkItem(_LoadSphericalBessel, context);
			}
			// Wait for threads to complete and add to library
			foreach(BesselFunctionLibraryContext context in contexts) {
				// Wait for all tasks to complete
				context.Wait();
				if(context.BesselSpline == null)
					throw new ArgumentException(String.Format("The function library contains no entry for Bessel function with l={0}", context.l));
				// Add to function library
				_besselLibrary.AddSplineData(context.l.ToString(), context.BesselSpline);
			}
		}
		
		public static void GenerateSphericalBesselFiles(string functionLibraryDirectory, int lMax, double xMax, int nPeriodSamples)
		{		
			// Compute output parameters
			string fileDirectory = String.Format("{0}\\{1}", functionLibraryDirectory, SphericalBesselFileLocation);

			string fileLocationTemplate = "{0}\\{1}.bdat";
			
			// Queue threadpool tasks to output each spline.
			List<BesselFunctionLibraryContext> contexts = new List<BesselFunctionLibraryContext>();
			for(int l = 0; l <= lMax; l++)
			{
				// Create new context
				BesselFunctionLibraryContext context = new BesselFunctionLibraryContext();
				contexts.Add(context);
				context.BesselFileLocation = fileDirectory;
				context.nPeriodSamples = nPeriodSamples;
				context.lMax = lMax;
				context.xMax = xMax;
				// Each task gets its own Bessel instance because the instance caches its last
				// results in fields and cannot be shared across threads.
				context.BesselFunction = new Bessel();
				context.l = l;
				string file = String.Format(fileLocationTemplate, fileDirectory, l);
				// Overwrites the directory set above with the full file path for this order.
				context.BesselFileLocation = file;
				// Queue up the threadpool task
				ThreadPool.QueueUserWorkItem(_GenerateSphericalBessel, context);
			}
			// Wait for threads to complete
			foreach(BesselFunctionLibraryContext context in contexts) {
				// Wait for all tasks to complete
				context.Wait();
			}
		}
		
		// This function is run as a task in a thread
		static void _LoadSphericalBessel(Object context) {
			// Unpack the library context
			BesselFunctionLibraryContext	libraryContext = context as BesselFunctionLibraryContext;
			
			// Load the file from disk and save it in the library context
			string fileLocationTemplate = "{0}\\{1}.bdat";
			string actualFileLocation = String.Format(fileLocationTemplate, libraryContext.BesselFileLocation, libraryContext.l);
			try
			{
				Stream stream = Instance.FileStreamProvider.OpenReadableFile(actualFileLocation);
				libraryContext.BesselSpline = FunctionSerializer.Deserialize(stream, true);
			}
			catch(Exception)
			{
				// A missing spline is reported to the invoker by the null result
				libraryContext.BesselSpline = null;
			}
			finally
			{
				libraryContext.Complete();
				// Signal the invoker that we are finished
			}
		}
		
		// This function is run as a task in a thread	
		static void _GenerateSphericalBessel(Object context) {
			// Unpack the library context
			BesselFunctionLibraryContext libraryContext = context as BesselFunctionLibraryContext;
			string fileName = libraryContext.BesselFileLocation;
			double x0 = 0.0;
			double xMax = libraryContext.xMax;
			double nPeriodSamples = libraryContext.nPeriodSamples;
			// One period of two pi divided in nPeriodSamples
			double dx = (2.0*Math.PI)/nPeriodSamples;		
			int l = libraryContext.l;
			// Function to be serialized.
			Func<double,double> getValue = delegate(double x) {
				return libraryContext.BesselFunction.jl(l, x);
			};
			if(Instance.FileStreamProvider == null)
			{
				throw new System.InvalidOperationException(string.Format("Unable to access file {0} because no file provider is given", fileName));
			}
			else
			{
				Stream stream = Instance.FileStreamProvider.OpenWritableFile(fileName, true);
				// Serialize and save to binary file.
				FunctionSerializer.Serialize(getValue, stream, x0, xMax, dx, true);
				libraryContext.Complete();
				// Signal the invoker that we are finished
			}
		}
		
		// Used by the FunctionLibraryGenerator to easily generate new library files
		public static void GenerateSphericalBessel(string functionLibraryDirectory, int l, double x0, double xMax, double dx, bool binary)
		{	
			// Compute output parameters
			string fileLocationTemplate = "{0}\\{1}\\{2}.bdat";
			string fileName = string.Format(fileLocationTemplate, functionLibraryDirectory,SphericalBesselFileLocation, l);

			// Function to be serialized.
			Bessel besselFn = new Bessel();
			Func<double,double> getValue = delegate(double x) {
				return besselFn.jl(l, x);
			};
			// Serialize and save to file.
			if(Instance.FileStreamProvider == null)
			{
				throw new System.InvalidOperationException(string.Format("Unable to access file {0} because no file provider is given", fileName));
			}
			else
			{
				Stream stream = Instance.FileStreamProvider.OpenWritableFile(fileName, true);
				FunctionSerializer.Serialize(getValue, stream, x0, xMax, dx, true);
			}
		}
		
	}

	///<summary>Utlitity methods for list of values and Spline objects. This includes loading Spline data from TextReader and BinaryReader streams as well as
	///writing such data to TextWriter and BinaryWriter streams.</summary>
	/// <remarks>Spline files must contain no blank lines and no trailing whitespace, having all (X value, Y value) pairs, one per line.</remarks>
	public class FunctionSerializer
	{
		/// <summary>Serializes a function.</summary>
		/// <param name="f">The function to serialize</param>
		/// <param name="writer">A text stream to write the output to</param>
		/// <param name="x0">The lower bound for sampling the function</param>
		/// <param name="x1">The upper bound for sampling the function</param>
		/// <param name="dx">The sampling increment</param>
		public static void Serialize(Func<double,double> f, TextWriter writer, double x0, double x1, double dx)
		{
			// One more sample than whole steps fits, e.g. x0 = 0, x1 = 10, dx = 1 gives 11; the
			// callee then spaces them by (x1 - x0)/nSamples, so the last x is below x1.
			double nSamples = (int)((x1-x0)/dx) + 1;
			Serialize(f, writer, x0, x1, (int)nSamples);
		}

		/// <summary>Serializes a function and outputs the serialized data to a text writer.</summary>
		/// <param name="f">The function to serialize</param>
		/// <param name="writer">The text writer the text should be written to</param>
		/// <param name="x0">The start of the function sampling interval</param>
		/// <param name="x1">The end of the function sampling interval</param>
		/// <param name="nSamples">The number of samples to take across the sampling interval</param>
		public static void Serialize(Func<double,double> f, TextWriter writer, double x0, double x1, int nSamples)
		{
			if(f == null)
				throw new WeldetecException("FunctionSerializer error: No function to serialize");
			double dx = (x1-x0)/nSamples;
			for (int i = 0; i < nSamples; i++)
			{
				double x = x0 + dx*i;
				// Values are padded to 23 columns; Deserialize splits at the first space, so x
				// text must contain no space.
				writer.Write("{0,-23:G}", x.ToString("G", CultureInfo.InvariantCulture));
				writer.Write("{0,-23:G}", f(x).ToString("G", CultureInfo.InvariantCulture));
				writer.Write(Environment.NewLine);
			}
		}

		/// <summary>Serializes a function.</summary>
		/// <param name="f">The function to serialize</param>
		/// <param name="writer">A binary stream to write the output to</param>
		/// <param name="x0">The lower bound for sampling the function</param>
		/// <param name="x1">The upper bound for sampling the function</param>
		/// <param name="dx">The sampling increment</param>
		public static void Serialize(Func<double,double> f, BinaryWriter writer, double x0, double x1, double dx)
		{
			int nSamples = (int)((x1-x0)/dx) + 1;
			Serialize(f, writer, x0, x1, nSamples);
		}

		/// <summary>Serializes a function and outputs the serialized data to a binary writer.</summary>
		/// <param name="f">The function to serialize</param>
		/// <param name="writer">The binary writer the samples should be written to</param>
		/// <param name="x0">The start of the function sampling interval</param>
		/// <param name="x1">The end of the function sampling interval</param>
		/// <param name="nSamples">The number of samples to take across the sampling interval</param>
		public static void Serialize(Func<double,double> f, BinaryWriter writer, double x0, double x1, int nSamples)
		{
			if(f == null)
				throw new WeldetecException("FunctionSerializer error: No function to serialize");
			double dx = (x1-x0)/nSamples;
			// Sample count is written first as a 32-bit integer; the binary reader depends on this
			// order.
			writer.Write(nSamples);
			for (int i = 0; i < nSamples; i++)
			{
				double x = x0 + dx*i;
				writer.Write(x);
				writer.Write(f(x));
			}
		}

		/// <summary>Serializes a function and outputs the serialized data to a stream.</summary>
		/// <param name="f">The function to serialize</param>
		/// <param name="stream">The stream the data should be written to</param>
		/// <param name="x0">The start of the function sampling interval</param>
		/// <param name="x1">The end of the function sampling interval</param>
		/// <param name="nSamples">The number of samples to take across the sampling interval</param>
		/// <param name="binary">true if the data should be written using the binary format, false otherwise</param>
		public static void Serialize(Func<double,double> f, Stream stream, double x0, double x1, int nSamples, bool binary)
		{
			// Disposing the writer also closes the caller's stream.
			if(binary)
				using(BinaryWriter writer = new BinaryWriter(stream))
					Serialize(f, writer, x0, x1, nSamples);
			else
				using(TextWriter writer = new StreamWriter(stream))
					Serialize(f, writer, x0, x1, nSamples);
		}

		/// <summary>Serializes a function and outputs the serialized data to a stream.</summary>
		/// <param name="f">The function to serialize</param>
		/// <param name="stream">The stream the data should be written to</param>
		/// <param name="x0">The start of the function sampling interval</param>
		/// <param name="x1">The end of the function sampling interval</param>
		/// <param name="dx">The difference between one sample and the next (the data resolution)</param>
		/// <param name="binary">true if the data should be written using the binary format, false otherwise</param>
		public static void Serialize(Func<double,double> f, Stream stream, double x0, double x1, double dx, bool binary)
		{
			if(binary)
				using(BinaryWriter writer = new BinaryWriter(stream))
					Serialize(f, writer, x0, x1, dx);
			else
				using(TextWriter writer = new StreamWriter(stream))
					Serialize(f, writer, x0, x1, dx);
		}
	
		/// <summary>Deserializes a Spline from a TextReader. The first entry is the X value, the second the Y value.</summary>
		/// <param name="reader">The TextReader</param>
		/// <returns>The resulting spline</returns>
		public static Spline Deserialize(TextReader reader)
		{
			List<double> X = new List<double>();
			List<double> Y = new List<double>();
			char[] whitespace = new char[] {' '};
			string line;
			while((line = reader.ReadLine()) != null)
			{
				int iWhitespace = line.IndexOfAny(whitespace);
				// A line without a space gives -1 here and Substring throws.
				string xTxt = line.Substring(0,iWhitespace);
				string yTxt = line.Substring(iWhitespace + 1);
				double x = double.Parse(xTxt, System.Globalization.CultureInfo.InvariantCulture);
				double y = double.Parse(yTxt, System.Globalization.CultureInfo.InvariantCulture);
				X.Add(x);
				Y.Add(y);
			}
			Spline spline = new Spline(X.ToArray(), Y.ToArray());
			return spline;
		}

		/// <summary>Deserializes a Spline from a BinaryReader.</summary>
		/// <param name="reader">The BinaryReader</param>
		/// <returns>The resulting Spline</returns>
		public static Spline Deserialize(BinaryReader reader)
		{
			// Reads the count header, then interleaved x and y doubles.
			int nSamples = reader.ReadInt32();
			double[] X = new double[nSamples],
					 Y = new double[nSamples];
			for (int i = 0; i < nSamples; i++)
			{
				double x = reader.ReadDouble();
				double y = reader.ReadDouble();
				X[i] = x;
				Y[i] = y;
			}
			Spline spline = new Spline(X, Y);
			return spline;
		}

		/// <summary>Deserializes a Spline from a stream of data.</summary>
		/// <param name="stream">The stream</param>
		/// <param name="binary">true if the data is in a binary format, false otherwise</param>
		/// <returns>The resulting Spline</returns>
		public static Spline Deserialize(Stream stream, bool binary)
		{
			Spline spline;
			if(binary)
				using(BinaryReader reader = new BinaryReader(stream))
					spline = Deserialize(reader);
			else
				using(StreamReader reader = new StreamReader(stream))
					spline = Deserialize(reader);
			return spline;
		}
	}
}
