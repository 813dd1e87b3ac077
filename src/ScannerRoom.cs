/*
 * Builds a solid/empty occupancy map of a road block. DoTest spawns the block at a fixed spot far
 * above the scene and moves it and all its children to layer 31. It then probes a 9×4×8 grid of
 * 25-unit cells around the spawn point, destroys the block and flattens the grid into a Grid. Scan
 * visits each cell, RayCheck fires rays across that cell from its six faces, and CastDirection
 * casts rays that hit only layer 31. The grid field is shared state: DoTest must clear it before
 * scanning, and Encode reads it using the size fields set after the scan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScannerRoom : MonoBehaviour
{
	private enum ScanType
	{
		TOP,
		BOTTOM,
		LEFT,
		RIGHT,
		FRONT,
		REAR
	}

	private const float yOffset = -37.5f;

	public bool[,,] grid;

	public int xSize = 0;

	public int ySize = 0;

	public int zSize = 0;

	public Vector3 origin;

	public bool drawRays = false;

	public bool drawOptimizedContainer = false;

	public bool drawScanRoom = false;

	private List<Ray> debugRayCollection;

	private List<Ray> positiveRays;

	private readonly Vector3 creationPosition = new Vector3(0f, 500f, 0f);

	/// <summary>
	/// Replaces the grid with a new all-false 9×4×8 array; Scan's index ranges and
	/// SectorManager.Decode assume exactly these dimensions.
	/// </summary>
	public void ClearGrid()
	{
		grid = new bool[9, 4, 8];
	}

	/// <summary>
	/// The spawned block is destroyed before Encode runs, so origin and the size fields are the
	/// only record of the scan kept on this component.
	/// </summary>
	public Grid DoTest(RoadBlockType roadBlock)
	{
		ClearGrid();
		GameObject gameObject = new GameObject();
		gameObject.name = "RoadBlockScan_SafeToDelete";
		gameObject.transform.position = creationPosition;
		LanveRenLevelUtility.Instantiate.RoadBlockType(roadBlock, gameObject.transform, true);
		// The raycasts only hit layer 31, so every child must be moved onto it for any part of the
		// block to register.
		MoveToLayer(gameObject.transform, 31);
		Scan(gameObject.transform.position);
		Vector3 origin = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
		this.origin = origin;
		xSize = grid.GetLength(0);
		ySize = grid.GetLength(1);
		zSize = grid.GetLength(2);
		UnityEngine.Object.DestroyImmediate(gameObject);
		return Encode();
	}

	/// <summary>
	/// Cells are 25 units wide. i runs -4..4 and k runs -4..3, and each is shifted by 4 into the
	/// indices 0..8 and 0..7. The 12.5 lift puts each row's centre half a cell above the spawn
	/// point, so row 0 sits on the floor. Example: i=-4, j=0, k=3 gives index (0,0,7) and a centre
	/// at origin + (-100, 12.5, 75).
	/// </summary>
	private void Scan(Vector3 origin)
	{
		int num = -4;
		int num2 = 0;
		int num3 = -4;
		int num4 = -num;
		int num5 = 4;
		int num6 = -num3;
		for (int i = num; i <= num4; i++)
		{
			for (int j = num2; j < num5; j++)
			{
				for (int k = num3; k < num6; k++)
				{
					VectorInt3 vectorInt = new VectorInt3(i + 4, j, k + 4);
					Vector3 origin2 = origin + new Vector3((float)i * 25f, (float)j * 25f + 12.5f, (float)k * 25f);
					bool floorSensitive = false;
					// Only the bottom row is floor sensitive, which changes how RayCheck treats
					// its lower and upward rays.
					if (j == num2)
					{
						floorSensitive = true;
					}
					if (RayCheck(origin2, floorSensitive))
					{
						grid[vectorInt.x, vectorInt.y, vectorInt.z] = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Tests one cell by casting, for each of its six faces in turn, a 3×3 grid of rays spaced 6.25
	/// apart. Each ray starts just outside the face and points across the cell. It returns true at
	/// the first hit, so later faces are skipped. The order of slots in origins does not matter,
	/// because CastDirection tries all nine.
	/// </summary>
	private bool RayCheck(Vector3 scanOrigin, bool floorSensitive)
	{
		float distance = 0.0f;
		Vector3[] origins = new Vector3[9];
		Vector3 direction = Vector3.zero;
		Vector3 origin = Vector3.zero;
		direction = new Vector3(0f, 0f, 1f);
		origin = new Vector3(scanOrigin.x, scanOrigin.y, scanOrigin.z - 25f / 2f - 0.01f);
		distance = 25f;
		origins[0] = origin;
		origins[1] = new Vector3(origin.x - 6.25f, origin.y, origin.z);
		origins[2] = new Vector3(origin.x + 6.25f, origin.y, origin.z);
		origins[8] = new Vector3(origin.x, origin.y + 6.25f, origin.z);
		origins[4] = new Vector3(origin.x - 6.25f, origin.y + 6.25f, origin.z);
		origins[6] = new Vector3(origin.x + 6.25f, origin.y + 6.25f, origin.z);
		origins[7] = new Vector3(origin.x, origin.y - 6.25f, origin.z);
		origins[5] = new Vector3(origin.x + 6.25f, origin.y - 6.25f, origin.z);
		origins[3] = new Vector3(origin.x - 6.25f, origin.y - 6.25f, origin.z);
		if (CastDirection(direction, origins, distance))
		{
			return true;
		}
		direction = new Vector3(0f, 0f, -1f);
		origin = new Vector3(scanOrigin.x, scanOrigin.y, scanOrigin.z + 25f / 2f + 0.01f);
		distance = 25f;
		origins[0] = origin;
		origins[1] = new Vector3(origin.x - 6.25f, origin.y, origin.z);
		origins[2] = new Vector3(origin.x + 6.25f, origin.y, origin.z);
		origins[8] = new Vector3(origin.x, origin.y + 6.25f, origin.z);
		origins[4] = new Vector3(origin.x - 6.25f, origin.y + 6.25f, origin.z);
		origins[6] = new Vector3(origin.x + 6.25f, origin.y + 6.25f, origin.z);
		origins[7] = new Vector3(origin.x, origin.y - 6.25f, origin.z);
		origins[5] = new Vector3(origin.x + 6.25f, origin.y - 6.25f, origin.z);
		origins[3] = new Vector3(origin.x - 6.25f, origin.y - 6.25f, origin.z);
		if (CastDirection(direction, origins, distance))
		{
			return true;
		}
		direction = new Vector3(1f, 0f, 0f);
		origin = new Vector3(scanOrigin.x - 25f / 2f - 0.01f, scanOrigin.y, scanOrigin.z);
		distance = 25f;
		origins[0] = origin;
		origins[1] = new Vector3(origin.x, origin.y, origin.z - 6.25f);
		origins[2] = new Vector3(origin.x, origin.y, origin.z + 6.25f);
		origins[5] = new Vector3(origin.x, origin.y + 6.25f, origin.z - 6.25f);
		origins[6] = new Vector3(origin.x, origin.y + 6.25f, origin.z + 6.25f);
		origins[8] = new Vector3(origin.x, origin.y + 6.25f, origin.z);
		// On the two x-axis faces of a floor cell, the lowest row of rays is replaced by the face
		// centre, so nothing is cast 6.25 below the centre; the z-axis faces keep their lower row.
		if (!floorSensitive)
		{
			origins[7] = new Vector3(origin.x, origin.y - 6.25f, origin.z);
			origins[3] = new Vector3(origin.x, origin.y - 6.25f, origin.z - 6.25f);
			origins[4] = new Vector3(origin.x, origin.y - 6.25f, origin.z + 6.25f);
		}
		else
		{
			origins[3] = origin;
			origins[4] = origin;
			origins[7] = origin;
		}
		if (CastDirection(direction, origins, distance))
		{
			return true;
		}
		direction = new Vector3(-1f, 0f, 0f);
		origin = new Vector3(scanOrigin.x + 25f / 2f + 0.01f, scanOrigin.y, scanOrigin.z);
		distance = 25f;
		origins[0] = origin;
		origins[1] = new Vector3(origin.x, origin.y, origin.z - 6.25f);
		origins[2] = new Vector3(origin.x, origin.y, origin.z + 6.25f);
		origins[5] = new Vector3(origin.x, origin.y + 6.25f, origin.z - 6.25f);
		origins[6] = new Vector3(origin.x, origin.y + 6.25f, origin.z + 6.25f);
		origins[8] = new Vector3(origin.x, origin.y + 6.25f, origin.z);
		if (!floorSensitive)
		{
			origins[7] = new Vector3(origin.x, origin.y - 6.25f, origin.z);
			origins[3] = new Vector3(origin.x, origin.y - 6.25f, origin.z - 6.25f);
			origins[4] = new Vector3(origin.x, origin.y - 6.25f, origin.z + 6.25f);
		}
		else
		{
			origins[3] = origin;
			origins[4] = origin;
			origins[7] = origin;
		}
		if (CastDirection(direction, origins, distance))
		{
			return true;
		}
		direction = new Vector3(0f, -1f, 0f);
		origin = new Vector3(scanOrigin.x, scanOrigin.y + 25f / 2f + 0.0001f, scanOrigin.z);
		// For a floor cell the downward rays start at the top face and travel 11.5 units, ending 1
		// unit above the cell centre, so contact with the floor below is not counted.
		if (floorSensitive)
		{
			distance = 25f / 2f - 1f;
		}
		else
		{
			distance = 25f;
		}
		origins[0] = origin;
		origins[1] = new Vector3(origin.x, origin.y, origin.z - 6.25f);
		origins[2] = new Vector3(origin.x, origin.y, origin.z + 6.25f);
		origins[3] = new Vector3(origin.x - 6.25f, origin.y, origin.z - 6.25f);
		origins[4] = new Vector3(origin.x - 6.25f, origin.y, origin.z + 6.25f);
		origins[5] = new Vector3(origin.x + 6.25f, origin.y, origin.z - 6.25f);
		origins[6] = new Vector3(origin.x + 6.25f, origin.y, origin.z + 6.25f);
		origins[7] = new Vector3(origin.x - 6.25f, origin.y, origin.z);
		origins[8] = new Vector3(origin.x + 6.25f, origin.y, origin.z);
		if (CastDirection(direction, origins, distance))
		{
			return true;
		}
		// distance is not reset here and keeps the value set for the downward cast.
		direction = new Vector3(0f, 1f, 0f);
		origin = new Vector3(scanOrigin.x, scanOrigin.y - 25f / 2f - 0.00001f, scanOrigin.z);
		origins[0] = origin;
		origins[1] = new Vector3(origin.x, origin.y, origin.z - 6.25f);
		origins[2] = new Vector3(origin.x, origin.y, origin.z + 6.25f);
		origins[3] = new Vector3(origin.x - 6.25f, origin.y, origin.z - 6.25f);
		origins[4] = new Vector3(origin.x - 6.25f, origin.y, origin.z + 6.25f);
		origins[5] = new Vector3(origin.x + 6.25f, origin.y, origin.z - 6.25f);
		origins[6] = new Vector3(origin.x + 6.25f, origin.y, origin.z + 6.25f);
		origins[7] = new Vector3(origin.x - 6.25f, origin.y, origin.z);
		origins[8] = new Vector3(origin.x + 6.25f, origin.y, origin.z);
		// For floor cells the upward cast still runs, but its result is ignored.
		if (CastDirection(direction, origins, distance) && !floorSensitive)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false for a null array and stops at the first ray that hits. int.MinValue has only
	/// bit 31 set, so the mask limits hits to layer 31.
	/// </summary>
	private bool CastDirection(Vector3 direction, Vector3[] origins, float distance)
	{
		if (origins != null)
		{
			for (int i = 0; i < origins.Length; i++)
			{
				Vector3 origin = origins[i];
				Ray ray = new Ray(origin, direction);
				RaycastHit result;
				int queueMask = int.MinValue;
				if (Physics.Raycast(ray, out result, distance, queueMask))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Flattens x-major, then y, then z, so cell (i,j,k) lands at index (i*ySize + j)*zSize + k.
	/// For example, (1,2,3) becomes (4+2)*8+3 = 51 of 288 entries. SectorManager.Decode reads the
	/// flat array back in this same order.
	/// </summary>
	private Grid Encode()
	{
		List<bool> list = new List<bool>();
		for (int i = 0; i < xSize; i++)
		{
			for (int j = 0; j < ySize; j++)
			{
				for (int k = 0; k < zSize; k++)
				{
					list.Add(grid[i, j, k]);
				}
			}
		}
		UnityEngine.Debug.Log("Encoded. Gridsize: " + xSize + " ; " + ySize + " ; " + zSize);
		return new Grid(list, xSize, ySize, zSize);
	}

	/// <summary>
	/// Recurses depth-first through every descendant transform, not just the direct children.
	/// </summary>
	private void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform item in root)
		{
			MoveToLayer(item, layer);
		}
	}
}
