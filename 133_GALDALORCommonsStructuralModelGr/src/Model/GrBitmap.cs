/*
 * Displays an image from a stream as a flat, unselectable rectangle that fills a bounding box thin
 * along one axis. Each Generate clears earlier children and rewinds the stream when it can. It
 * then picks the plane from the first axis whose extent is under 0.5, testing x, then y, then z. A
 * box at least 0.5 thick on every axis produces nothing. Failures inside Generate are logged
 * rather than thrown, and no per-view-case values are set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.Plugin.Service;
using LogService = GALDALOR.Commons.Plugin.Service.LogService;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
	public class GrBitmap : Primitive3D
	{
		public delegate void GenerateDelegate();

		/// <summary>
		/// The stream and box are held by reference, so Generate uses their state at the time it
		/// runs; if either is null, Generate leaves the primitive empty after clearing it.
		/// </summary>
		private readonly Stream _imageSource;
		private readonly IBoundingBox _bounding;
		public GrBitmap(GALDALOR.Commons.DataFlow.IDataFlowTarget target, IGraphicsFactory factory, Stream imageSource, IBoundingBox bounding, string name = null) : base(target, "GrBitmap_", factory)
		{
			_imageSource = imageSource;
			_bounding = bounding;
			Name = name;
			IsSelectable = false;
		}

		public override void Generate(ICollection<IViewCase> viewCases)
		{
			try
			{
				Clear();

				if (_imageSource == null || _bounding == null)
				{
					return;
				}

				// Rewinding lets a repeated Generate give the material the image from its first
				// byte rather than from wherever an earlier read stopped; a stream that cannot
				// seek is passed on at its current position.
				if (_imageSource.CanSeek)
				{
					_imageSource.Seek(0, SeekOrigin.Begin);
				}

				ImageMaterial imageMaterial = new ImageMaterial(_factory) { Source = _imageSource, Tile = true };
				// Math.Abs keeps extents positive even when Min and Max are swapped on an axis.
				// Example: Min (0,0,0) and Max (10,0.2,5) give 10, 0.2 and 5, so the x test fails
				// and the y test passes, and a 10 by 5 rectangle is centred at (5,0.1,2.5) in the
				// xz-plane.
				double xExt = Math.Abs(_bounding.MaxPoint.X - _bounding.MinPoint.X);
				double yExt = Math.Abs(_bounding.MaxPoint.Y - _bounding.MinPoint.Y);
				double zExt = Math.Abs(_bounding.MaxPoint.Z - _bounding.MinPoint.Z);

				RectangleModel rectangleModel = null;
				if (xExt < 0.5)
				{
					// Only x-component > 0 - use yz-plane.
					rectangleModel = new RectangleModel(_factory)
					{
						Name = string.IsNullOrWhiteSpace(Name) ? "ImageSection" : Name,
						UpDirection = new Vector3D(-1, 0, 0),
						LengthDirection = new Vector3D(0, 1, 0),
						Center = new Point3D((_bounding.MaxPoint.X + _bounding.MinPoint.X) / 2.0,
							(_bounding.MaxPoint.Y + _bounding.MinPoint.Y) / 2.0,
							(_bounding.MaxPoint.Z + _bounding.MinPoint.Z) / 2.0),
						Length = yExt,
						Width = zExt,
						Material = imageMaterial,
						BackMaterial = imageMaterial
					};
				}
				else if (yExt < 0.5)
				{
					// Only y-component > 0 - use xz-plane. Use mirrored picture if needed.

					double sign = -1;
					// Length normally runs along -x; when the box's X values are reversed the
					// direction flips to +x, which mirrors the image.
					if (_bounding.MaxPoint.X < _bounding.MinPoint.X)
					{
						sign = 1; // Mirror.
					}

					rectangleModel = new RectangleModel(_factory)
					{
						Name = string.IsNullOrWhiteSpace(Name) ? "ImageButtock" : Name,
						UpDirection = new Vector3D(0, -1, 0),
						LengthDirection = new Vector3D(sign, 0, 0),
						Center = new Point3D((_bounding.MaxPoint.X + _bounding.MinPoint.X) / 2.0,
							(_bounding.MaxPoint.Y + _bounding.MinPoint.Y) / 2.0,
							(_bounding.MaxPoint.Z + _bounding.MinPoint.Z) / 2.0),
						Length = xExt,
						Width = zExt,
						Material = imageMaterial,
						BackMaterial = imageMaterial
					};
				}
				else if (zExt < 0.5)
				{
					// Only z-component > 0 - use xy plane.
					rectangleModel = new RectangleModel(_factory)
					{
						Name = string.IsNullOrWhiteSpace(Name) ? "ImageWaterplane" : Name,
						UpDirection = new Vector3D(0, 0, 1),
						LengthDirection = new Vector3D(-1, 0, 0),
						Center = new Point3D((_bounding.MaxPoint.X + _bounding.MinPoint.X) / 2.0,
							(_bounding.MaxPoint.Y + _bounding.MinPoint.Y) / 2.0,
							(_bounding.MaxPoint.Z + _bounding.MinPoint.Z) / 2.0),
						Length = xExt,
						Width = yExt,
						Material = imageMaterial,
						BackMaterial = imageMaterial
					};
				}
				else
				{
					// Can't handle 3D.
					return;
				}

				// The rectangle stays unselectable, matching the setting the constructor gives the
				// primitive itself.
				rectangleModel.IsSelectable = false;

				Add(rectangleModel);
			}
			catch (Exception e)
			{
				LogService.Error("", MethodBase.GetCurrentMethod(), e, false, true);
			}
		}

		protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
		{
		}

	}
}
