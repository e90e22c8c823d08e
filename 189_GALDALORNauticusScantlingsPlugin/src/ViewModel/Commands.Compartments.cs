/*
 * Implements the compartment commands of the scantlings view model: creating, mapping, unmapping,
 * joining, unjoining and bulk-editing compartments, and keeping the workspace's geometric
 * compartments in step with the CSIS compartment records held in the ship's CompAndLoads data set.
 * Each command reads the current workspace item or selection, usually asks the user through a
 * modal dialog owned by the main window, and then changes CSIS records through CompartmentsDSF and
 * the Compartment extension methods. Whenever a command changes something, it publishes
 * CompartmentChanged, and usually SelectionChanged, on the event aggregator so other views
 * refresh. Positions move between metres (geometry bounding boxes, CSIS lengths) and millimetres
 * (frame table lookups), so values are multiplied or divided by 1000 at each boundary. Exceptions
 * are caught per command; CreateCompartments logs them, and the other commands write the message
 * to the console.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using OBBEBEX.One.Geometry;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.UserControls;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.ViewModels;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.PDFLibraryAll;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Commons.GenericDataControl;


namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
	public partial class Commands : ViewModelBase
	{
		/// <summary>
		/// Proposes the aft bulkhead frame number for the new-compartment dialog when a cross
		/// section is the current item. It returns null when there is no position expression, no
		/// GirdersAndBulkheads model, no frame table, no bulkhead position is found, or the item is
		/// not a CrossSectionPart.
		/// </summary>
		private string FindLowerPosition()
		{
			if (Workspace.CurrentItem is CrossSectionPart)
			{
				CrossSectionPart crossSectionPart = Workspace.CurrentItem as CrossSectionPart;
				if (string.IsNullOrEmpty(crossSectionPart?.PositionExpression))
				{
					return null;
				}

				List<double> positions = new List<double>();
				var frames = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
				var girdersAndBulkheads = Workspace.Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
				if (girdersAndBulkheads == null)
				{
					return null;
				}

				if (frames != null)
				{
					// The same current item is also tested as a transverse bulkhead. When the
					// selected compartment's aft end (minimum X) lies on that bulkhead within
					// tolerance, the bulkhead itself is the aft boundary. Its metre position is
					// scaled by 1000 because the frame table lookups take millimetres.
					TransverseBulkheadPart transverseBulkheadPart = Workspace.CurrentItem as TransverseBulkheadPart;
					if (transverseBulkheadPart != null)
					{
						Compartment currentComp = Workspace.SelectionContext.Selected as Compartment;
						if (currentComp != null)
						{							
							if (System.Math.Abs(currentComp.BoundingBox.MinPoint.X - transverseBulkheadPart.Position.ValueInMeter) <
							        Tolerance.Default)
							{
								
								return frames.GetFrameNoAtPos(transverseBulkheadPart.Position.ValueInMeter * 1000);
							}

						}

					}

					double maxPos = 0;
					// Only girder locations flagged with a bulkhead are kept, and their frame
					// numbers are turned into millimetre positions in girder-list order. No
					// sorting happens here, so positions[0] is simply the first bulkhead-bearing
					// location.
					positions.AddRange(girdersAndBulkheads.GirderPositions.Locations.Where(item => item.HasBulkhead).Select(item => frames.GetPosOfFrameNo(item.XPosition)));

					if (positions.Count > 0)
					{
						// If the first bulkhead coincides with the section (within 0.01 mm), it is
						// used directly.
						if (System.Math.Abs(positions[0] - crossSectionPart.Position.ValueInMillimeter) <0.01)
						{
							maxPos = positions[0];
						}
						// Otherwise the nearest bulkhead strictly aft of the section, less the
						// tolerance, is taken. Example: bulkheads at 10000, 25000 and 40000 mm
						// with the section at 30000 mm gives 25000. If no bulkhead lies aft,
						// FirstOrDefault yields 0, and the frame number at position 0 is returned.
						if (System.Math.Abs(positions[0] - crossSectionPart.Position.ValueInMillimeter) >0.01)
						{
							double FirstValue = crossSectionPart.Position.ValueInMillimeter - Tolerance.Default;
							maxPos = positions.Where(i => i < FirstValue).OrderByDescending(i => i).FirstOrDefault();
						}

						string lowerPos = frames.GetFrameNoAtPos(maxPos);
						positions.Clear();
						return lowerPos;
					}


				}

				return null;

			}

			return null;
		}
		/// <summary>
		/// Opens the new-compartment dialog and, on OK, creates the CSIS compartment, plus a
		/// mirrored twin when the geometry is a half model. A compartment selected in the view is
		/// linked to the new record, and with no selection an unlinked, simplified record is
		/// created.
		/// </summary>
		private void CreateCompartments()
		{
			try
			{
				CsisShip csisShip = GetCsisShip();
				Compartment selectedCompartment = Workspace.SelectionContext.Selected as Compartment;
				Compartment currentCompartment = selectedCompartment;
				bool isSimplifiedCompartment = true;
				// With nothing selected the compartment is treated as simplified, so the
				// frame-number bounds entered in the dialog drive its extent.
				if (selectedCompartment!=null)
				{
					isSimplifiedCompartment = selectedCompartment.Simplified;
				}

				if (!isSimplifiedCompartment)
				{
					// For a detailed (non-simplified) selection, the port twin from a half model
					// is used, so the record is built from that compartment's geometry.
					currentCompartment = selectedCompartment.GetPortTwin_IfHalfModel();
				}
					

				NewCompartmentDialog dialog = new NewCompartmentDialog { Owner = Application.Current.MainWindow };
				NewCompartmentViewModel viewModel = new NewCompartmentViewModel();
				if (currentCompartment!=null)
				{
					viewModel.Type = currentCompartment.EstimateCompartmentType(csisShip);
				}
				else
				{
					viewModel.Type = 0;
				}
				
				viewModel.HoldNo = 1;
				viewModel.Simplified = isSimplifiedCompartment;
				// The dialog's aft and forward defaults come from the current cross section's
				// surrounding bulkheads. Either may be null, leaving the field empty.
				viewModel.BulkheadAft = FindLowerPosition();
				viewModel.BulkheadFwd = FindGreaterPosition();
				
				// The offered type list depends on the ship's rule set, checked through
				// csisShipDataDSF.
				if (csisShipDataDSF.IsCSR_H(csisShip))
				{
					viewModel.TypeList = CSRCompartmentType.DataSourceListCSRH;
				}
				else
				{
					viewModel.TypeList = CSRCompartmentType.DataSourceListGALRETO;
				}
					
				dialog.DataContext = viewModel;
				if (dialog.ShowDialog() == true)
				{
					CreateCSISCompartment(currentCompartment, isSimplifiedCompartment, viewModel.Name, viewModel.Type, viewModel.HoldNo, viewModel.BulkheadAft, viewModel.BulkheadFwd);

					if (currentCompartment != null)
					{
						// A geometry part with no starboard extent is a half model. The other
						// side's compartment is then created too, with the same type, hold number
						// and frame bounds, and a name derived from the mirrored compartment's
						// mean Y.
						if (currentCompartment.GeometryPart != null && !currentCompartment.GeometryPart.BoundingBox.HasStarboardExtent())
						{
							Compartment mirroredCompartment = currentCompartment.GeometryPart.GetMirroredCompartment(currentCompartment);
							if (mirroredCompartment != null)
							{
								string name = CompartmentsDSF.MirrorCompartmentName(viewModel.Name,
									(mirroredCompartment.BoundingBox.MinPoint.Y + mirroredCompartment.BoundingBox.MaxPoint.Y) / 2);
								CreateCSISCompartment(mirroredCompartment, isSimplifiedCompartment, name, viewModel.Type, viewModel.HoldNo, viewModel.BulkheadAft, viewModel.BulkheadFwd);
							}
						}

						// The events carry the originally selected compartment, not the port twin
						// that was actually linked.
						eventAggregator.Publish(new SelectionChanged
						{
							Sender = this,
							Selected = selectedCompartment,
							Item = Workspace.CurrentItem
						});

						eventAggregator.Publish(new CompartmentChanged
						{
							Sender = this,
							Selected = selectedCompartment
						});
					}
				}
			}
			catch (Exception e)
			{
				GALDALOR.Commons.Plugin.Service.LogService.Error("Fail to create compartment. " + e.Message, e, true, false);
			}
		}

		/// <summary>
		/// Builds one CSIS compartment record and returns it. When a geometric compartment is
		/// given, the method links that compartment to the record and records its centre of gravity
		/// as a point in tank.
		/// </summary>
		private CCompartment CreateCSISCompartment(Compartment compartment, bool simplifiedCompartment, string name, CSRCompartmentTypeEnum type, int holdNo, string bulkheadAft, string bulkheadFwd)
		{
			CsisShip csisShip = GetCsisShip();
			double maxPos = 0;
			double minPos = 0;
			double length = 0;
			// For a simplified compartment the extent comes from frame numbers. Example: aft frame
			// at 50000 mm and forward frame at 70000 mm give 50 and 70 m, a length of 20 m, and
			// later a CgX of 60 m. The absolute value keeps the length positive even if the frames
			// are entered the other way round.
			if (simplifiedCompartment)
			{
				maxPos = csisShip.FrameTable.GetPosOfFrameNo(bulkheadAft) / 1000;
				minPos = csisShip.FrameTable.GetPosOfFrameNo(bulkheadFwd) / 1000;
				length = Math.Abs(minPos - maxPos);
			}

			// The new record is given fixed defaults for the flow-through and overpumping
			// pressures, the sloshing density and the vessel area. The user can change these later
			// in the CompAndLoads editor.
			CCompartment csisCompartment = CompartmentsDSF.NewCompartment(csisShip.CompAndLoads.DataSet, name);

			CompartmentsDSF.SetCSISCompartmentCSRType(csisCompartment, type);
			CompartmentsDSF.SetCSISCompartmentHoldNo(csisCompartment, holdNo);
			CompartmentsDSF.SetCSISCompartmentPrismaticHold(csisCompartment, simplifiedCompartment);
			CompartmentsDSF.SetCSISCompartmentBallastWaterExchangeByFlowThrough(csisCompartment, false);
			CompartmentsDSF.SetCSISCompartmentOverpressureFlowThroughBWE(csisCompartment, 25);
			CompartmentsDSF.SetCSISCompartmentOverpumpingPressure(csisCompartment, 25);
			CompartmentsDSF.SetCSISCompartmentDensitySloshing(csisCompartment, 1.025);
			CompartmentsDSF.SetCSISCompartmentVesselArea(csisCompartment, VesselAreaEnum.InsideLongitudinalBulkheads);

			if (simplifiedCompartment)
			{
				CompartmentsDSF.SetCSISCompartmentFrameNoAftEnd(csisCompartment, bulkheadAft);
				CompartmentsDSF.SetCSISCompartmentFrameNoFwdEnd(csisCompartment, bulkheadFwd);
				CompartmentsDSF.SetCSISCompartmentLength(csisCompartment, RoundTomm(length));
			}

			if (compartment != null)
			{
				// The record is marked as derived from geometry rather than from user input.
				csisCompartment.mDataFromUser = false;
				MCrossSection cs = null;
				// Only bunker compartments need a hull cross section, taken at the compartment's
				// mid-length frame. If that extraction throws, only a warning is logged and the
				// data update proceeds with a null section.
				if (type == CSRCompartmentTypeEnum.Bunker)
				{
					double xPosInMeter = (compartment.BoundingBox.MinPoint.X + compartment.BoundingBox.MaxPoint.X)/2.0;
					string frameNoAtPos = csisShip.FrameTable.GetFrameNoAtPos(xPosInMeter*1000);
					HullModel3D hullModel3D = new HullModel3D();
					try
					{
						Intersection2D i2d;
						cs = hullModel3D.GetCrossSectionAndIntersectionAtXPosition(csisShip,
							new LongitudinalPos(frameNoAtPos, xPosInMeter*1000), out i2d);
					}
					catch (Exception e)
					{
						LogService.Warning("Compartments", "Unable to extract hopper and top wing data for compartment '" + name + "'. " + e.Message, e, true, false);
					}
				}

				compartment.UpdateCSISCompartmentData(csisCompartment, csisShip, cs);

				// A non-negative CsisMapping means the compartment was already linked. Its
				// centre-of-gravity point is removed from the old record so the same point is not
				// listed in two tanks.
				if (compartment.CsisMapping >= 0)
				{
					CCompartment oldCSISComp = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, compartment.CsisMapping);
					if (oldCSISComp != null)
					{
						CompartmentsDSF.DeletePointInTank(oldCSISComp, compartment.CgX, compartment.CgY, compartment.CgZ, "");
					}
				}

				CompartmentsDSF.NewCPointInTank(csisCompartment, compartment.CgX, compartment.CgY, compartment.CgZ, compartment.GeometryMappingId);
				// The link is stored both as the record id and as the object reference. Other
				// commands read both.
				compartment.CsisMapping = csisCompartment.CCompartment_Id;
				compartment.CsisReference = csisCompartment;
				if (simplifiedCompartment)
				{
					// A simplified compartment's longitudinal centre is reset to the midpoint
					// between its two frame positions, overriding the geometric value.
					compartment.CgX = RoundTomm((minPos + maxPos) / 2);
				}
			}
			return csisCompartment;
		}

		/// <summary>
		/// Rounds a metre value to three decimals, that is to whole millimetres, with exact
		/// midpoints rounded away from zero instead of to even.
		/// </summary>
		private static double RoundTomm(double value)
		{
			return Math.Round(value, 3, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Only flags the current geometry part for automatic mapping and stamps its model with the
		/// current time. No mapping is done in this method itself.
		/// </summary>
		private void AutoMapCompartments()
		{
			GeometryPartConceptModel geometryPartConceptModel = Workspace.CurrentItem as GeometryPartConceptModel;
			if (geometryPartConceptModel == null)
			{
				return;
			}
			geometryPartConceptModel.GetGeometryPart().TryMapCompartments = true;
			geometryPartConceptModel.LastModified = DateTime.Now;
		}

		/// <summary>
		/// Lets the user pick which CSIS compartment the selected geometric compartment maps to,
		/// with its current mapping preselected.
		/// </summary>
		private void MapCompartments()
		{
			try
			{
				Compartment compartment = Workspace.SelectionContext.Selected as Compartment;
				if (compartment != null)
				{
					MapCompartmentDialog dialog = new MapCompartmentDialog();
					MapCompartmentViewModel viewModel = new MapCompartmentViewModel();
					viewModel.CompartmentsList = compartment.GetCSISCompartmentsList(GetCsisShip());
					viewModel.SelectedCompartment = compartment.CsisMapping;
					dialog.DataContext = viewModel;
                    dialog.Owner = System.Windows.Application.Current.MainWindow;
					if (dialog.ShowDialog() == true)
					{
						CsisShip csisShip = GetCsisShip();
						// Mapping is treated as symmetric unless the geometry service reports
						// asymmetric geometry parts or, when the parts are symmetric, asymmetric
						// compartments. Without the service it stays symmetric.
						bool isSymmetric = true;
						IGlobalGeometryAndRoomsService globalGeometryAndRoomsService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
						if (globalGeometryAndRoomsService != null)
						{
							isSymmetric = globalGeometryAndRoomsService.IsSymmetricGeometryParts();
							if (isSymmetric)
							{
								isSymmetric = globalGeometryAndRoomsService.IsSymmetricCompartments();
							}
						}
						compartment.MapToCSISCompartment(csisShip, viewModel.SelectedCompartment, isSymmetric);

						if (compartment.CsisReference is CCompartment csisComp)
						{
							// Only 2D records are refreshed from geometry here. 3D records are
							// left as mapped.
							if (!csisComp.Is3DCompartment)
							{
								MCrossSection cs = null;
								// Unlike in CreateCSISCompartment, a failing cross-section
								// extraction is not caught here. It reaches the outer catch, so
								// neither the data update nor the events happen.
								if (CompartmentsDSF.GetCSISCompartmentCSRType(csisComp) == (int)CSRCompartmentTypeEnum.Bunker)
								{
									double xPosInMeter = (compartment.BoundingBox.MinPoint.X + compartment.BoundingBox.MaxPoint.X) / 2.0;
									string frameNoAtPos = csisShip.FrameTable.GetFrameNoAtPos(xPosInMeter * 1000);
									HullModel3D hullModel3D = new HullModel3D();
									Intersection2D i2d;
									cs = hullModel3D.GetCrossSectionAndIntersectionAtXPosition(csisShip,
										new LongitudinalPos(frameNoAtPos, xPosInMeter * 1000), out i2d);
								}
								compartment.UpdateCSISCompartmentData(csisComp, csisShip, cs);
								// When the mapped record is the parent of joined compartments, its
								// values are rebuilt from its children using the ship's moulded
								// depth.
								if (CompartmentsDSF.IsParentOfJoined(csisComp))
								{
									double depth = csisShip.ShipData.GetDouble(AttrShip.IDAD_SHIP_D);
									CompartmentsDSF.UpdateJoinCompartmentsFromChildren(csisComp, csisShip.FrameTable, depth);
								}
							}
						}

						eventAggregator.Publish(new SelectionChanged
						{
							Sender = this,
							Selected = compartment,
							Item = Workspace.CurrentItem
						});

						eventAggregator.Publish(new CompartmentChanged
						{
							Sender = this,
							Selected = compartment
						});
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Removes the CSIS mapping from every selected compartment after a yes/no confirmation,
		/// and drops each one from the geometry service's mapping cache.
		/// </summary>
		private void UndoMapCompartments()
		{
			try
			{
				List<Compartment> compartmentsList = new List<Compartment>();
				foreach (object obj in Workspace.SelectionContext.SelectedObjects)
				{
					Compartment compartment = obj as Compartment;
					if (compartment != null)
					{
						compartmentsList.Add(compartment);
					}
				}

				if (compartmentsList.Count > 0)
				{
					if (MessageBox.Show(@"Do you want to undo mapping of the selected compartment(s)?", "Undo mapping",
						    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					{
						bool isSymmetric = true;
						IGlobalGeometryAndRoomsService globalGeometryAndRoomsService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
						if (globalGeometryAndRoomsService != null)
						{
							isSymmetric = globalGeometryAndRoomsService.IsSymmetricGeometryParts();
							if (isSymmetric)
							{
								isSymmetric = globalGeometryAndRoomsService.IsSymmetricCompartments();
							}
						}

						foreach (Compartment compartment in compartmentsList)
						{
							compartment.UndoMapToCSISCompartment(GetCsisShip(), isSymmetric);
							if (globalGeometryAndRoomsService != null)
							{
								globalGeometryAndRoomsService.RemoveFromMappingCache(compartment);
							}
						}
					}


					// These events sit outside the confirmation check, so they are published even
					// when the user answers No. With several compartments selected,
					// CompartmentChanged carries the whole list; otherwise it carries the single
					// compartment.
					eventAggregator.Publish(new SelectionChanged
					{
						Sender = this,
						Selected = compartmentsList[0],
						Item = Workspace.CurrentItem
					});

					if (compartmentsList.Count > 1)
					{
						eventAggregator.Publish(new CompartmentChanged
						{
							Sender = this,
							Selected = compartmentsList
						});
					}
					else
					{
						eventAggregator.Publish(new CompartmentChanged
						{
							Sender = this,
							Selected = compartmentsList[0]
						});
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Joins two or more selected compartments into one CSIS compartment with a user-given
		/// name, and also joins their mirrored counterparts for a half model.
		/// </summary>
		private void JoinCompartments()
		{
			try
			{
				List<Compartment> compartmentsList = new List<Compartment>();
				foreach (var o in Workspace.SelectionContext.SelectedObjects)
				{
					if (o is Compartment)
					{
						compartmentsList.Add(o as Compartment);
					}
				}

				if (compartmentsList.Count > 1)
				{
					// Is3DCompartment is compared as a nullable value, so an unmapped compartment
					// (null) next to a mapped one also counts as a 2D/3D mismatch and aborts the
					// join.
					bool? is3DFirstComp = (compartmentsList[0].CsisReference as CCompartment)?.Is3DCompartment;

					for (int i = 1; i < compartmentsList.Count; i++)
					{
						bool? is3DCurrentComp = (compartmentsList[i].CsisReference as CCompartment)?.Is3DCompartment;
						if (is3DFirstComp != is3DCurrentComp)
						{
							MessageBox.Show("Can't join 2D and 3D compartments", "Join", MessageBoxButton.OK, MessageBoxImage.Warning);
							return;
						}
					}

					JoinCompartmentsDialog dialog = new JoinCompartmentsDialog();
					JoinCompartmentsViewModel viewModel = new JoinCompartmentsViewModel();
					dialog.DataContext = viewModel;
					dialog.Owner = Application.Current.MainWindow;
					if (dialog.ShowDialog() == true)
					{
						ArrayList csisCompartmentsList = new ArrayList();
						CsisShip csisShip = GetCsisShip();
						foreach (Compartment compartment in compartmentsList)
						{
							// Selected compartments with no CSIS record for their CsisMapping are
							// silently left out of the join.
							CCompartment csisCompartment =
								CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, compartment.CsisMapping);
							if (csisCompartment != null)
							{
								csisCompartmentsList.Add(csisCompartment);
							}
						}



						// The join uses the frame table and the ship's depth from the principal
						// data.
						CompartmentsDSF.JoinCompartments(csisShip.CompAndLoads.DataSet, csisShip.FrameTable, csisCompartmentsList, csisShip.ShipData.CVesselPrincipleDataAttr.mD, viewModel.Name);

						// Half-model check is made on the first selected compartment only. Mirrors
						// already in the joined list are skipped so a record is not joined twice,
						// and the mirrored join runs only when at least two mirrors are found. The
						// mirror name is taken from the first mirror's centre-of-gravity Y.
						if (compartmentsList[0].GeometryPart != null && !compartmentsList[0].GeometryPart.BoundingBox.HasStarboardExtent())
						{
							ArrayList mirroredCsisCompartmentsList = new ArrayList();
							foreach (CCompartment compartment in csisCompartmentsList)
							{
								CCompartment mirroredCompartment =
									CompartmentsDSF.GetMirroredCSISCompartment(csisShip.CompAndLoads.DataSet, compartment);
								if (mirroredCompartment != null && !csisCompartmentsList.Contains(mirroredCompartment))
								{
									mirroredCsisCompartmentsList.Add(mirroredCompartment);
								}
							}

							if (mirroredCsisCompartmentsList.Count > 1)
							{
								double y = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(mirroredCsisCompartmentsList[0] as CCompartment);
								string newCompName = CompartmentsDSF.MirrorCompartmentName(viewModel.Name, y);
								CompartmentsDSF.JoinCompartments(csisShip.CompAndLoads.DataSet, csisShip.FrameTable, mirroredCsisCompartmentsList,
									csisShip.ShipData.CVesselPrincipleDataAttr.mD, newCompName);
							}
						}

						//Mapping
						PluginWorkspace workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
						if (workspace != null)
						{
							// After joining, every valid mapping across all geometry parts in the
							// workspace is refreshed, because any compartment may now point at a
							// joined child.
							foreach (GeometryPartConceptModel part in workspace.Children.OfType<GeometryPartConceptModel>().ToList())
							{
								GeometryPart geometry = part.GetGeometryPart();
								if (geometry != null)
								{
									foreach (Compartment c in geometry.Compartments)
									{
										if (c.CSISCompartmentMappingOk(csisShip))
										{
											c.UpdateJoinedCSISCompartmentMapping(csisShip);
										}
									}
								}
							}
						}

						eventAggregator.Publish(new CompartmentChanged
						{
							Sender = this,
							Selected = compartmentsList[0]
						});
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Splits the joined CSIS compartments of the selected compartments back into their parts
		/// after confirmation, then refreshes mappings across the workspace as JoinCompartments
		/// does.
		/// </summary>
		private void UndoJoinCompartments()
		{
			try
			{
				List<Compartment> compartmentsList = new List<Compartment>();
				foreach (object o in Workspace.SelectionContext.SelectedObjects)
				{
					if (o is Compartment)
					{
						compartmentsList.Add(o as Compartment);
					}
				}

				if (compartmentsList.Count > 0)
				{
					if (MessageBox.Show(@"Do you want to undo joining of the selected compartment(s)?", "Undo joining",
						    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					{
						CsisShip csisShip = GetCsisShip();
						foreach (Compartment compartment in compartmentsList)
						{
							compartment.UndoJoining(csisShip);
						}

						//Mapping
						PluginWorkspace workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
						if (workspace != null)
						{
							foreach (GeometryPartConceptModel part in workspace.Children.OfType<GeometryPartConceptModel>().ToList())
							{
								GeometryPart geometry = part.GetGeometryPart();
								if (geometry != null)
								{
									foreach (Compartment c in geometry.Compartments)
									{
										if (c.CSISCompartmentMappingOk(csisShip))
										{
											c.UpdateJoinedCSISCompartmentMapping(csisShip);
										}
									}
								}
							}
						}

						// Unlike in UndoMapCompartments, the event is published only after the
						// user confirms.
						eventAggregator.Publish(new CompartmentChanged
						{
							Sender = this,
							Selected = compartmentsList[0]
						});
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Opens the full CompAndLoads editor after showing a busy cursor, and only if the
		/// tank-plan view model reports that the model can be built.
		/// </summary>
		private void EditCompartments()
		{
			try
			{
				MouseCursor.SetBusyState();
				NEOTankPlanAndCompAndLoadsViewModel nEOTankPlanAndCompAndLoadsViewModel = new NEOTankPlanAndCompAndLoadsViewModel();
				bool flag = nEOTankPlanAndCompAndLoadsViewModel.CanBuildModel();
				if (!flag)
				{
					return;
				}

				CompAndLoadsDialog compAndLoadsDialog = new CompAndLoadsDialog();
				compAndLoadsDialog.Owner = System.Windows.Application.Current.MainWindow;
				compAndLoadsDialog.ShowDialog();
				// Events are sent only when the dialog reports applied changes. CompartmentChanged
				// carries the current workspace item, not a compartment, and is published before
				// SelectionChanged.
				if (compAndLoadsDialog.IsModificationApplied)
				{
					eventAggregator.Publish(new CompartmentChanged
					{
						Sender = this,
						Selected = Workspace.CurrentItem
					});

					eventAggregator.Publish(new SelectionChanged
					{
						Sender = this,
						Selected = Workspace.SelectionContext.Selected as Compartment,
						Item = Workspace.CurrentItem
					});
				}				
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}
	}
}
