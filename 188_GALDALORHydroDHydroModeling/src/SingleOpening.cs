using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
	/// <summary>
	///   A short cylindrical tube placed in the hull or wall of a tank.
	///   This tube allows communication with compartments of the ship.
	/// </summary>
	[RequiredParent(typeof(Openings))]
	public class SingleOpening : Concept, IOpening
	{
		private Position3D _position;
		private int? _connectedCompartmentNumber;

		/// <summary>XML deserialization constructor.</summary>
		public SingleOpening() { }

		/// <summary>Creates an instance of the Opening class.</summary>
		public SingleOpening(CompositeConcept parent, string name)
			: base(parent, name)
		{
			// New openings start at the origin, pointing along X, visible; the parameterless
			// constructor leaves these fields at their defaults.
			_position = new Position3D(0, 0, 0);
			_direction = new Vector3D(1, 0, 0);
			_visible = true;
		}

		/// <summary>
		/// Opening position, in global model coordinates.
		/// </summary>
		[Browsable(false)]
		[Scriptable]
		public Position3D Position
		{
			get { return _position; }
			set
			{
				var oldValue = _position;
				if (SetValue(ref _position, value, "Position", PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults))
				{
					OnPositionChanged(oldValue, value);
				}
			}
		}

		/// <summary>
		/// Global point position X component
		/// </summary>
		[XmlIgnore]
		public Length PositionX
		{
			get { return Position.X; }
			set { Position = new Position3D(value, Position.Y, Position.Z); }
		}

		/// <summary>
		/// Global point position Y component
		/// </summary>
		[XmlIgnore]
		public Length PositionY
		{
			get { return Position.Y; }
			set { Position = new Position3D(Position.X, value, Position.Z); }
		}

		/// <summary>
		/// Global position Z component
		/// </summary>
		[XmlIgnore]
		public Length PositionZ
		{
			get { return Position.Z; }
			set { Position = new Position3D(Position.X, Position.Y, value); }
		}

		#region Compartment Connectivity

		/// <summary>
		///   The compartments that the opening can be connected to.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public IEnumerable<CompartmentInformation> CompartmentInformations
		{
			get
			{
				var compartmentInformations = new List<CompartmentInformation>();
				var compartmentModel = GetCompartmentModel();

				if (compartmentModel != null)
				{
					compartmentInformations.AddRange(compartmentModel.Compartments.Select(c => new CompartmentInformation(c.LoadCaseNumber, c.CompartmentName)));
				}

				// Empty is always appended last, so the selection list always offers "not
				// connected", even with no compartment model.
				compartmentInformations.Add(CompartmentInformation.Empty);
				return compartmentInformations;
			}
		}

		#endregion Compartment Connectivity


		[Browsable(false)]
		[XmlIgnore]
		public string ConnectedCompartmentsInfo
		{
			// Shows an empty string when the stored number matches no listed compartment.
			get { return Connected?.ToString() ?? string.Empty; }
		}

		/// <summary>
		///   The connected compartment that the opening allows communication with.
		/// </summary>
		[ItemsSourceProperty("CompartmentInformations")]
		[XmlIgnore]
		public CompartmentInformation Connected
		{
			// Resolves the stored number against the current compartments; a null number maps to
			// Empty, and a number no compartment holds gives null.
			get { return CompartmentInformations.FirstOrDefault(c => c.LoadCaseNumber == ConnectedCompartmentNumber); }
			set
			{
				// Only the load case number is stored, so selecting Empty or null clears the
				// connection.
				ConnectedCompartmentNumber = value?.LoadCaseNumber;
				RaisePropertyChanged("Connected");
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public IEnumerable<int> LoadCaseNumbers
		{
			get
			{
				// Yields zero or one load case number, depending on whether a compartment is
				// connected.
				return ConnectedCompartmentNumber != null ? new[] { ConnectedCompartmentNumber.Value } : new int[] { };
			}
		}

		[Browsable(false)]
		[Scriptable]
		[DataMember]
		public int? ConnectedCompartmentNumber
		{
			get { return _connectedCompartmentNumber; }
			set
			{
				// Connected is derived from this number, so it is raised again whenever the number
				// actually changes.
				if (SetValue(ref _connectedCompartmentNumber, value, PropertyChangedFlags.AffectsResults, "ConnectedCompartmentNumber"
				))
				{
					RaisePropertyChanged("Connected");
				}
			}
		}

		#region Reader interface

		[XmlIgnore]
		[Browsable(false)]
		string IOpening.Id
		{
			get { return GetConceptPath(); }
		}

		#endregion Reader interface

		protected override void RaiseRenderRequest(bool isChildRequest = false)
		{
			// The render request goes to the parent Openings, which draws all openings; without
			// such a parent nothing is requested.
			if (GetParent() is Openings openingsConcept)
			{
				this.GetEventAggregator()?.Publish(new RenderRequestMessage(openingsConcept, true));
			}
		}

		protected override bool Ignore(object upstreamDependency, string propertyName)
		{
			// Permeability changes do not affect openings, so they do not trigger updates through
			// the compartment model dependency.
			if (upstreamDependency is Compartment && propertyName is ("ActualPermeability" or "Permeability"))
			{
				return true;
			}

			if (upstreamDependency is Permeability)
			{
				return true;
			}

			return false;
		}

		protected override IEnumerable<object> GetDependencies()
		{
			// May yield null when the opening has no hydro model ancestor or that model has no
			// compartment model.
			yield return GetCompartmentModel();
		}

		private CompartmentModel GetCompartmentModel()
		{
			return GetAncestor<HydroModel>()?.GetCompartmentModel();
		}

		/// <summary>
		/// Position property changed event handler.
		/// </summary>
		/// <param name="oldValue">Old opening position.</param>
		/// <param name="value">New opening position.</param>
		private void OnPositionChanged(Position3D oldValue, Position3D value)
		{
			RaisePropertyChanged("PositionX");
			RaisePropertyChanged("PositionY");
			RaisePropertyChanged("PositionZ");
		}

		/// <summary>
		/// Type of the opening, can be unprotected, weather tight or water tight.
		/// </summary>
		[DataMember]
		[Scriptable]
		public OpeningType OpeningType
		{
			get { return _openingType; }
			set { SetValue(ref _openingType, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults, "OpeningType"); }
		}


		/// <summary>
		/// Indicates if the opening's visible in the 3D view.
		/// </summary>
		[DataMember]
		[Scriptable]
		public bool Visible
		{
			get { return _visible; }
			set { SetValue(ref _visible, value, PropertyChangedFlags.AffectsRender, "Visible"); }
		}

		/// <summary>
		/// The direction (axis) of the opening(the direction of the vector).
		/// </summary>
		[DataMember]
		[Scriptable]
		public Vector3D Direction
		{
			get { return _direction; }
			set { SetValue(ref _direction, value, PropertyChangedFlags.AffectsRender, "Direction"); }
		}

		private OpeningType _openingType;
		private bool _visible;
		private Vector3D _direction;
	}
}
