/*
 * Migrates saved project data from the 8 format to the 9 format, with one XML document per
 * analysis module. Gear rating data is restructured in place: the five numbered load case classes
 * are moved into one "_loadcaseData" class that holds an "_items" array. Torsional vibration data
 * is rebuilt from scratch. The old mass-elastic system records and the layout nodes are read into
 * dictionaries keyed by old OIDs and IDs, turned into a new TvcDataModel and linked together. That
 * model is then serialized to a temp file and reloaded as the returned document. The other modules
 * return their documents unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using LoadCase = GALDALOR.NMCP.TorsionalVibration.Model.DataModel.LoadCase;
using Propeller = GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Propeller;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
	/// <summary>
	/// Implements the 8-to-9 step of IDataConvertService and holds no fields. All working state of
	/// a conversion lives in locals. The exceptions are the static TvcDataModel.Current and
	/// TvcDataModelHelper.IsSerializing, which ConvertTorsionalVibration sets while it builds the
	/// new model.
	/// </summary>
	public class DataConvertService8to9 : IDataConvertService
	{
		/// <summary>
		/// Changes the given document in place and returns the same instance; a null document is
		/// returned as is. The restructuring runs only when the version property is missing or
		/// starts with "8.". Running it again on converted output changes nothing, because
		/// "_loadcase1" has been renamed and is no longer found.
		/// </summary>
		public XmlDocument ConvertGearRating(XmlDocument doc)
		{
			if (doc == null)
			{
				return doc;
			}
			var version = string.Empty;
			// The version is read only from the first Property under the root Data element, and
			// only when that node's first attribute is Name="_version". A version stored anywhere
			// else leaves the string empty, and the check below treats an empty version like an
			// 8.x file. The path expects at least one such Property to exist.
			var firstChild = doc.SelectSingleNode("/Data/Property[1]");
			if (firstChild.Attributes.Count != 0)
			{
				XmlAttribute item = firstChild.Attributes[0];
				if (item.Name == "Name" && item.Value == "_version")
				{
					version = firstChild.InnerText;
				}
			}
			// Examples: "8.3.1" and "" both restructure the document, while "9.0" leaves it
			// untouched and returns it as given.
			if (string.IsNullOrEmpty(version) || version.StartsWith("8."))
			{
				// Each numbered load case is searched for anywhere in the document by its Name
				// attribute, and the first match for each name is used.
				XmlNode loadCase1Node = doc.SelectSingleNode("//Class[@Name='_loadcase1']");
				XmlNode loadCase2Node = doc.SelectSingleNode("//Class[@Name='_loadcase2']");
				XmlNode loadCase3Node = doc.SelectSingleNode("//Class[@Name='_loadcase3']");
				XmlNode loadCase4Node = doc.SelectSingleNode("//Class[@Name='_loadcase4']");
				XmlNode loadCase5Node = doc.SelectSingleNode("//Class[@Name='_loadcase5']");
				// The parent of _loadcase1 is taken as the container for all five. Without a
				// _loadcase1 node the parent stays null and nothing changes, even if
				// higher-numbered nodes exist. The other four are removed through this same
				// parent, so they are expected to be its direct children.
				XmlNode parentNode = null;
				if (loadCase1Node != null)
				{
					parentNode = loadCase1Node.ParentNode;
				}
				if (parentNode != null)
				{
					if (loadCase1Node != null)
					{
						// The Name attribute is renamed to "_items" only when it is the node's
						// first attribute. The node is then detached from the old parent so it can
						// be re-parented under the new array; the four blocks below do the same
						// for load cases 2 to 5.
						if (loadCase1Node.Attributes.Count != 0 && loadCase1Node.Attributes[0].Name == "Name")
						{
							loadCase1Node.Attributes[0].Value = "_items";
						}
						parentNode.RemoveChild(loadCase1Node);
					}
					if (loadCase2Node != null)
					{
						if (loadCase2Node.Attributes.Count != 0 && loadCase2Node.Attributes[0].Name == "Name")
						{
							loadCase2Node.Attributes[0].Value = "_items";
						}
						parentNode.RemoveChild(loadCase2Node);
					}
					if (loadCase3Node != null)
					{
						if (loadCase3Node.Attributes.Count != 0 && loadCase3Node.Attributes[0].Name == "Name")
						{
							loadCase3Node.Attributes[0].Value = "_items";
						}
						parentNode.RemoveChild(loadCase3Node);
					}
					if (loadCase4Node != null)
					{
						if (loadCase4Node.Attributes.Count != 0 && loadCase4Node.Attributes[0].Name == "Name")
						{
							loadCase4Node.Attributes[0].Value = "_items";
						}
						parentNode.RemoveChild(loadCase4Node);
					}
					if (loadCase5Node != null)
					{
						if (loadCase5Node.Attributes.Count != 0 && loadCase5Node.Attributes[0].Name == "Name")
						{
							loadCase5Node.Attributes[0].Value = "_items";
						}
						parentNode.RemoveChild(loadCase5Node);
					}
					// Builds <Class Name="_loadcaseData"><Array Name="_items"/></Class> and moves
					// the renamed nodes into the array in order 1 to 5, skipping any that are
					// absent. For example, with load cases 1, 2 and 4 present, the array holds
					// three Class elements, all named "_items", in that order.
					XmlElement cLoadCaseDataNode = doc.CreateElement("Class");
					XmlAttribute loadCaseDataAttr = doc.CreateAttribute("Name");
					loadCaseDataAttr.Value = "_loadcaseData";
					cLoadCaseDataNode.Attributes.SetNamedItem(loadCaseDataAttr);
					XmlElement loadCaseDataItemsArrayNode = doc.CreateElement("Array");
					XmlAttribute loadCaseDataItemsArrayAttr = doc.CreateAttribute("Name");
					loadCaseDataItemsArrayAttr.Value = "_items";
					loadCaseDataItemsArrayNode.Attributes.SetNamedItem(loadCaseDataItemsArrayAttr);
					cLoadCaseDataNode.AppendChild(loadCaseDataItemsArrayNode);
					if (loadCase1Node != null)
					{
						loadCaseDataItemsArrayNode.AppendChild(loadCase1Node);
					}
					if (loadCase2Node != null)
					{
						loadCaseDataItemsArrayNode.AppendChild(loadCase2Node);
					}
					if (loadCase3Node != null)
					{
						loadCaseDataItemsArrayNode.AppendChild(loadCase3Node);
					}
					if (loadCase4Node != null)
					{
						loadCaseDataItemsArrayNode.AppendChild(loadCase4Node);
					}
					if (loadCase5Node != null)
					{
						loadCaseDataItemsArrayNode.AppendChild(loadCase5Node);
					}
					// The new class is appended as the last child of the original parent, not at
					// the old position, so it follows any siblings that came after the old load
					// case nodes.
					parentNode.AppendChild(cLoadCaseDataNode);
				}
			}
			return doc;
		}

		/// <summary>
		/// Builds a new torsional vibration model from the old DSMassElasticSystem records in
		/// oldDoc and returns a newly loaded document; oldDoc itself is not changed. docTVC only
		/// supplies drawing positions for inertia nodes. If either input is null, or no
		/// DSMassElasticSystem node exists, oldDoc is returned unchanged. Numbers are read with
		/// double.Parse and int.Parse in the current culture, so a missing or malformed required
		/// value throws and aborts the conversion. Dictionary indexers throw KeyNotFoundException
		/// when a reference points at an OID that was never registered.
		/// </summary>
		public XmlDocument ConvertTorsionalVibration(XmlDocument oldDoc, XmlDocument docTVC)
		{
			if (oldDoc == null || docTVC == null)
			{
				return oldDoc;
			}
			// The new model becomes the static current model before any element is created. The
			// later branch search passes TvcDataModel.Current, so it works on this model. The
			// serializing flag is raised here and lowered again only just before saving.
			var newModel = new TvcDataModel();
			TvcDataModelHelper.IsSerializing = true;
			var newUnitsys = new TvcUnitSystem(newModel, new UnitService());
			TvcDataModel.Current = newModel;
			// Exactly one operating mode is created. Every converted load case is placed in it,
			// and the load-case-dependent properties later point back to it through its Oid.
			var operatingMode = new OperatingMode() { Name = "New operating mode" };
			newModel.AddOperatingMode(operatingMode);

			#region data collections

			// allElements maps old C_OID values to new objects, except that the diesel engine and
			// viscous damper are stored under their rGroup OID so groups can find them. nodesDic
			// maps old mass IDs to inertia elements, stiffnessDic maps shaft IDs to stiffness
			// elements, and connectionDic maps "originMassID,destinationMassID" to the stiffness
			// joining them. groupDic maps a group OID to its members, pitchDic maps each propeller
			// to its MCR speed, and mode1 maps "loadcaseOid,elementOid" to a power setting.
			var allElements = new Dictionary<string, TvcObject>();
			var nodesDic = new Dictionary<string, TvcObject>();
			var stiffnessDic = new Dictionary<string, TvcObject>();
			var pitchDic = new Dictionary<Propeller, double>();
			var connectionDic = new Dictionary<string, TvcObject>();
			var groupDic = new Dictionary<string, List<TvcObject>>();
			var mode1 = new Dictionary<string, OperatingModeDependentProperties>();

			#endregion data collections

			// SelectNodes is evaluated relative to the document node, so DSMassElasticSystem must
			// be the root element for anything below to be found.
			var oldMassElasticSystemNodeList = oldDoc.SelectNodes("DSMassElasticSystem");
			if (oldMassElasticSystemNodeList == null || oldMassElasticSystemNodeList.Count == 0)
			{
				return oldDoc;
			}

			//CPower
			var oldPowerNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CLoadDefDieselEngine");
			bool isConstTorqueLoad = false;
			bool isVarTorqueLoad = false;
			// Only the first CLoadDefDieselEngine is read. Its two torque flags decide the load
			// case type set further down. The power percent becomes a fraction; for example, "85"
			// gives a PowerSetting of 0.85, stored under "loadcaseOid,groupOid" so it can be
			// attached to the engine afterwards.
			if (oldPowerNodeList != null && oldPowerNodeList.Count != 0)
			{
				XmlNode oldPowerNode = oldPowerNodeList[0];
				var powerPitch = XmlUtility.GetValueString(oldPowerNode.SelectSingleNode("mPitchPercent"), true);
				var powerPowerPercent = XmlUtility.GetValueString(oldPowerNode.SelectSingleNode("mPowerPercent"), true);
				var powerLoadCase = XmlUtility.GetValueString(oldPowerNode.SelectSingleNode("rLoadcase"), true);
				var powerGroup = XmlUtility.GetValueString(oldPowerNode.SelectSingleNode("rGroup"), true);
				string powerOid = XmlUtility.GetValueString(oldPowerNode.SelectSingleNode("C_OID"));
				var powerConstTorqueLoad = XmlUtility.GetValueString(oldPowerNode.SelectSingleNode("mConstantTorqueLoad"), true);
				var powerVarTorqueLoad = XmlUtility.GetValueString(oldPowerNode.SelectSingleNode("mVariableTorqueLoad"), true);
				// The flags are compared with the exact lowercase text "true"; any other spelling
				// leaves them false.
				if (powerConstTorqueLoad == "true")
				{
					isConstTorqueLoad = true;
				}
				if (powerVarTorqueLoad == "true")
				{
					isVarTorqueLoad = true;
				}
				var loadcaseDependencyProp = new OperatingModeDependentProperties
				{
					PowerSetting = double.Parse(powerPowerPercent) / 100
				};
				// Dictionary.Add throws ArgumentException if two load definitions produce the same
				// combined key.
				mode1.Add(GetCombinedKey(powerLoadCase, powerGroup), loadcaseDependencyProp);
			}
			// Pitch defaults to 1.0 when no CLoadDefPropeller exists. Otherwise the percent is
			// divided by 100; for example, "75" gives 0.75. Every propeller converted later
			// receives this single value as its PitchPercent.
			var pitch = 1.0;
			var oldPitchNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CLoadDefPropeller");
			if (oldPitchNodeList != null && oldPitchNodeList.Count != 0)
			{
				XmlNode oldPitchNode = oldPitchNodeList[0];
				var pitchPitch = XmlUtility.GetValueString(oldPitchNode.SelectSingleNode("mPitchPercent"), true);
				var pitchPowerPercent = XmlUtility.GetValueString(oldPitchNode.SelectSingleNode("mPowerPercent"), true);
				var pitchLoadCase = XmlUtility.GetValueString(oldPitchNode.SelectSingleNode("rLoadcase"), true);
				var pitchMass = XmlUtility.GetValueString(oldPitchNode.SelectSingleNode("rMass"), true);
				string pitchOid = XmlUtility.GetValueString(oldPitchNode.SelectSingleNode("C_OID"));
				pitch = double.Parse(pitchPitch) / 100;
				var loadcaseDependencyPitch = new OperatingModeDependentProperties
				{
					PowerSetting = double.Parse(pitchPowerPercent) / 100
				};
				// The second key half is the old rMass OID. At the end it is looked up in
				// allElements, and the setting attaches only if it resolves to an Inertia or a
				// DieselEngine.
				mode1.Add(GetCombinedKey(pitchLoadCase, pitchMass), loadcaseDependencyPitch);
			}
			var oldConstantNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CLoadDefCommonEngine");
			if (oldConstantNodeList != null && oldConstantNodeList.Count != 0)
			{
				XmlNode oldConstantNode = oldConstantNodeList[0];
				var constantIsMaster = XmlUtility.GetValueString(oldConstantNode.SelectSingleNode("mIsMaster"), true);
				var constantIsDriver = XmlUtility.GetValueString(oldConstantNode.SelectSingleNode("mIsDriver"), true);
				var constantPowerPercent = XmlUtility.GetValueString(oldConstantNode.SelectSingleNode("mPowerPercent"), true);
				var constantLoadCase = XmlUtility.GetValueString(oldConstantNode.SelectSingleNode("rLoadcase"), true);
				var constantSingleMass = XmlUtility.GetValueString(oldConstantNode.SelectSingleNode("rSingleMass"), true);
				string constantOid = XmlUtility.GetValueString(oldConstantNode.SelectSingleNode("C_OID"));
				var loadcaseDependencyConstant = new OperatingModeDependentProperties
				{
					PowerSetting = double.Parse(constantPowerPercent) / 100
				};
				// The common engine setting uses the same percent-to-fraction rule and the same
				// key scheme, pairing the load case with rSingleMass.
				mode1.Add(GetCombinedKey(constantLoadCase, constantSingleMass), loadcaseDependencyConstant);
			}
			var oldLoadcaseNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CLoadcase");
			if (oldLoadcaseNodeList != null && oldLoadcaseNodeList.Count != 0)
			{
				// Only the first CLoadcase is converted, so the model gets one load case. Speeds
				// are copied as parsed, with no unit scaling. The load case is registered under
				// its C_OID, which the first half of every mode1 key must match.
				XmlNode oldLoadcaseNode = oldLoadcaseNodeList[0];
				var loadcaseCaseId = XmlUtility.GetValueString(oldLoadcaseNode.SelectSingleNode("mCaseID"));
				var loadcaseName = XmlUtility.GetValueString(oldLoadcaseNode.SelectSingleNode("mName"));
				var loadcaseDescription = XmlUtility.GetValueString(oldLoadcaseNode.SelectSingleNode("mDescription"));
				var loadcaseIsGensetConstantSpeed = XmlUtility.GetValueString(oldLoadcaseNode.SelectSingleNode("mIsGensetConstantSpeed"));
				var loadcaseIsValidated = XmlUtility.GetValueString(oldLoadcaseNode.SelectSingleNode("mIsValidated"));
				var loadcaseSpeedMin = XmlUtility.GetValueString(oldLoadcaseNode.SelectSingleNode("mSpeedMin"), true);
				var loadcaseSpeedMax = XmlUtility.GetValueString(oldLoadcaseNode.SelectSingleNode("mSpeedMax"), true);
				var loadcaseSpeedStep = XmlUtility.GetValueString(oldLoadcaseNode.SelectSingleNode("mSpeedStep"), true);
				var loadcaseTorqueVariations = XmlUtility.GetValueString(oldLoadcaseNode.SelectSingleNode("mTorqueVariations"), true);
				string loadcaseOid = XmlUtility.GetValueString(oldLoadcaseNode.SelectSingleNode("C_OID"));
				var loadCase = new LoadCase
				{
					Name = loadcaseName,
					MaxSpeed = double.Parse(loadcaseSpeedMax),
					MinSpeed = double.Parse(loadcaseSpeedMin),
					StepSpeed = double.Parse(loadcaseSpeedStep)
				};

				// When both torque flags are true, the variable torque type wins because it is
				// assigned last. When neither is set, the type keeps the LoadCase default.
				if (isConstTorqueLoad)
				{
					loadCase.Type = EnumHelper.Description(LoadCaseSettingsEnum.ConstantTorque);
				}
				if (isVarTorqueLoad)
				{
					loadCase.Type = EnumHelper.Description(LoadCaseSettingsEnum.VariableTorque);
				}
				newModel.AddLoadCase(operatingMode, loadCase);
				allElements.Add(loadcaseOid, loadCase);
			}
			var oldDieselEngineNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CDieselEngine");
			if (oldDieselEngineNodeList != null && oldDieselEngineNodeList.Count != 0)
			{
				// Only the first CDieselEngine is converted. Stroke and bore are divided by 1000
				// (for example, 320 becomes 0.32), and mechanical efficiency is divided by 100.
				// Speed, power and reciprocating mass go into the unit types unscaled. Excitation
				// starts as harmonics and may switch to empirical when cylinder pressure input is
				// read.
				XmlNode oldDieselEngineNode = oldDieselEngineNodeList[0];
				var degSpeedMCR = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mSpeedMCR"), true);
				var degPowerMCR = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mPowerMCR"), true);
				var degNumberOfStrokes = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mNumberOfStrokes"), true);
				var degNumberOfCylinders = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mNumberOfCylinders"), true);
				var degFiringType = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mFiringType"));
				var degFiringOrder = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mFiringOrder"));
				var degFiringOrderGlobal = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mFiringOrderGlobal"));
				var degFiringAngles = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mFiringAngles"), true);
				var degFiringAngleBetweenBanks = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mFiringAngleBetweenBanks"), true);
				var degNonconsequtiveFiringOrder = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mNonconsequtiveFiringOrder"));
				var degConventional = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mConventional"), true);
				var degDiameterBore = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mDiameterBore"), true);
				var degLengthStroke = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mLengthStroke"), true);
				var degConrodRatio = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mConrodRatio"), true);
				var degReciprocatingMass = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mReciprocatingMass"), true);

				var degPropellerLaw = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mPropellerLaw"), true);

				var degMechanicalEfficiency = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("mMechanicalEfficiency"), "0.0", true);
				string degGroup = XmlUtility.GetValueString(oldDieselEngineNode.SelectSingleNode("rGroup"));

				var diesel = new DieselEngine()
				{
					SpeedMCR = new RotationalSpeed(double.Parse(degSpeedMCR)),
					PowerMCR = new RateOfEnergy(double.Parse(degPowerMCR)),
					NumberOfStrokes = degNumberOfStrokes,
					StrokeLength = new Length(double.Parse(degLengthStroke) / 1000),
					Bore = new Length(double.Parse(degDiameterBore) / 1000),
					ConnectingRodRatio = double.Parse(degConrodRatio),
					ReciprocatingMass = new Mass(double.Parse(degReciprocatingMass)),
					EfficiencyMechanical = double.Parse(degMechanicalEfficiency) / 100,
					ExcitationMethod = ExcitationMethodType.Harmonics
				};
				// A zero angle between banks makes an inline engine. Any other value, for example
				// 45, makes a V engine with a Vangle of 45 degrees.
				var angles = double.Parse(degFiringAngleBetweenBanks);
				diesel.Vangle = angles * Angle.Degree;
				diesel.EngineType = angles == 0 ? DieselType.Inline : DieselType.Vee;
				// The engine is keyed by its rGroup rather than its own C_OID, so component group
				// records and components with that rGroup find it. The empty group list makes the
				// group loop add the engine to the model even if no member refers to it.
				allElements.Add(degGroup, diesel);
				if (!groupDic.ContainsKey(degGroup))
				{
					groupDic.Add(degGroup, new List<TvcObject>());
				}
			}
			var oldViscousDamperNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CViscousDamper");
			if (oldViscousDamperNodeList != null && oldViscousDamperNodeList.Count != 0)
			{
				// Only the first CViscousDamper is read. A Damper with default settings is
				// registered under its rGroup OID, like the engine, so the group loop adds it to
				// the model and gathers the member inertias into it.
				XmlNode oldViscousDamperNode = oldViscousDamperNodeList[0];
				var damperInertiaEffective = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("mInertiaEffective"), true);
				var damperStiffnessA = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("mStiffnessA"), true);
				var damperStiffnessB = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("mStiffnessB"), true);
				var damperDampingA = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("mDampingA"), true);
				var damperDampingB = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("mDampingB"), true);
				var damperDominatingOrder = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("mDominatingOrder"), true);
				var damperClearanceFactor = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("mClearanceFactor"), true);
				var damperCasingOutsideDiameter = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("mCasingOutsideDiameter"), true);
				var damperCasingRecessDiameter = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("mCasingRecessDiameter"), true);
				var damperCasingWidth = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("mCasingWidth"), true);
				var damperGroup = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("rGroup"));
				string damperOid = XmlUtility.GetValueString(oldViscousDamperNode.SelectSingleNode("C_OID"));
				var vDamper = new Damper();
				allElements.Add(damperGroup, vDamper);
				if (!groupDic.ContainsKey(damperGroup))
				{
					groupDic.Add(damperGroup, new List<TvcObject>());
				}
			}
			var oldComponentGroupNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CComponentGroup");
			if (oldComponentGroupNodeList != null && oldComponentGroupNodeList.Count != 0)
			{
				foreach (XmlNode oldComponentGroupNode in oldComponentGroupNodeList)
				{
					var manufacturer = XmlUtility.GetValueString(oldComponentGroupNode.SelectSingleNode("mManufacturer"));
					var typeDesignation = XmlUtility.GetValueString(oldComponentGroupNode.SelectSingleNode("mTypeDesignation"));
					var description = XmlUtility.GetValueString(oldComponentGroupNode.SelectSingleNode("mDescription"));
					var visualFlowModel = XmlUtility.GetValueString(oldComponentGroupNode.SelectSingleNode("mVisualFlowModel"));
					var groupType = XmlUtility.GetValueString(oldComponentGroupNode.SelectSingleNode("mGroupType"));
					string componentGroupOid = XmlUtility.GetValueString(oldComponentGroupNode.SelectSingleNode("C_OID"));
					// Groups already registered as an engine or viscous damper are skipped. Only
					// group types 6, 8 and 4 create an element here. For any other type the
					// copy below is skipped unless the OID was registered earlier.
					if (!allElements.ContainsKey(componentGroupOid))
					{
						if (!string.IsNullOrEmpty(groupType))
						{
							int grouptype;
							// A group type that does not parse leaves grouptype at 0, which
							// matches none of the cases.
							int.TryParse(groupType, out grouptype);
							if (grouptype == 6)
							{
								var elasticCoupling = new ElasticCoupling();
								allElements.Add(componentGroupOid, elasticCoupling);
								if (!groupDic.ContainsKey(componentGroupOid))
								{
									groupDic.Add(componentGroupOid, new List<TvcObject>());
								}
							}
							else if (grouptype == 8)
							{
								var gear = new Gear();
								allElements.Add(componentGroupOid, gear);
								if (!groupDic.ContainsKey(componentGroupOid))
								{
									groupDic.Add(componentGroupOid, new List<TvcObject>());
								}
							}
							else if (grouptype == 4)
							{
								var damper = new Damper();
								allElements.Add(componentGroupOid, damper);
								if (!groupDic.ContainsKey(componentGroupOid))
								{
									groupDic.Add(componentGroupOid, new List<TvcObject>());
								}
							}
						}
					}
					// Manufacturer, type designation and description are copied onto any
					// BaseComponent registered under this OID. That includes an engine or damper
					// registered earlier under the same group OID.
					if (allElements.TryGetValue(componentGroupOid, out var groupElement) && groupElement is BaseComponent element)
					{
						element.Manufacturer = manufacturer;
						element.TypeDesignation = typeDesignation;
						element.Description = description;
					}
				}
			}

			var oldCylinderInputNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CCylinderPressureInput");
			if (oldCylinderInputNodeList != null && oldCylinderInputNodeList.Count != 0)
			{
				// Only the first CCylinderPressureInput is applied, to the element registered
				// under its rGroup. The indexer throws if that group was never registered, and
				// nothing happens if the element is not a DieselEngine.
				XmlNode oldCylinderInputNode = oldCylinderInputNodeList[0];
				var inputCompressionRatio = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mCompressionRatio"), true);
				var inputChargeAirPressure = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mChargeAirPressure"), true);
				var inputChargeAirTemperature = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mChargeAirTemperature"), true);
				var inputPressureMaxCylinder = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mPressureMaxCylinder"), true);
				var inputPressureCompression = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mPressureCompression"), true);
				var inputExponentCompression = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mExponentCompression"), true);
				var inputExponentExpansion = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mExponentExpansion"), true);
				var inputThermalEfficiency = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mThermalEfficiency"), true);
				var inputFormFactor = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mFormFactor"), true);
				var inputAngleIgnition = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mAngleIgnition"), true);
				var inputAngleEndOfCombustion = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mAngleEndOfCombustion"), true);
				var inputAngleExhaustStart = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mAngleExhaustStart"), true);
				var inputAngleInletStart = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mAngleInletStart"), true);
				var inputAngleInletClose = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mAngleInletClose"), true);
				var inputMechanicalEfficiency = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("mMechanicalEfficiency"), true);
				string inputGroup = XmlUtility.GetValueString(oldCylinderInputNode.SelectSingleNode("rGroup"));
				if (allElements[inputGroup] is DieselEngine diesel)
				{
					// A non-empty mechanical efficiency here replaces the value taken from the
					// engine record, again as a percent divided by 100; for example, 96 gives
					// 0.96.
					if (!string.IsNullOrEmpty(inputMechanicalEfficiency))
					{
						diesel.EfficiencyMechanical = double.Parse(inputMechanicalEfficiency) / 100;
					}
					// Pressures and the temperature are passed unscaled. Thermal efficiency is
					// divided by 100. The five crank angles are in degrees and are multiplied by
					// Angle.Degree; for example, an ignition angle of 2 becomes 2 * Angle.Degree.
					var empirical = new DieselEngine.ExcitationDataEmpiricalMethod();
					empirical.CompressionRatio = double.Parse(inputCompressionRatio);
					empirical.PressureChargeAir = new Pressure(double.Parse(inputChargeAirPressure));
					empirical.TemperatureChargeAir = new Temperature(double.Parse(inputChargeAirTemperature));
					empirical.PressureMax = new Pressure(double.Parse(inputPressureMaxCylinder));
					empirical.PressureCompression = new Pressure(double.Parse(inputPressureCompression));
					empirical.ExponentCompression = double.Parse(inputExponentCompression);
					empirical.ExponentExpansion = double.Parse(inputExponentExpansion);
					empirical.EfficiencyThermal = double.Parse(inputThermalEfficiency) / 100;
					empirical.FormFactor = double.Parse(inputFormFactor);
					empirical.AngleIgnition = double.Parse(inputAngleIgnition) * Angle.Degree;
					empirical.AngleEndOfCombustion = double.Parse(inputAngleEndOfCombustion) * Angle.Degree;
					empirical.AngleExhaustStart = double.Parse(inputAngleExhaustStart) * Angle.Degree;
					empirical.AngleInletStart = double.Parse(inputAngleInletStart) * Angle.Degree;
					empirical.AngleInletClose = double.Parse(inputAngleInletClose) * Angle.Degree;
					// The empirical method is chosen when at least one listed parameter is
					// nonzero. When all of them are zero, the engine stays on harmonics
					// excitation, the same as its initial setting.
					if (empirical.CompressionRatio != 0 || empirical.PressureChargeAir.Amount != 0 || empirical.PressureMax.Amount != 0 ||
					    empirical.PressureCompression.Amount != 0 || empirical.ExponentCompression != 0 || empirical.ExponentExpansion != 0 ||
					    empirical.EfficiencyThermal != 0 || empirical.FormFactor != 0 || empirical.AngleIgnition.Amount != 0 ||
					    empirical.AngleEndOfCombustion.Amount != 0 || empirical.AngleExhaustStart.Amount != 0 ||
					    empirical.AngleInletStart.Amount != 0 || empirical.AngleInletClose.Amount != 0)
					{
						diesel.EmpiricalMethod = empirical;
						diesel.ExcitationMethod = ExcitationMethodType.Empirical;
					}
					else
					{
						diesel.ExcitationMethod = ExcitationMethodType.Harmonics;
					}
				}
			}
			var oldHarmonicsFileNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CHarmonicsFile");
			if (oldHarmonicsFileNodeList != null && oldHarmonicsFileNodeList.Count != 0)
			{
				// The two stored binary nodes are wrapped in a FiringFileStructure element so
				// XmlSerializer can read them as that type. The resulting byte arrays are decoded
				// as ASCII text and written to two new temp .txt files, one for normal firing and
				// one for misfiring. Both nodes must be present, since their OuterXml is read
				// directly.
				XmlNode oldHarmonicsFileNode = oldHarmonicsFileNodeList[0];
				var harmonicsFileRefNormalFiring = XmlUtility.GetValueString(oldHarmonicsFileNode.SelectSingleNode("mFileRefNormalFiring"));
				var harmonicsFileRefMisfiring = XmlUtility.GetValueString(oldHarmonicsFileNode.SelectSingleNode("mFileRefMisfiring"));
				XmlNode harmonicsFileBinearyNormalFiringNode = oldHarmonicsFileNode.SelectSingleNode("mFileBinearyNormalFiring");
				var harmonicsFileBinearyNormalFiring = XmlUtility.GetValueString(harmonicsFileBinearyNormalFiringNode);
				XmlNode harmonicsFileBinearyMisfiringNode = oldHarmonicsFileNode.SelectSingleNode("mFileBinearyMisfiring");
				var harmonicsFileBinearyMisfiring = XmlUtility.GetValueString(harmonicsFileBinearyMisfiringNode);
				string xml = "<FiringFileStructure>" + harmonicsFileBinearyNormalFiringNode.OuterXml + harmonicsFileBinearyMisfiringNode.OuterXml + "</FiringFileStructure>";
				var xmls = new XmlSerializer(typeof(FiringFileStructure));
				var reader = new StringReader(xml);
				var structure = xmls.Deserialize(reader) as FiringFileStructure;
				string data = Encoding.ASCII.GetString(structure.mFileBinearyNormalFiring);
				string data2 = Encoding.ASCII.GetString(structure.mFileBinearyMisfiring);
				var harmonicsData = FileVisitor.GetTempFileName() + ".txt";
				File.WriteAllText(harmonicsData, data);
				var harmonicsData2 = FileVisitor.GetTempFileName() + ".txt";
				File.WriteAllText(harmonicsData2, data2);
				// Only the first group yielded by the dictionary is examined, because every path
				// through the body ends in break. The paths are set only when that group's element
				// is a DieselEngine whose ExcitationData is the harmonics type. Exceptions from
				// either setter are swallowed, so conversion continues.
				if (groupDic.Count != 0)
				{
					foreach (KeyValuePair<string, List<TvcObject>> keyValueList in groupDic)
					{
						string groupList = keyValueList.Key;
						if (!(allElements[groupList] is DieselEngine diesel))
						{
							break;
						}
						if (!(diesel.ExcitationData is DieselEngine.ExcitationDataHarmonicsMethod harmonicMethod))
						{
							break;
						}
						try
						{
							harmonicMethod.MisfiringDataPath = harmonicsData2;
						}
						catch
						{
							// ignored
						}
						try
						{
							harmonicMethod.NormalFiringDataPath = harmonicsData;
						}
						catch
						{
							// ignored
						}
						break;
					}
				}
			}
			var oldCommonEngineSettingsNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CCommonEngineSettings");
			if (oldCommonEngineSettingsNodeList != null)
			{
				foreach (XmlNode oldCommonEngineSettingsNode in oldCommonEngineSettingsNodeList)
				{
					XmlUtility.GetValueString(oldCommonEngineSettingsNode.SelectSingleNode("mSpeed"), true);
					XmlUtility.GetValueString(oldCommonEngineSettingsNode.SelectSingleNode("mPower"), true);
					XmlUtility.GetValueString(oldCommonEngineSettingsNode.SelectSingleNode("rCe"), true);
					XmlUtility.GetValueString(oldCommonEngineSettingsNode.SelectSingleNode("C_OID"));
				}
			}
			var oldPropellerSettingsNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CPropellerSettings");
			if (oldPropellerSettingsNodeList != null)
			{
				foreach (XmlNode oldPropellerSettingsNode in oldPropellerSettingsNodeList)
				{
					XmlUtility.GetValueString(oldPropellerSettingsNode.SelectSingleNode("mSpeed"), true);
					XmlUtility.GetValueString(oldPropellerSettingsNode.SelectSingleNode("mPower"), true);
					XmlUtility.GetValueString(oldPropellerSettingsNode.SelectSingleNode("mMassDamping"), true);
					XmlUtility.GetValueString(oldPropellerSettingsNode.SelectSingleNode("mExcitationTorqueOrder1"), true);
					XmlUtility.GetValueString(oldPropellerSettingsNode.SelectSingleNode("mExcitationTorqueOrder2"), true);
					XmlUtility.GetValueString(oldPropellerSettingsNode.SelectSingleNode("rPr"), true);
					XmlUtility.GetValueString(oldPropellerSettingsNode.SelectSingleNode("C_OID"));
				}
			}
			var oldCurrentSettingsNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CCurrentSettings");
			if (oldCurrentSettingsNodeList != null && oldCurrentSettingsNodeList.Count != 0)
			{
				XmlNode oldCurrentSettingsNode = oldCurrentSettingsNodeList[0];
				XmlUtility.GetValueString(oldCurrentSettingsNode.SelectSingleNode("mFileName"));
				XmlUtility.GetValueString(oldCurrentSettingsNode.SelectSingleNode("mProjectName"));
				XmlUtility.GetValueString(oldCurrentSettingsNode.SelectSingleNode("mProjectReference"));
				XmlUtility.GetValueString(oldCurrentSettingsNode.SelectSingleNode("mProjectResponsibleDepartment"));
				XmlUtility.GetValueString(oldCurrentSettingsNode.SelectSingleNode("mProjectComment"));
				XmlUtility.GetValueString(oldCurrentSettingsNode.SelectSingleNode("mProjectResponsiblePerson"));
				XmlUtility.GetValueString(oldCurrentSettingsNode.SelectSingleNode("mProjectDateCreated"));
				XmlUtility.GetValueString(oldCurrentSettingsNode.SelectSingleNode("mProjectDateModified"));
				XmlUtility.GetValueString(oldCurrentSettingsNode.SelectSingleNode("C_OID"));
			}
			var oldComponentNodeList = oldDoc.SelectNodes("DSMassElasticSystem/CComponent");
			// The layout document is expected to have AddFlow as its root. Its Node elements carry
			// the drawing positions, which are matched to components by C_OID.
			XmlNodeList addFlowNodeList = docTVC.SelectNodes("AddFlow/Node");
			// Set when any Generator component is converted. After the component loop it decides
			// whether torque load cases are switched to rigid rotor.
			bool hasRigidRotor = false;
			if (oldComponentNodeList != null)
			{
				// Each CComponent is read once. The text of mType chooses the new element class,
				// and types not listed below produce no element at all.
				foreach (XmlNode oldComponentNode in oldComponentNodeList)
				{
					var type = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mType"));
					var componentId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mComponentID"));
					var manufacturer = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mManufacturer"));
					var typeDesignation = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mTypeDesignation"));
					var description = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mDescription"));
					var rpmRatio = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mRPMRatio"), true);
					var rpm = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mRPM"), true);
					var isRigid = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mIsRigid"), "flase");
					var componentOid = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("C_OID"));
					var ctype = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("C_TYPE"));
					var group = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("rGroup"));

					// Without a matching layout node an element is placed at (0, 50). The scan
					// checks every layout node and the last match wins. Both the node type and the
					// OID are compared case-insensitively. Coordinates come from the node's first
					// and second attributes, normalised for the decimal separator and truncated;
					// for example, "312.8" becomes 312.
					int x = 0;
					int y = 0;
					int step = 50;
					foreach (XmlNode addFlowNode in addFlowNodeList)
					{
						var addFlowNodeType = XmlUtility.GetValueString(addFlowNode.SelectSingleNode("Type"));
						var addOid = XmlUtility.GetValueString(addFlowNode.SelectSingleNode("C_OID"));
						if (addFlowNodeType.ToUpper() == "InertiaBallNode".ToUpper() && addOid.ToUpper() == componentOid.ToUpper())
						{
							x = (int)double.Parse(new Localization().FormatDecimalSeparator(addFlowNode.Attributes[0].Value));
							y = (int)double.Parse(new Localization().FormatDecimalSeparator(addFlowNode.Attributes[1].Value));
						}
					}
					if (type == "Cylinder")
					{
						var inertiaId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassID"));
						var inertiaMomentOfInertia = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMomentOfInertia"), true);
						var inertiaMassDampingMagnifier = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingMagnifier"), true);
						var inertiaMassDampingAbsolute = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingAbsolute"), true);
						var inertiaSequenceId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mSequenceID"));
						var inertiaCylinderId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mCylinderID"));
						var inertiaPhaseAngleToRefMass = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mPhaseAngleToRefMass"), true);
						var inertiaCompressionOnlyBankA = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mCompressionOnlyBankA"), true);
						var inertiaCompressionOnlyBankB = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mCompressionOnlyBankB"), true);
						var inertiaExhaustValveOpenBankA = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mExhaustValveOpenBankA"), true);
						var inertiaExhaustValveOpenBankB = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mExhaustValveOpenBankB"), true);
						var inertiaMaxTorqueTransientLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueTransientLimit"), true);

						// CylinderIndex comes from mCylinderID. The bank A firing angle is the
						// phase angle to the reference mass in degrees; for example, 120 gives 120
						// * Angle.Degree. The bank B angle is derived only after all elements are
						// in the model.
						var cylinder = new Cylinder
						{
							Description = description,
							MomentOfInertia = new MassMomentOfInertia(double.Parse(inertiaMomentOfInertia)),
							DynamicMagnifier = double.Parse(inertiaMassDampingMagnifier),
							AbsDamping = new TvcDamping(double.Parse(inertiaMassDampingAbsolute)),
							RpmRatio = double.Parse(rpmRatio),
							Manufacturer = manufacturer,
							CylinderIndex = int.Parse(inertiaCylinderId),
							FiringAngleBankA = double.Parse(inertiaPhaseAngleToRefMass) * Angle.Degree
						};

						// Every positioned element type gets the same offset of step (50) added to
						// its layout y value.
						cylinder.X = x;
						cylinder.Y = y + step;
						// allElements and nodesDic use Add, so a repeated C_OID or mass ID throws
						// ArgumentException and ends the conversion.
						allElements.Add(componentOid, cylinder);
						nodesDic.Add(inertiaId, cylinder);
						// Members with an rGroup are collected under that group, and a group first
						// seen here gets a new list. The group loop later requires an element
						// registered under the same OID.
						if (!string.IsNullOrEmpty(group))
						{
							if (!groupDic.ContainsKey(group))
							{
								groupDic.Add(group, new List<TvcObject>());
							}
							groupDic[group].Add(cylinder);
						}
					}
					else if (type == "Gas turbine")
					{
						var inertiaId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassID"));
						var inertiaMomentOfInertia = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMomentOfInertia"), true);
						var inertiaMassDampingMagnifier = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingMagnifier"), true);
						var inertiaMassDampingAbsolute = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingAbsolute"), true);
						var inertiaMaxTorqueTransientLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueTransientLimit"), true);
						var gasPowerRated = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mPowerRated"), true);
						var gasSpeedRated = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mSpeedRated"), true);
						// A gas turbine takes its PowerMCR and SpeedMCR from the rated values,
						// unscaled.
						var gas = new GasTurbine
						{
							Description = description,
							AbsDamping = new TvcDamping(double.Parse(inertiaMassDampingAbsolute)),
							Manufacturer = manufacturer,
							DynamicMagnifier = double.Parse(inertiaMassDampingMagnifier),
							MomentOfInertia = new MassMomentOfInertia(double.Parse(inertiaMomentOfInertia)),
							RpmRatio = double.Parse(rpmRatio),
							PowerMCR = new RateOfEnergy(double.Parse(gasPowerRated)),
							SpeedMCR = new RotationalSpeed(double.Parse(gasSpeedRated))
						};

						gas.X = x;
						gas.Y = y + step;
						nodesDic.Add(inertiaId, gas);
						allElements.Add(componentOid, gas);
						if (!string.IsNullOrEmpty(group))
						{
							if (!groupDic.ContainsKey(group))
							{
								groupDic.Add(group, new List<TvcObject>());
							}
							groupDic[group].Add(gas);
						}
					}
					//Electric motor
					else if (type == "Electric motor")
					{
						var inertiaId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassID"));
						var inertiaMomentOfInertia = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMomentOfInertia"), true);
						var inertiaMassDampingMagnifier = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingMagnifier"), true);
						var inertiaMassDampingAbsolute = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingAbsolute"), true);
						var inertiaMaxTorqueTransientLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueTransientLimit"), true);
						var electricPowerMCR = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mPowerMCR"), true);
						var electricSpeedMCR = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mSpeedMCR"), true);
						var electricPowerRated = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mPowerRated"), true);
						var electricSpeedRated = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mSpeedRated"), true);
						var electric = new ElectricMotor
						{
							Description = description,
							MomentOfInertia = new MassMomentOfInertia(double.Parse(inertiaMomentOfInertia)),
							RpmRatio = double.Parse(rpmRatio),
							Manufacturer = manufacturer,
							DynamicMagnifier = double.Parse(inertiaMassDampingMagnifier),
							AbsDamping = new TvcDamping(double.Parse(inertiaMassDampingAbsolute)),
							PowerMCR = new RateOfEnergy(double.Parse(electricPowerRated)),
							SpeedMCR = new RotationalSpeed(double.Parse(electricSpeedRated))
						};
						electric.X = x;
						electric.Y = y + step;
						// PowerMCR and SpeedMCR start from the rated values, are replaced by the
						// MCR values when present, and fall back to rated when the MCR value
						// parsed to zero. For example, mPowerMCR "0" with mPowerRated "500" ends
						// at 500, while mPowerMCR "450" ends at 450.
						if (!string.IsNullOrEmpty(electricPowerMCR))
						{
							electric.PowerMCR = new RateOfEnergy(double.Parse(electricPowerMCR));
						}
						if (!string.IsNullOrEmpty(electricPowerRated) && electric.PowerMCR.Amount == 0)
						{
							electric.PowerMCR = new RateOfEnergy(double.Parse(electricPowerRated));
						}
						if (!string.IsNullOrEmpty(electricSpeedMCR))
						{
							electric.SpeedMCR = new RotationalSpeed(double.Parse(electricSpeedMCR));
						}
						if (!string.IsNullOrEmpty(electricSpeedRated) && electric.SpeedMCR.Amount == 0)
						{
							electric.SpeedMCR = new RotationalSpeed(double.Parse(electricSpeedRated));
						}
						nodesDic.Add(inertiaId, electric);
						allElements.Add(componentOid, electric);
						if (!string.IsNullOrEmpty(group))
						{
							if (!groupDic.ContainsKey(group))
							{
								groupDic.Add(group, new List<TvcObject>());
							}
							groupDic[group].Add(electric);
						}
					}
					//Gearing
					else if (type == "Normal steel shaft" || type == "Crankshaft" || type == "Gear mesh")
					{
						var stiffnessShaftId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftID"));
						var stiffnessNodeOrg = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNodeOrg"));
						var stiffnessNodeDst = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNodeDst"));
						var stiffnessStaticStiffness = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mStaticStiffness"), true);
						var stiffnessShaftDampingMagnifier = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftDampingMagnifier"), true);
						var stiffnessAxialStiffness = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mAxialStiffness"), true);
						var stiffnessShaftDampingAbsolute = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftDampingAbsolute"), true);
						var stiffnessOuterDiameter = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mOuterDiameter"), true);
						var stiffnessInnerDiameter = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mInnerDiameter"), true);
						var stiffnessNotchShaftType = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNotchShaftType"));
						var stiffnessNotchType = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNotchType"));
						var stiffnessUltimateTensileStrength = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mUltimateTensileStrength"), true);
						var stiffnessMaxTorqueLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueLimit"), true);
						var stiffnessMaxTorqueTransientLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueTransientLimit"), true);
						var stiffnessMaxStressLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxStressLimit"), true);
						var stiffnessMaxStressLimitCrankpin = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxStressLimitCrankpin"), true);
						var stiffnessMaxStressLimitJournal = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxStressLimitJournal"), true);
						var stiffnessMaxAngularDeflection = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxAngularDeflection"), true);
						var stiffnessMaxPowerLoss = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxPowerLoss"), true);
						var stiffnessStressLimitRelToCrankpin = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mStressLimitRelToCrankpin"), true);
						var stiffnessAcceptanceText1 = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mAcceptanceText1"), true);
						var stiffnessAcceptanceText2 = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mAcceptanceText2"), true);
						var stiffnessAcceptanceText3 = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mAcceptanceText3"), true);

						// A gear mesh becomes a Mesh and the two shaft types a plain Stiffness,
						// all filled the same way. Diameters are divided by 1000; for example, an
						// outer diameter of 250 becomes 0.25.
						var shaft = new Stiffness();
						if (type == "Gear mesh")
						{
							shaft = new Mesh();
						}
						shaft.Description = description;
						shaft.Manufacturer = manufacturer;
						shaft.TorsionalStiffness = new RotationalStiffness(double.Parse(stiffnessStaticStiffness));
						shaft.DynamicMagnifier = double.Parse(stiffnessShaftDampingMagnifier);
						shaft.RelDamping = new TvcDamping(double.Parse(stiffnessShaftDampingAbsolute));
						shaft.DiamOuter = new Length(double.Parse(stiffnessOuterDiameter) / 1000);
						shaft.DiamInner = new Length(double.Parse(stiffnessInnerDiameter) / 1000);
						shaft.RpmRatio = double.Parse(rpmRatio);
						shaft.TypeDesignation = typeDesignation;

						// The connection key is "nodeOrg,nodeDst"; for example, "3,4" is a shaft
						// between masses 3 and 4. The ends are resolved through nodesDic only
						// after all components are read, so a shaft may appear in the file before
						// its masses.
						connectionDic.Add(GetCombinedKey(stiffnessNodeOrg, stiffnessNodeDst), shaft);
						stiffnessDic.Add(stiffnessShaftId, shaft);
						allElements.Add(componentOid, shaft);
					}
					//Vdamper casing and ring
					else if (type == "Stiffness between viscous damper casing and ring" ||
					         type == "Stiffness betweeen steel spring inner and outer member")
					{
						var stiffnessShaftId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftID"));
						var stiffnessNodeOrg = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNodeOrg"));
						var stiffnessNodeDst = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNodeDst"));
						var stiffnessStaticStiffness = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mStaticStiffness"), true);
						var stiffnessShaftDampingMagnifier = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftDampingMagnifier"), true);
						var stiffnessAxialStiffness = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mAxialStiffness"), true);
						var stiffnessShaftDampingAbsolute = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftDampingAbsolute"), true);
						var stiffnessOuterDiameter = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mOuterDiameter"), true);
						var stiffnessInnerDiameter = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mInnerDiameter"), true);
						var stiffnessMaxTorqueLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueLimit"), true);
						var stiffnessMaxTorqueTransientLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueTransientLimit"), true);
						var stiffnessMaxThermalLoad = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxThermalLoad"), true);

						// Both damper and spring stiffness types become a DamperStiffness, filled
						// with the same fields and keyed the same three ways as a shaft.
						var damper = new DamperStiffness
						{
							Description = description,
							Manufacturer = manufacturer,
							TorsionalStiffness = new RotationalStiffness(double.Parse(stiffnessStaticStiffness)),
							DynamicMagnifier = double.Parse(stiffnessShaftDampingMagnifier),
							RelDamping = new TvcDamping(double.Parse(stiffnessShaftDampingAbsolute)),
							DiamOuter = new Length(double.Parse(stiffnessOuterDiameter) / 1000),
							DiamInner = new Length(double.Parse(stiffnessInnerDiameter) / 1000),
							RpmRatio = double.Parse(rpmRatio),
							TypeDesignation = typeDesignation
						};

						connectionDic.Add(GetCombinedKey(stiffnessNodeOrg, stiffnessNodeDst), damper);
						stiffnessDic.Add(stiffnessShaftId, damper);
						allElements.Add(componentOid, damper);
					}
					//Coupling
					else if (type == "Progressive elastic coupling")
					{
						var stiffnessShaftId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftID"));
						var stiffnessNodeOrg = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNodeOrg"));
						var stiffnessNodeDst = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNodeDst"));
						var stiffnessStaticStiffness = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mStaticStiffness"), true);
						var stiffnessShaftDampingMagnifier = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftDampingMagnifier"), true);
						var stiffnessAxialStiffness = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mAxialStiffness"), true);
						var stiffnessShaftDampingAbsolute = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftDampingAbsolute"), true);
						var stiffnessOuterDiameter = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mOuterDiameter"), true);
						var stiffnessInnerDiameter = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mInnerDiameter"), true);
						var stiffnessNotchShaftType = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNotchShaftType"));
						var stiffnessNotchType = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNotchType"));
						var stiffnessUltimateTensileStrength = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mUltimateTensileStrength"), true);
						var stiffnessMaxTorqueLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueLimit"), true);
						var stiffnessMaxTorqueTransientLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueTransientLimit"), true);
						var stiffnessMaxStressLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxStressLimit"), true);
						var stiffnessMaxStressLimitCrankpin = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxStressLimitCrankpin"), true);
						var stiffnessMaxStressLimitJournal = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxStressLimitJournal"), true);
						var stiffnessMaxAngularDeflection = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxAngularDeflection"), true);
						var stiffnessMaxPowerLoss = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxPowerLoss"), true);
						var stiffnessStiffnessCoeffK00 = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mStiffnessCoeffK00"), true);
						var stiffnessStiffnessCoeffK25 = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mStiffnessCoeffK25"), true);
						var stiffnessStiffnessCoeffK50 = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mStiffnessCoeffK50"), true);
						var stiffnessStiffnessCoeffK75 = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mStiffnessCoeffK75"), true);
						var stiffnessStiffnessCoeffK100 = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mStiffnessCoeffK100"), true);
						var stiffnessNominalTorque = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNominalTorque"), true);

						// A progressive coupling keeps five stiffness points, at 0, 25, 50, 75 and
						// 100 percent torque. The static stiffness becomes its nominal stiffness.
						var coupling = new Coupling
						{
							Type = EnumHelper.Description(CouplingTypeEnum.Progressive),
							Description = description,
							Manufacturer = manufacturer,
							DynamicMagnifier = double.Parse(stiffnessShaftDampingMagnifier),
							RelDamping = new TvcDamping(double.Parse(stiffnessShaftDampingAbsolute)),
							DiamOuter = new Length(double.Parse(stiffnessOuterDiameter) / 1000),
							DiamInner = new Length(double.Parse(stiffnessInnerDiameter) / 1000),
							RpmRatio = double.Parse(rpmRatio),
							TypeDesignation = typeDesignation,
							StiffnessAt0Torque = new RotationalStiffness(double.Parse(stiffnessStiffnessCoeffK00)),
							StiffnessAt25Torque = new RotationalStiffness(double.Parse(stiffnessStiffnessCoeffK25)),
							StiffnessAt50Torque = new RotationalStiffness(double.Parse(stiffnessStiffnessCoeffK50)),
							StiffnessAt75Torque = new RotationalStiffness(double.Parse(stiffnessStiffnessCoeffK75)),
							StiffnessAt100Torque = new RotationalStiffness(double.Parse(stiffnessStiffnessCoeffK100)),
							NominalStiffness = new RotationalStiffness(double.Parse(stiffnessStaticStiffness)),
							NominalCouplingTorque = new MomentOfForce(double.Parse(stiffnessNominalTorque))
						};
						// The discarded lookup throws KeyNotFoundException when the coupling's
						// rGroup is not registered in allElements, so the conversion stops at this
						// point for such a file.
						_ = allElements[group];
						connectionDic.Add(GetCombinedKey(stiffnessNodeOrg, stiffnessNodeDst), coupling);
						stiffnessDic.Add(stiffnessShaftId, coupling);
						allElements.Add(componentOid, coupling);
					}
					else if (type == "Linear elastic coupling")
					{
						var stiffnessShaftId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftID"));
						var stiffnessNodeOrg = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNodeOrg"));
						var stiffnessNodeDst = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNodeDst"));
						var stiffnessStaticStiffness = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mStaticStiffness"), true);
						var stiffnessShaftDampingMagnifier = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftDampingMagnifier"), true);
						var stiffnessShaftDampingAbsolute = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mShaftDampingAbsolute"), true);
						var stiffnessOuterDiameter = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mOuterDiameter"), true);
						var stiffnessInnerDiameter = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mInnerDiameter"), true);
						var stiffnessMaxTorqueTransientLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueTransientLimit"), true);
						var stiffnessNominalTorque = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNominalTorque"), true);

						// A linear coupling carries only a nominal stiffness and a nominal torque,
						// with no stiffness points.
						var coupling = new Coupling
						{
							Type = EnumHelper.Description(CouplingTypeEnum.Linear),
							Description = description,
							Manufacturer = manufacturer,
							DynamicMagnifier = double.Parse(stiffnessShaftDampingMagnifier),
							RelDamping = new TvcDamping(double.Parse(stiffnessShaftDampingAbsolute)),
							DiamOuter = new Length(double.Parse(stiffnessOuterDiameter) / 1000),
							DiamInner = new Length(double.Parse(stiffnessInnerDiameter) / 1000),
							RpmRatio = double.Parse(rpmRatio),
							TypeDesignation = typeDesignation,
							NominalStiffness = new RotationalStiffness(double.Parse(stiffnessStaticStiffness)),
							NominalCouplingTorque = new MomentOfForce(double.Parse(stiffnessNominalTorque))
						};

						_ = allElements[group];
						connectionDic.Add(GetCombinedKey(stiffnessNodeOrg, stiffnessNodeDst), coupling);
						stiffnessDic.Add(stiffnessShaftId, coupling);
						allElements.Add(componentOid, coupling);
					}
					//Inertia
					else if (type == "Lump mass" || type == "Thrust flange" || type == "Flange" ||
					         type == "Viscous damper ring" || type == "Viscous damper casing" || type == "Fly/turning wheel" ||
					         type == "Coupling flange" || type == "Outer mass" || type == "Primary mass" || type == "Cam-drive" ||
					         type == "Thrust flange + cam-drive" || type == "Counter weight" || type == "Fly/turning wheel" ||
					         type == "Thrust flange + chain drive")
					{
						var inertiaMomentOfInertia = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMomentOfInertia"), true);
						var inertiaMassDampingMagnifier = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingMagnifier"), true);
						var inertiaMassDampingAbsolute = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingAbsolute"), true);
						var inertiaMaxTorqueTransientLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueTransientLimit"), true);
						var inertiaId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassID"));
						var inertia = new Inertia
						{
							Description = description,
							MomentOfInertia = new MassMomentOfInertia(double.Parse(inertiaMomentOfInertia)),
							DynamicMagnifier = double.Parse(inertiaMassDampingMagnifier),
							AbsDamping = new TvcDamping(double.Parse(inertiaMassDampingAbsolute)),
							RpmRatio = double.Parse(rpmRatio),
							Manufacturer = manufacturer
						};
						inertia.X = x;
						inertia.Y = y + step;
						allElements.Add(componentOid, inertia);
						nodesDic.Add(inertiaId, inertia);
						if (!string.IsNullOrEmpty(group))
						{
							if (!groupDic.ContainsKey(group))
							{
								groupDic.Add(group, new List<TvcObject>());
							}
							groupDic[group].Add(inertia);
						}
					}
					else if (type == "Generator")
					{
						var inertiaMomentOfInertia = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMomentOfInertia"), true);
						var inertiaMassDampingMagnifier = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingMagnifier"), true);
						var inertiaMassDampingAbsolute = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingAbsolute"), true);
						var inertiaMaxTorqueTransientLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueTransientLimit"), true);
						var inertiaId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassID"));
						var genPowerMCR = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mPowerMCR"), true);
						var genSpeedMCR = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mSpeedMCR"), true);
						var genPowerRated = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mPowerRated"), true);
						var genSpeedRated = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mSpeedRated"), true);
						// A generator takes its PowerMCR and SpeedMCR from the rated values, like
						// the gas turbine.
						var generator = new Generator
						{
							Description = description,
							MomentOfInertia = new MassMomentOfInertia(double.Parse(inertiaMomentOfInertia)),
							DynamicMagnifier = double.Parse(inertiaMassDampingMagnifier),
							AbsDamping = new TvcDamping(double.Parse(inertiaMassDampingAbsolute)),
							RpmRatio = double.Parse(rpmRatio),
							Manufacturer = manufacturer,
							PowerMCR = new RateOfEnergy(double.Parse(genPowerRated)),
							SpeedMCR = new RotationalSpeed(double.Parse(genSpeedRated))
						};
						generator.X = x;
						generator.Y = y + step;
						allElements.Add(componentOid, generator);

						nodesDic.Add(inertiaId, generator);
						if (!string.IsNullOrEmpty(group))
						{
							if (!groupDic.ContainsKey(group))
							{
								groupDic.Add(group, new List<TvcObject>());
							}
							groupDic[group].Add(generator);
						}

						// Any single generator is enough to keep constant and variable torque load
						// cases as they are after the loop.
						hasRigidRotor = true;
					}
					//Propeller
					else if (type == "Propeller")
					{
						var inertiaId = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassID"));
						var inertiaMomentOfInertia = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMomentOfInertia"), true);
						var inertiaMomentOfInertiaAir = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMomentOfInertiaAir"), true);
						var inertiaMomentOfInertiaWater = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMomentOfInertiaWater"), true);
						var inertiaMassDampingMagnifier = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingMagnifier"), true);
						var inertiaMassDampingAbsolute = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMassDampingAbsolute"), true);
						var inertiaMaxTorqueTransientLimit = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mMaxTorqueTransientLimit"), true);
						var propellerPowerMCR = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mPowerMCR"), true);
						var propellerSpeedMCR = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mSpeedMCR"), true);
						var genPowerRated = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mPowerRated"), true);
						var genSpeedRated = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mSpeedRated"), true);
						var propellerNumberOfBlades = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mNumberOfBlades"), true);
						var propellerExcitationPercentBladeFrequency = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mExcitationPercentBladeFrequency"), "0", true);
						var propellerExcitationPercentDoubleBladeFrequency = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mExcitationPercentDoubleBladeFrequency"), "0", true);
						var propellerDiameterBlade = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mDiameterBlade"), true);
						var propellerDiameterBoss = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mDiameterBoss"), true);
						var propellerFrahmsNumber = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mFrahmsNumber"), true);
						var propellerArchersNumber = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mArchersNumber"), true);
						var propellerPitchRatio = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mPitchRatio"), true);
						var propellerExpandedBladeAreaRatio = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mExpandedBladeAreaRatio"), true);
						var propellerIsZeroPitch = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mIsZeroPitch"), "false");
						var propellerIsDucted = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mIsDucted"));
						var propellerIsControllablePitch = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mIsControllablePitch"));
						var propellerDampingMethod = XmlUtility.GetValueString(oldComponentNode.SelectSingleNode("mDampingMethod"));

						// Propeller diameters are divided by 1000, and the inertia in air and of
						// entrained water are copied unscaled.
						var propeller = new Propeller
						{
							Description = description,
							Manufacturer = manufacturer,
							MomentOfInertia = new MassMomentOfInertia(double.Parse(inertiaMomentOfInertia)),
							InertiaInAir = new MassMomentOfInertia(double.Parse(inertiaMomentOfInertiaAir)),
							InertiaOfEntrainedWater = new MassMomentOfInertia(double.Parse(inertiaMomentOfInertiaWater)),
							DynamicMagnifier = double.Parse(inertiaMassDampingMagnifier),
							AbsDamping = new TvcDamping(double.Parse(inertiaMassDampingAbsolute)),
							RpmRatio = double.Parse(rpmRatio),
							PowerMCR = new RateOfEnergy(double.Parse(propellerPowerMCR)),
							SpeedMCR = new RotationalSpeed(double.Parse(propellerSpeedMCR))
						};
						propeller.X = x;
						propeller.Y = y + step;
						// pitchDic keeps the propeller's MCR speed for the branch pass at the end,
						// which may move that speed onto a powered element in the same branch.
						pitchDic.Add(propeller, double.Parse(propellerSpeedMCR));
						propeller.BladeNumber = int.Parse(propellerNumberOfBlades);
						propeller.DiameterBoss = new Length(double.Parse(propellerDiameterBoss) / 1000);
						propeller.DiameterPropeller = new Length(double.Parse(propellerDiameterBlade) / 1000);
						propeller.FrahmNumber = int.Parse(propellerFrahmsNumber);
						propeller.ArcherNumber = int.Parse(propellerArchersNumber);
						propeller.PitchRatio = double.Parse(propellerPitchRatio);
						propeller.PitchPercent = pitch;
						propeller.ExpandedAreaRatio = double.Parse(propellerExpandedBladeAreaRatio);
						// bool.Parse accepts "true" or "false" in any letter case and throws on
						// empty or other text.
						propeller.Ducted = bool.Parse(propellerIsDucted);
						// mIsControllablePitch false gives a fixed pitch type, and true a
						// controllable one.
						propeller.Type = !bool.Parse(propellerIsControllablePitch)
							? EnumHelper.Description(PitchTypeEnum.Fixed)
							: EnumHelper.Description(PitchTypeEnum.Controllable);
						// Excitation percentages become fractions; for example, 2.5 gives 0.025.
						propeller.FirstOrderTorqueAmplitude = double.Parse(propellerExcitationPercentBladeFrequency) / 100;
						propeller.SecondOrderTorqueAmplitude = double.Parse(propellerExcitationPercentDoubleBladeFrequency) / 100;
						// Damping method 1, 2 and 3 map to the three damping models, and any other
						// integer maps to None. The text must be an integer, or int.Parse throws.
						int pid = int.Parse(propellerDampingMethod);
						if (pid == 1)
						{
							propeller.DampingModel = EnumHelper.Description(DampingModelEnum.IntegrateAtSingleSpeed);
						}
						else if (pid == 2)
						{
							propeller.DampingModel = EnumHelper.Description(DampingModelEnum.EmpericalAtSingleSpeed);
						}
						else if (pid == 3)
						{
							propeller.DampingModel = EnumHelper.Description(DampingModelEnum.EmpericalMultiSpeed);
						}
						else
						{
							propeller.DampingModel = EnumHelper.Description(DampingModelEnum.None);
						}
						allElements.Add(componentOid, propeller);
						nodesDic.Add(inertiaId, propeller);
						if (!string.IsNullOrEmpty(group))
						{
							if (!groupDic.ContainsKey(group))
							{
								groupDic.Add(group, new List<TvcObject>());
							}
							groupDic[group].Add(propeller);
						}
					}
				}
				// Without any Generator, load cases typed as constant or variable torque are
				// switched to rigid rotor. Other load case types are left alone.
				if (!hasRigidRotor)
				{
					foreach (OperatingMode op in newModel.Data.OperatingModes)
					{
						foreach (GALDALOR.NMCP.TorsionalVibration.Model.DataModel.LoadCase loadCas in op.LoadCaseList)
						{
							if (loadCas.Type == EnumHelper.Description(LoadCaseSettingsEnum.ConstantTorque) ||
							    loadCas.Type == EnumHelper.Description(LoadCaseSettingsEnum.VariableTorque))
							{
								loadCas.Type = EnumHelper.Description(LoadCaseSettingsEnum.RigidRotor);
							}
						}
					}
				}
			}
			// Nodes are added to the model first, each with Index set from its old mass ID; for
			// example, "7" gives 7. Entries that are not Inertia are skipped. Mass IDs must be
			// integer text.
			foreach (KeyValuePair<string, TvcObject> keyValue in nodesDic)
			{
				string oid = keyValue.Key;
				if (!(keyValue.Value is Inertia startNode))
				{
					continue;
				}
				startNode.Index = int.Parse(oid);
				newModel.Add(startNode);
			}
			// Stiffness elements follow, each with Index set from its old shaft ID in the same
			// way, so both kinds of element are in the model before groups and links are made.
			foreach (KeyValuePair<string, TvcObject> keyValue in stiffnessDic)
			{
				string oid = keyValue.Key;
				if (!(keyValue.Value is Stiffness stiffness))
				{
					continue;
				}
				stiffness.Index = int.Parse(oid);
				newModel.Add(stiffness);
			}
			// Each group's element (the engine, damper, coupling, gear or other object under the
			// group OID) gets the Oids of its Inertia members appended and is then added to the
			// model. Group keys come from engines, dampers, component groups and member rGroup
			// values, so each must also be in allElements, or the indexer throws.
			foreach (KeyValuePair<string, List<TvcObject>> keyValueList in groupDic)
			{
				string groupList = keyValueList.Key;
				List<TvcObject> objectList = keyValueList.Value;
				var diesel = allElements[groupList] as BaseComponent;
				if (objectList != null && diesel != null)
				{
					foreach (TvcObject obj in objectList)
					{
						if (obj is Inertia inertia)
						{
							diesel.ListInertiaOid.Add(inertia.Oid);
						}
					}
				}
				newModel.Add(diesel);
			}
			// Each stiffness is linked to its origin and destination inertias by splitting the
			// connection key back into its two mass IDs. Both IDs must be present in nodesDic.
			foreach (KeyValuePair<string, TvcObject> keyValue in connectionDic)
			{
				var stiffness = keyValue.Value as Stiffness;
				string key = GetFirstKey(keyValue.Key);
				string value = GetSecondKey(keyValue.Key);
				var org = nodesDic[key] as Inertia;
				var dst = nodesDic[value] as Inertia;
				stiffness.SetOrgInertia(org);
				stiffness.SetDstInertia(dst);
			}
			// For each propeller, the inertias in its branch are searched for a powered element.
			// If one is found, it receives the propeller's MCR speed; otherwise the propeller is
			// given the same speed again. This runs after every node, stiffness and group is in
			// the model and every stiffness end is linked.
			foreach (KeyValuePair<Propeller, double> keyValue in pitchDic)
			{
				Propeller eng = keyValue.Key;
				double rpm = keyValue.Value;
				IList<Inertia> ij = TvcDataModelHelper.GetAllInertiasInSameBranch(TvcDataModel.Current, eng);
				IPowered ie = TvcDataModelHelper.FindPoweredGenerateElement(TvcDataModel.Current, ij);
				if (ie != null)
				{
					ie.SpeedMCR = new RotationalSpeed(rpm);
					continue;
				}
				eng.SpeedMCR = new RotationalSpeed(rpm);
			}
			// Each power setting is tied to the operating mode that owns its load case and
			// attached to the Inertia or DieselEngine named by the second key half. The engine
			// definition pairs rLoadcase with rGroup, and the engine is stored under rGroup, so
			// that key resolves to the engine. Keys that do not resolve to a load case, or whose
			// load case has no parent mode, are skipped. Both halves must exist in allElements.
			foreach (KeyValuePair<string, OperatingModeDependentProperties> keyValue in mode1)
			{
				string key = GetFirstKey(keyValue.Key);
				string value = GetSecondKey(keyValue.Key);
				OperatingModeDependentProperties loadCas = keyValue.Value;
				var loadcase = allElements[key] as GALDALOR.NMCP.TorsionalVibration.Model.DataModel.LoadCase;
				if (loadcase == null)
				{
					continue;
				}
				OperatingMode op = TvcDataModelHelper.FindParentOperatingMode(newModel, loadcase);
				if (op == null)
				{
					continue;
				}
				loadCas.OperatingModeOid = op.Oid;
				if (allElements[value] is Inertia node1)
				{
					node1.OperatingModeDependentPropertieses.Add(loadCas);
				}
				else if (allElements[value] is DieselEngine eng)
				{
					eng.OperatingModeDependentPropertieses.Add(loadCas);
				}
			}
			var srv = new UndoRedoService();
			var controller = new ViewController(newModel, new MockTvcView(), srv, new MockExceptionHandler());
			// Firing status and the bank B angle are computed only now, once every cylinder is in
			// the model.
			foreach (Cylinder cylinder in newModel.GetElements<Cylinder>())
			{
				cylinder.InitFiringStatus();
				cylinder.UpdateFiringAngleB();
			}
			// The flag is lowered before saving. The model data is written through
			// ObjectXMLSerializer to the fixed name aa.xml in the temp folder and read back, so
			// each call overwrites that file and returns the serialized TvcDataModelData.
			TvcDataModelHelper.IsSerializing = false;
			var docPath = Path.Combine(FileVisitor.GetTempPath(), "aa.xml");
			ObjectXMLSerializer<TvcDataModelData>.Save(newModel.Data, docPath);
			var docString = File.ReadAllText(docPath);
			var doc = new XmlDocument();
			doc.LoadXml(docString);
			return doc;
		}

		/// <summary>
		/// Joins two IDs with a comma; for example, "12" and "34" give "12,34". GetFirstKey and
		/// GetSecondKey split the result back into its parts.
		/// </summary>
		private static string GetCombinedKey(string first, string second)
		{
			return first + "," + second;
		}

		/// <summary>
		/// Returns the text before the first comma, for example "12" for "12,34". A string without
		/// a comma is returned whole.
		/// </summary>
		private static string GetFirstKey(string combined)
		{
			string[] keys = combined.Split(',');
			if (keys.Length != 0)
			{
				return keys[0];
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the text between the first and second comma, for example "34" for "12,34", or an
		/// empty string when there is no comma. An ID that itself contains a comma would shift
		/// where the split falls.
		/// </summary>
		private static string GetSecondKey(string combined)
		{
			string[] keys = combined.Split(',');
			if (keys.Length > 1)
			{
				return keys[1];
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the shaft alignment document exactly as given, including null.
		/// </summary>
		public XmlDocument ConvertShaftAlignment(XmlDocument doc)
		{
			return doc;
		}

		/// <summary>
		/// Returns the crankshaft fatigue document exactly as given.
		/// </summary>
		public XmlDocument ConvertCrankShaftFatigue(XmlDocument doc)
		{
			return doc;
		}

		/// <summary>
		/// Returns the shaft fatigue document exactly as given.
		/// </summary>
		public XmlDocument ConvertShaftFatigue(XmlDocument doc)
		{
			return doc;
		}

		/// <summary>
		/// Returns the propeller blade document exactly as given.
		/// </summary>
		public XmlDocument ConvertPropellerBlade(XmlDocument doc)
		{
			return doc;
		}

		/// <summary>
		/// Returns the controllable pitch mechanism document exactly as given.
		/// </summary>
		public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
		{
			return doc;
		}
	}
}
