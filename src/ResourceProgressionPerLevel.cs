/*
 * Holds resource amounts per level and sector type. Each level has a pack with one entry per
 * sector type, and each entry gives a min, max and estimated value for each of the three
 * resources.
 */
using UnityEngine;

[System.Serializable]
public class ResourceProgressionPerLevel
{
	public enum ResourceType
	{
		R1,
		R2,
		R3,
	}

	[System.Serializable]
	public class Resource
	{
		public int min;
		public int max;
		public int estVal;

		public Resource(int min, int max, int estVal)
		{
			this.min = min;
			this.max = max;
			this.estVal = estVal;
		}
		public Resource()
		{

		}
	}

	[System.Serializable]
	public class ResourcePerSectorType
	{
		public Sector.SectorType sectorType;
		public Resource r1;
		public Resource r2;
		public Resource r3;

		public ResourcePerSectorType()
		{
			r1 = new Resource();
			r2 = new Resource();
			r3 = new Resource();

		}
		public ResourcePerSectorType(Resource r1, Resource r2, Resource r3 )
		{
			this.r1 = r1;
			this.r2 = r2;
			this.r3 = r3;

		}
	}


	[System.Serializable]
	public class ResourceDataPack
	{
		public ResourcePerSectorType[] sectorData;

		public ResourceDataPack()
		{
			// One slot per SectorType name; each slot stays null until filled.
			sectorData = new ResourcePerSectorType[System.Enum.GetNames(typeof(Sector.SectorType)).Length];
		}
	}

	public ResourceDataPack[] resourceAmountPerLevels;

	public ResourceProgressionPerLevel(int levelCount)
	{
		// Creates levelCount packs, each null until assigned.
		resourceAmountPerLevels = new ResourceDataPack[levelCount];
	}
}
