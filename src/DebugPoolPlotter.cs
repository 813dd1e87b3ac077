using System.Collections.Generic;

/// <summary>
/// Lazily created singleton holding the lines of the debug pool graph, one per name; a name added
/// again replaces its line. It keeps the data only; nothing draws it in this build.
/// </summary>
public class DebugPoolPlotter
{
	private static volatile DebugPoolPlotter instance;

	private static object syncLock = new object();

	private Dictionary<string, GraphElement> elements = new Dictionary<string, GraphElement>();

	public static DebugPoolPlotter Instance
	{
		get
		{
			if (instance == null)
			{
				lock (syncLock)
				{
					if (instance == null)
					{
						instance = new DebugPoolPlotter();
					}
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Clears the graph; the poolers call it before adding their lines for a new level.
	/// </summary>
	public void Initialize()
	{
		elements.Clear();
	}

	public void Add(GraphElement.Category category, string name, int max, int min)
	{
		elements[name] = new GraphElement(category, name, max, min);
	}
}
