/*
 * Searches a 3D grid of cell states with A*, where each step costs according to the state of the
 * cell entered. The shared instance is configured through Initialize or the factor properties.
 * FindPath then repeatedly expands the cheapest open node picked by Min, prices the neighbours
 * from FindNeighbors with NeighborDistance and RemainingPathCostHeuristic, and follows cameFrom
 * through ReconstructPath once dest is taken from the open set.
 */
using System.Collections.Generic;

public class AStarPathFinder
{
	/// <summary>
	/// Marked volatile so that the double-checked null test in Instance sees a fully built object.
	/// </summary>
	private static volatile AStarPathFinder instance;
	
	private int baseDistance;
	private int freeCellFactor;
	private int partialCellFactor;
	private int unsafeCellFactor;
	
	private AStarPathFinder() {}
	
	private static object instLock = new object();
	private static PathNodeEqualityComparer equalityComparer = new PathNodeEqualityComparer();
	
	public static AStarPathFinder Instance
	{
		get
		{
			if (instance == null)
			{
				lock (instLock)
				{
					if (instance == null)
					{
						instance = new AStarPathFinder();
					}
				}
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Call this before FindPath: every factor starts at zero, and while they stay zero every step
	/// and every heuristic value cost nothing.
	/// </summary>
	public void Initialize(int baseDistance, int freeCellFactor, int partialCellFactor, int unsafeCellFactor)
	{
		this.baseDistance = baseDistance;
		this.freeCellFactor = freeCellFactor;
		this.partialCellFactor = partialCellFactor;
		this.unsafeCellFactor = unsafeCellFactor;
	}
	
	/// <summary>
	/// The start cell is read without a bounds check, so start must lie inside world. The result
	/// runs from start to dest inclusive, is just start when the two are equal, and is null once
	/// the open set empties without reaching dest.
	/// </summary>
	public List<VectorInt3> FindPath(VectorInt3 start, VectorInt3 dest, Movement.CellState[][][] world)
	{
		Dictionary<PathNode, PathNode> closedSet = new Dictionary<PathNode, PathNode>(equalityComparer);
		Dictionary<PathNode, PathNode> openSet = new Dictionary<PathNode, PathNode>(equalityComparer);
		Dictionary<PathNode, PathNode> cameFrom = new Dictionary<PathNode, PathNode>(equalityComparer);
		
		PathNode startNode = new PathNode(
			start,
			0,
			RemainingPathCostHeuristic(start, dest),
			world[start.x][start.y][start.z]);
		
		openSet.Add(startNode, startNode);
		
		while (openSet.Count > 0)
		{
			// The search stops only when dest is removed as the cheapest node, not when it first
			// appears as a neighbour.
			PathNode n = Min(openSet);
			if (n.Position == dest)
			{
				return ReconstructPath(cameFrom, n);
			}
			
			openSet.Remove(n);
			// A closed node that was reopened at a lower cost is still in closedSet, so it is not
			// added again and its closed entry keeps the older cost.
			if (!closedSet.ContainsKey(n))
			{
				closedSet.Add(n, n);
			}
			
			List<PathNode> neighbors = FindNeighbors(n, world);
			for (int i = 0; i < neighbors.Count; i++)
			{
				PathNode m = neighbors[i];
				int pathCost = n.PathCost + NeighborDistance(m);
				
				if (closedSet.ContainsKey(m) && pathCost >= closedSet[m].PathCost)
				{
					continue;
				}
				
				if (openSet.ContainsKey(m))
				{
					if (pathCost < openSet[m].PathCost)
					{
						cameFrom[m] = n;
						
						// This updates the stored entry rather than m, because m is a fresh node
						// from FindNeighbors that matches the stored one only through the
						// comparer.
						openSet[m].PathCost = pathCost;
						openSet[m].Cost = pathCost + RemainingPathCostHeuristic(m.Position, dest);
					}
				}
				else
				{
					cameFrom[m] = n;
					
					m.PathCost = pathCost;
					m.Cost = m.PathCost + RemainingPathCostHeuristic(m.Position, dest);
					
					openSet.Add(m, m);
				}
			}
		}
		
		return null;
	}
	
	private List<VectorInt3> ReconstructPath(Dictionary<PathNode, PathNode> cameFrom, PathNode current)
	{
		List<VectorInt3> path = new List<VectorInt3>();
		ReconstructPath(cameFrom, current, path);
		return path;
	}
	
	private void ReconstructPath(Dictionary<PathNode, PathNode> cameFrom, PathNode current, List<VectorInt3> path)
	{
		// The start node has no cameFrom entry, so the recursion stops there and positions are
		// appended from start outward. The recursion depth equals the path length.
		if (cameFrom.ContainsKey(current))
		{
			ReconstructPath(cameFrom, cameFrom[current], path);
			path.Add(current.Position);
		}
		else
		{
			path.Add(current.Position);
		}
	}
	
	private List<PathNode> FindNeighbors(PathNode node, Movement.CellState[][][] world)
	{
		List<PathNode> neighbors = new List<PathNode>(6);
		
		for (int i = 0; i < Movement.neighborMatrix.Length; i++)
		{
			VectorInt3 p = node.Position + Movement.neighborMatrix[i];
			
			if (Movement.PositionInGrid(p, world))
			{
				Movement.CellState cellSt = world[p.x][p.y][p.z];
				
				// Only these three states are passable; a cell in any other state never becomes a
				// neighbour.
				if (cellSt == Movement.CellState.Free || cellSt == Movement.CellState.PartiallyEnemy || cellSt == Movement.CellState.Unsafe)
				{
					neighbors.Add(new PathNode(p, 0, 0, cellSt));
				}
			}
		}
		
		return neighbors;
	}
	
	#region Distances functions
	
	private int RemainingPathCostHeuristic(VectorInt3 v1, VectorInt3 v2)
	{
		// Uses freeCellFactor without baseDistance: a Manhattan distance of 4 with freeCellFactor
		// 2 gives 8.
		return freeCellFactor * VectorInt3.Manhattan(v1, v2);
	}
	
	private int NeighborDistance(PathNode neighbor)
	{
		int cellFactor = 0;
		
		switch (neighbor.State)
		{
			case Movement.CellState.Free:
				cellFactor = freeCellFactor;
				break;
			
			case Movement.CellState.PartiallyEnemy:
				cellFactor = partialCellFactor;
				break;
			
			case Movement.CellState.Unsafe:
				cellFactor = unsafeCellFactor;
				break;
		}
		
		// With baseDistance 10 and partialCellFactor 3, entering a PartiallyEnemy cell adds 30.
		// FindNeighbors passes only the three priced states, so the zero default is not reached
		// from FindPath.
		return cellFactor * baseDistance;
	}
	
	#endregion
	
	private static PathNode Min(Dictionary<PathNode, PathNode> pathNodes)
	{
		PathNode idx = null;
		
		foreach (PathNode key in pathNodes.Keys)
		{
			if (idx == null)
			{
				idx = pathNodes[key];
			}
			
			// The strict comparison keeps the first of several equal costs. The scan walks the
			// whole open set on every call.
			if (pathNodes[key].Cost < idx.Cost)
			{
				idx = pathNodes[key];
			}
		}
		
		return idx;
	}
	
	public int BaseDistance
	{
		get { return baseDistance; }
		set { baseDistance = value; }
	}
	
	public int FreeCellFactor
	{
		get { return freeCellFactor; }
		set { freeCellFactor = value; }
	}
	
	public int PartialCellFactor
	{
		get { return partialCellFactor; }
		set { partialCellFactor = value; }
	}
	
	public int UnsafeCellFactor
	{
		get { return unsafeCellFactor; }
		set { unsafeCellFactor = value; }
	}
}
