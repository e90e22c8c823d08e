/*
 * Builds the list of cross-section planes used for load integration. Each valid, distinct position
 * of every LoadCrossSections becomes one CrossSectionPlaneInfo. The combined list is sorted, and
 * then each entry is given a section name numbered separately per plane type. The sort must run
 * before AssignSectionNames because the numbering follows list order, and ResolveIndexFormat
 * supplies the shared digit width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using Length = QuantityTypes.Length;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.HydroD.HydroModeling
{
	public class CrossSectionPlaneInfo
	{
		public required string CrossSectionName { get; init; }
		public required IntegrationSide IntegrationSide { get; init; }
		public required SectionPlaneType PlaneType { get; init; }
		public required Length PositionLength { get; init; }
		public required Position3D Position3D { get; init; }
		public string SectionName { get; set; } = null!;
	}

	public class CrossSectionPlaneInfoProvider
	{
		internal static IEnumerable<CrossSectionPlaneInfo> GetAllLoadCrossSectionsInfo(
			IEnumerable<LoadCrossSections>? allCrossSectionsFromParent)
		{
			// Positions closer than 1e-06 are merged before mapping. A null input yields null
			// here, which both later calls accept, so an empty list is returned. At the same plane
			// type and position, non-Positive sides sort before Positive ones because false orders
			// before true.
			var crossSectionInfos = allCrossSectionsFromParent?.SelectMany(crossSection =>
					LoadCrossSections.GetDistinctListOfAllValidCrossSectionPositions(crossSection.Sections, 1e-06)
						.Select(positionLength => new CrossSectionPlaneInfo
						{
							CrossSectionName = crossSection.Name,
							IntegrationSide = crossSection.IntegrationSide,
							PlaneType = crossSection.SectionPlaneType,
							PositionLength = positionLength,
							Position3D = LoadCrossSections.ConvertLengthToPosition3D(crossSection, positionLength),
						})
				)
				.OrderBy(csi => csi.PlaneType)
				.ThenBy(csi => csi.PositionLength.Value)
				.ThenBy(csi => csi.IntegrationSide == IntegrationSide.Positive)
				.ToList();
			
			AssignSectionNames(crossSectionInfos);
			return crossSectionInfos ?? [];
		}
		
		internal static void AssignSectionNames(List<CrossSectionPlaneInfo>? crossSectionInfos)
		{
			int yzPlaneCount = 1;
			int xzPlaneCount = 1;
			int xyPlaneCount = 1;

			int format = ResolveIndexFormat(crossSectionInfos);

			foreach (var crossSectionPlaneInfo in crossSectionInfos ?? [])
			{
				// Each plane type keeps its own counter starting at 1, but all types share one
				// width. With 12 entries, the first YZ plane is SECL101 and the first XZ plane is
				// SECL201. Any other plane type gets an empty name and advances no counter.
				crossSectionPlaneInfo.SectionName = crossSectionPlaneInfo.PlaneType switch
				{
					SectionPlaneType.YZ => "SECL1" + (yzPlaneCount++).ToString("0".Repeat(format)),
					SectionPlaneType.XZ => "SECL2" + (xzPlaneCount++).ToString("0".Repeat(format)),
					SectionPlaneType.XY => "SECL3" + (xyPlaneCount++).ToString("0".Repeat(format)),
					_ => string.Empty,
				};
			}
		}

		/// <summary>
		/// Returns the digit count of the entry total, never less than 2. For example, 150 entries
		/// give floor(log10 150 + 1) = 3. Ten or fewer entries, an empty list or null all give 2.
		/// </summary>
		internal static int ResolveIndexFormat(List<CrossSectionPlaneInfo>? crossSectionInfos)
		{
			int format = 2;
			if (crossSectionInfos?.Count > 0)
			{
				format = (int)Math.Floor(Math.Log10(crossSectionInfos.Count) + 1);
			}

			if (crossSectionInfos?.Count <= 10)
			{
				format = 2;
			}

			return format;
		}
	}
}
