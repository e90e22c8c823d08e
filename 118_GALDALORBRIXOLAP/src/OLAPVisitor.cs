/*
 * Runs MDX queries through ADOMD.NET and turns the returned cell sets into results. Each Execute
 * method opens its own connection from the OLAPConnectionString app setting. It may run a subcube
 * command first, then loads one to three cell sets in order and passes them to the matching Fill
 * method. The connection is closed in finally. LoadHierarchy builds an OLAPDTO tree from the
 * members on axis 0 through overridable TryAddChild, CreateDTO and MapDTO.
 */
using System;
using System.Collections;
using System.Configuration;
using Microsoft.AnalysisServices.AdomdClient;


namespace GALDALOR.BRIX.OLAP
{
	public abstract partial class OLAPVisitor
	{
		/// <summary>
		/// Read in the constructor; every Execute method builds a fresh AdomdConnection from it.
		/// </summary>
		protected string connectionString = null;

		public OLAPVisitor()
		{
			connectionString = ConfigurationManager.AppSettings["OLAPConnectionString"];
		}


		/// <summary>
		/// Needs an already open connection, which the caller owns and must close; each query text
		/// is echoed to the console first.
		/// </summary>
		protected CellSet LoadCellSet(AdomdConnection connection, string mdx)
		{
			Console.WriteLine(mdx);
			AdomdCommand command = connection.CreateCommand();
			command.CommandText = mdx;
			return command.ExecuteCellSet();
		}
		
		/// <summary>
		/// Queries run one after another on the shared connection, and results keep the order of
		/// mdxs.
		/// </summary>
		protected CellSet[] LoadCellSets(AdomdConnection connection, string[] mdxs)
		{
			ArrayList list = new ArrayList();
			foreach(string mdx in mdxs)
				list.Add(LoadCellSet(connection, mdx));
			
			return (CellSet[])list.ToArray(typeof(CellSet));
		}
		
		/// <summary>
		/// The subcube command runs first on the same connection, so its effect on that session
		/// reaches every query in mdxs.
		/// </summary>
		protected CellSet[] LoadCellSets(AdomdConnection connection, string subcube, string[] mdxs)
		{
			AdomdCommand command = connection.CreateCommand();
			command.CommandText = subcube;
			command.Execute();
			
			return LoadCellSets(connection, mdxs);
		}

		/// <summary>
		/// Opens a connection for this call only and hands the single cell set to Fill. Finally
		/// closes it whether the query or Fill succeeds or throws, and any exception still reaches
		/// the caller.
		/// </summary>
		protected ArrayList ExecuteHierarchy(string mdx)
		{
			ArrayList root = new ArrayList();
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				CellSet cellset = LoadCellSet(connection, mdx);
				root = Fill(cellset);
				return root;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		
		protected ArrayList ExecuteHierarchy2Sets(string mdx1, string mdx2)
		{
			ArrayList root = new ArrayList();
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				CellSet cellset1 = LoadCellSet(connection, mdx1);
				CellSet cellset2 = LoadCellSet(connection, mdx2);

				root = Fill2Sets(cellset1, cellset2);

				return root;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		
		protected ArrayList ExecuteHierarchy2Sets(string subcube, string mdx1, string mdx2)
		{
			ArrayList root = new ArrayList();
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				// Runs before mdx1 and mdx2 so both queries see the subcube on this session.
				AdomdCommand command = connection.CreateCommand();
				command.CommandText = subcube;
				command.Execute();

				CellSet cellset1 = LoadCellSet(connection, mdx1);
				CellSet cellset2 = LoadCellSet(connection, mdx2);

				root = Fill2Sets(cellset1, cellset2);

				return root;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		
		/// <summary>
		/// Same connection lifetime as ExecuteHierarchy, but FillCrossjoin turns the cell set into
		/// an array of OLAPCollection groups.
		/// </summary>
		protected OLAPCollection[] ExecuteCrossjoinHierarchy(string mdx)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				CellSet cellset = LoadCellSet(connection, mdx);
				OLAPCollection[] olapCollections = FillCrossjoin(cellset);

				return olapCollections;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		protected OLAPCollection[] ExecuteCrossjoinHierarchy2Sets(string mdx1, string mdx2)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				CellSet cellset1 = LoadCellSet(connection, mdx1);
				CellSet cellset2 = LoadCellSet(connection, mdx2);
				OLAPCollection[] olapCollections = FillCrossjoin2Sets(cellset1, cellset2);

				return olapCollections;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		
		protected OLAPCollection[] ExecuteCrossjoinHierarchy2Sets(string subcube, string mdx1, string mdx2)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				AdomdCommand command = connection.CreateCommand();
				command.CommandText = subcube;
				command.Execute();

				CellSet cellset1 = LoadCellSet(connection, mdx1);
				CellSet cellset2 = LoadCellSet(connection, mdx2);
				OLAPCollection[] olapCollections = FillCrossjoin2Sets(cellset1, cellset2);

				return olapCollections;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		
		/// <summary>
		/// Returns whatever FillSingleValue extracts, typed as object, so callers must cast it.
		/// </summary>
		protected object ExecuteSingleValue(string mdx)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				CellSet cellset = LoadCellSet(connection, mdx);
				object result = FillSingleValue(cellset);

				return result;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		
		protected object ExecuteSingleValue(string mdx1, string mdx2)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				CellSet cellset1 = LoadCellSet(connection, mdx1);
				CellSet cellset2 = LoadCellSet(connection, mdx2);
				object result = FillSingleValue(cellset1, cellset2);

				return result;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		
		/// <summary>
		/// A three-string ExecuteSingleValue already exists with subcube first, so this three-query
		/// form needs its own name.
		/// </summary>
		protected object ExecuteSingleValue3MDX(string mdx1, string mdx2, string mdx3)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				CellSet cellset1 = LoadCellSet(connection, mdx1);
				CellSet cellset2 = LoadCellSet(connection, mdx2);
				CellSet cellset3 = LoadCellSet(connection, mdx3);
				object result = FillSingleValue(cellset1, cellset2, cellset3);

				return result;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		
		protected object ExecuteSingleValue(string subcube, string mdx1, string mdx2)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				AdomdCommand command = connection.CreateCommand();
				command.CommandText = subcube;
				command.Execute();

				CellSet cellset1 = LoadCellSet(connection, mdx1);
				CellSet cellset2 = LoadCellSet(connection, mdx2);
				object result = FillSingleValue(cellset1, cellset2);

				return result;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		
		/// <summary>
		/// ExecuteSingleValue(string, string) is already the two-query form, so this subcube
		/// variant has its own name.
		/// </summary>
		protected object ExecuteSingleValueSubCube(string subcube, string mdx)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				AdomdCommand command = connection.CreateCommand();
				command.CommandText = subcube;
				command.Execute();

				CellSet cellset1 = LoadCellSet(connection, mdx);
				object result = FillSingleValue(cellset1);

				return result;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// The list variants below differ only by a leading subcube command or a second query
		/// passed to FillList.
		/// </summary>
		protected ArrayList ExecuteList(string mdx)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				CellSet cellset = LoadCellSet(connection, mdx);
				ArrayList result = FillList(cellset);

				return result;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		protected ArrayList ExecuteListSubCube(string subcube, string mdx)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				AdomdCommand command = connection.CreateCommand();
				command.CommandText = subcube;
				command.Execute();

				CellSet cellset = LoadCellSet(connection, mdx);
				ArrayList result = FillList(cellset);

				return result;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		protected ArrayList ExecuteList(string mdx1, string mdx2)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				CellSet cellset1 = LoadCellSet(connection, mdx1);
				CellSet cellset2 = LoadCellSet(connection, mdx2);
				ArrayList result = FillList(cellset1, cellset2);

				return result;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		protected ArrayList ExecuteList(string subcube, string mdx1, string mdx2)
		{
			AdomdConnection connection = new AdomdConnection(connectionString);
			connection.Open();
			try
			{
				AdomdCommand command = connection.CreateCommand();
				command.CommandText = subcube;
				command.Execute();

				CellSet cellset1 = LoadCellSet(connection, mdx1);
				CellSet cellset2 = LoadCellSet(connection, mdx2);
				ArrayList result = FillList(cellset1, cellset2);

				return result;
			}
			catch
			{
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Walks up from test's parent and returns the first DTO whose ID equals that ancestor's
		/// caption. For a member with parent B and grandparent A, where dtos holds only A, the
		/// first pass finds no B, and the recursive call on B matches A. Returns null for an empty
		/// list or once an ancestor has no parent. With duplicate IDs, the earliest entry in dtos
		/// wins.
		/// </summary>
		protected virtual OLAPDTO GetParent(Member test, ArrayList dtos)
		{

			if (dtos.Count == 0)
				return null;

			if (test.Parent == null)
				return null;

			foreach(OLAPDTO dto in dtos)
			{
				if (dto.ID == test.Parent.Caption)
					return dto;
			}

			return GetParent(test.Parent, dtos);
		}	

		/// <summary>
		/// Assumes axis 0 lists members depth first, each parent before its descendants, with the
		/// tree root at the first position; an empty axis throws on Positions[0].
		/// </summary>
		protected virtual OLAPDTO LoadHierarchy(CellSet cellset)
		{
			//get top item
			Member previousMember = cellset.Axes[0].Positions[0].Members[0];
			OLAPDTO root = CreateDTO();
			MapDTO(root, previousMember);
			OLAPDTO previousDTO = root;

			//loop through the rest of the items
			for (int i = 1; i < cellset.Axes[0].Positions.Count; i++)
			{
				Member currentMember = cellset.Axes[0].Positions[i].Members[0];
				OLAPDTO currentDTO = TryAddChild(cellset, previousDTO, currentMember);
				// Climbs from the last added DTO until one sits exactly one level above the new
				// member. After root (depth 0), X (1) and Y (2), a member at depth 1 fails on Y
				// and X and attaches to root. If no ancestor fits, previousDTO becomes null past
				// the root and TryAddChild throws NullReferenceException.
				while (currentDTO == null)
				{
					previousDTO = previousDTO.Parent;
					currentDTO = TryAddChild(cellset, previousDTO, currentMember);
				}

				// The new node is the starting point for the next member, so a deeper member
				// attaches beneath it.
				previousDTO = currentDTO;
				previousMember = currentMember;
			}

			return root;
		}

		/// <summary>
		/// Attaches a new DTO only when newMember is exactly one level below currentDTO, setting
		/// both the Parent and ChildrenList links. A null return tells LoadHierarchy to move up a
		/// level.
		/// </summary>
		protected virtual OLAPDTO TryAddChild(CellSet cellset, OLAPDTO currentDTO, Member newMember)
		{
			OLAPDTO childDTO = null;

			if (currentDTO.Level+1 == newMember.LevelDepth)
			{
				childDTO = CreateDTO();
				childDTO.Parent = currentDTO;
				currentDTO.ChildrenList.Add(childDTO);
				MapDTO(childDTO, newMember);
			}

			return childDTO;
		}
		
		/// <summary>
		/// Used by LoadHierarchy and TryAddChild for every node, so an override can supply a DTO
		/// subclass for MapDTO to fill.
		/// </summary>
		protected virtual OLAPDTO CreateDTO()
		{
			return new OLAPDTO();
		}
		
		/// <summary>
		/// Level comes from LevelDepth, the value TryAddChild compares. ID comes from the caption,
		/// which GetParent matches on and which orders sorting.
		/// </summary>
		protected virtual OLAPDTO MapDTO(OLAPDTO dto, Member member)
		{
			dto.ID = member.Caption;
			dto.Name = member.Name;
			dto.Level = member.LevelDepth;	
			
			return dto;
		}
	}
}
