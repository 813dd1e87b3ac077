/// <summary>
/// One line of the on-screen debug pool graph: a pool (or the frame rate) with the bounds it is
/// drawn between.
/// </summary>
public class GraphElement
{
	public enum Category
	{
		COLLECTIBLE,
		COSMETIC,
		FPS,
		FXPOOLER,
		OBSTACLE,
		RAIL,
		TERRAIN
	}

	public Category category;
	public string name;
	public int max;
	public int min;

	public GraphElement(Category category, string name, int max, int min)
	{
		this.category = category;
		this.name = name;
		this.max = max;
		this.min = min;
	}
}
