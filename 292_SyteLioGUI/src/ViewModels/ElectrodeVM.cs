/*
 * Wraps an Electrode model object for binding, so its mesh location can be edited either as
 * "element:node" text or as a global node ID. Both setters check the input against the mesh in
 * DataStore.Instance and write ElementID and ElementNode straight into ModelElectrode. Each setter
 * raises change notifications for the other view, so the two stay in step. Invalid input is logged
 * and leaves the electrode unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using SyteLio.GUI.DataAccess;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Iccp;
using SyteLio.Interfaces;
using FrazerNash.Utilities.Wpf.MvvM;

namespace SyteLio.GUI.ViewModels
{
	public class ElectrodeVM : ObservableObject, ISelectable
	{
		private static readonly ILogger logger = LoggingManager.GetLogger(typeof(ElectrodeVM));

		public Electrode ModelElectrode { get; set; }

		private bool selected;
		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				selected = value;
				OnPropertyChanged(() => Selected);
			}
		}

		public string ElNodeText
		{
			get
			{
				// Pads the element ID to six characters, right-aligned, then adds the 1-based
				// local node index; for example, element 42 node 3 gives "    42:3".
				return string.Format(GlobalConstants.DefaultCulture, "{0,6}:{1,1}", ElementID, ElementNode);
			}
			set
			{
				// Exactly one colon is required, and int.Parse accepts surrounding spaces, so the
				// padded text from the getter parses back to the same values.
				string[] x = value.Split(':');
				if (x.Count() != 2)
				{
					logger.Warning($"Element:Node {value} invalid.");
					return;
				}
				int e, n;
				try
				{
					e = int.Parse(x[0], GlobalConstants.DefaultCulture);
					n = int.Parse(x[1], GlobalConstants.DefaultCulture);
				}
				catch (FormatException)
				{
					logger.Warning($"Element:Node {value} invalid.");
					return;
				}

				if (e <= 0 || n <= 0)
				{
					logger.Warning($"Element:Node {value} invalid.");
					return;
				}

				if (!DataStore.Instance.MeshData.Elements.ContainsKey(e))
				{
					logger.Warning($"Element ID {e} not found in current mesh.");
					return;
				}

				// ElementNode counts from 1, so n may equal NumberOfNodes but may not exceed it.
				if (DataStore.Instance.MeshData.Elements[e].NumberOfNodes < n)
				{
					logger.Warning($"Element ID {e} does not have {n} nodes.");
					return;
				}

				ElementID = e;
				ElementNode = n;
				OnPropertyChanged(() => ElNodeText);
				OnPropertyChanged(() => NodeID);
			}
		}

		private int ElementID
		{
			get
			{
				return ModelElectrode.ElementID;
			}
			set
			{
				ModelElectrode.ElementID = value;
			}
		}

		private int ElementNode
		{
			get
			{
				return ModelElectrode.ElementNode;
			}
			set
			{
				ModelElectrode.ElementNode = value;
			}
		}

		public int NodeID
		{
			get
			{
				// An ElementID of 0 marks an electrode with no location yet; it reports node 0
				// without touching the mesh.
				if (ModelElectrode.ElementID == 0)
				{
					return 0;
				}
				try
				{
					// ElementNode is 1-based, so one is subtracted before indexing NodeIDs; for
					// example, ElementNode 3 reads NodeIDs[2].
					return DataStore.Instance.MeshData.Elements[ModelElectrode.ElementID].NodeIDs[ModelElectrode.ElementNode - 1];
				}
				catch (ArgumentOutOfRangeException ae)
				{
					logger.Trace(ae.Message);
					logger.Warning($"ElementID:NodeID combination {ModelElectrode.ElementID}:{ModelElectrode.ElementNode} is invalid");
					return 0;
				}
				catch (KeyNotFoundException ke)
				{
					logger.Trace(ke.Message);
					logger.Warning($"Element ID {ModelElectrode.ElementID} not found in current mesh.");
					return 0;
				}
			}
			set
			{
				// Comparing with the current NodeID first means re-entering the same node changes
				// nothing and raises no notifications.
				if (value != NodeID)
				{
					List<int> es;
					if (DataStore.Instance.MeshData.ElementsWithNodeX.TryGetValue(value, out es))
					{
						// Only the first element listed for the node is used, so a node shared by
						// several elements is always stored against that element.
						int eid = es[0];

						List<int> L = DataStore.Instance.MeshData.Elements[eid].NodeIDs;

						bool found = false;
						int inid = 0;
						for (; inid < L.Count; inid++)
						{
							if (L[inid] == value)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							logger.Warning($"Node ID {value} is not a valid Node ID");
							return;
						}

						ModelElectrode.ElementID = eid;
						// The zero-based loop index is stored as a 1-based node position to match
						// the getter.
						ModelElectrode.ElementNode = inid + 1;
						OnPropertyChanged(() => NodeID);
						OnPropertyChanged(() => ElNodeText);
					}
					else
					{
						logger.Warning($"Node ID {value} is not a valid Node ID");
					}
				}
			}
		}

		public ElectrodeVM(Electrode electrode)
		{
			ModelElectrode = electrode;
			selected = false;
		}


	}
}
