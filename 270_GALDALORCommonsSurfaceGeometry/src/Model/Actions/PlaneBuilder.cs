/*
 * Keeps a plane defined by three points whose nine coordinates come from length parameters, and
 * rebuilds it when the data flow reports a change. The nine-parameter constructor stores the
 * parameters in order: param1 to param3 give P1, param4 to param6 give P2, and param7 to param9
 * give P3. CreatePlane then builds the points and adds each parameter as a reference. The
 * name-only constructor leaves every parameter null, so they must be set before CreatePlane or
 * PerformAction runs. Plane always returns the same PlaneObject, and only its points are replaced,
 * so holders of that object see the new coordinates.
 */
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Actions
{
    public class PlaneBuilder : IDataFlowSource, IDataFlowTarget
    {
        public string Name;
        private IDataFlowEntry _dataFlowEntry;

        public LengthParameter param1 { get; set; }
        public LengthParameter param2 { get; set; }
        public LengthParameter param3 { get; set; }
        public LengthParameter param4 { get; set; }
        public LengthParameter param5 { get; set; }
        public LengthParameter param6 { get; set; }
        public LengthParameter param7 { get; set; }
        public LengthParameter param8 { get; set; }
        public LengthParameter param9 { get; set; }

        /// <summary>
        /// Created once and never replaced; only P1, P2 and P3 are reassigned.
        /// </summary>
        private PlaneObject _plane = new PlaneObject();

        public PlaneObject Plane
        {
            get { return _plane; }
        }

        public PlaneBuilder(string name)
        {
            Name = name;
            if (DataFlowService.Service != null)
                DataFlowService.Service.Register("Geometry", name, this);
        }

        public PlaneBuilder(string name,
                            LengthParameter lp1,
                            LengthParameter lp2,
                            LengthParameter lp3,
                            LengthParameter lp4,
                            LengthParameter lp5,
                            LengthParameter lp6,
                            LengthParameter lp7,
                            LengthParameter lp8,
                            LengthParameter lp9)
        {
            Name = name;
            // Registration comes before CreatePlane, so any entry assigned during registration is
            // already present when UpdateRelations adds the references.
            if (DataFlowService.Service != null)
                DataFlowService.Service.Register("Geometry", name, this);
            param1 = lp1;
            param2 = lp2;
            param3 = lp3;
            param4 = lp4;
            param5 = lp5;
            param6 = lp6;
            param7 = lp7;
            param8 = lp8;
            param9 = lp9;
            CreatePlane();
        }

        public void CreatePlane()
        {
            // Coordinates are read in meters; for example, param1 to param3 of 1, 0 and 0 m give
            // P1 at (1, 0, 0).
            _plane.P1 = new PointObject(param1.Value.ValueInMeter,
                                        param2.Value.ValueInMeter,
                                        param3.Value.ValueInMeter);

            _plane.P2 = new PointObject(param4.Value.ValueInMeter,
                                       param5.Value.ValueInMeter,
                                       param6.Value.ValueInMeter);

            _plane.P3 = new PointObject(param7.Value.ValueInMeter,
                                       param8.Value.ValueInMeter,
                                       param9.Value.ValueInMeter);
            // Adds all nine parameters as references through AddReference, which does nothing
            // while no DataFlowEntry is assigned.
            UpdateRelations();
        }

        public void UpdateRelations()
        {
            AddReference(param1);
            AddReference(param2);
            AddReference(param3);
            AddReference(param4);
            AddReference(param5);
            AddReference(param6);
            AddReference(param7);
            AddReference(param8);
            AddReference(param9);
        }

        #region IDataFlowSource Members

        [XmlIgnore]
        public IDataFlowEntry DataFlowEntry
        {
            get { return _dataFlowEntry; }
            set { _dataFlowEntry = value; }
        }

        public void NotifyChanged()
        {
            // Requires DataFlowEntry to be assigned; there is no null check here.
            DataFlowEntry.NotifyChanged(this);
        }

        #endregion

        #region IDataFlowTarget Members

        public void AddReference(IDataFlowSource source)
        {
            // References added while no entry is assigned are dropped and are not queued for
            // later.
            if (DataFlowEntry != null)
                DataFlowEntry.AddReference(source);
        }

        /// <summary>
        /// Noen har meldt om noe nytt, oppdater informasjon over alle referanseobjektene.
        /// </summary>
        /// <param name="sourceArray">Alle objektene som har referert til dette objektet</param>
        public void PerformAction(IDataFlowSource[] sourceArray)
        {
            // Rebuilds the same three points as CreatePlane but does not add the references again,
            // so repeated notices do not register the parameters twice; sourceArray is not read.
            _plane.P1 = new PointObject(param1.Value.ValueInMeter,
                                        param2.Value.ValueInMeter,
                                        param3.Value.ValueInMeter);

            _plane.P2 = new PointObject(param4.Value.ValueInMeter,
                                       param5.Value.ValueInMeter,
                                       param6.Value.ValueInMeter);

            _plane.P3 = new PointObject(param7.Value.ValueInMeter,
                                       param8.Value.ValueInMeter,
                                       param9.Value.ValueInMeter);
        }

        #endregion
    }
}
