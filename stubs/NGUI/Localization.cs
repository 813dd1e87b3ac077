// Stand-in for NGUI's Localization and UILocalize. The table is the TextAsset "Localization" from Resources,
// in NGUI's CSV form: a first row "KEY,English,Chinese,..." naming the languages, then one "key,text,text" row
// a key. Fields may be quoted ("a, b" and "" for a quote); a written \n in a text is a line break.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Localization
{
	private static Localization mInstance;

	/// <summary>The table, read from Resources on first use. The language starts as the one last chosen (kept in
	/// PlayerPrefs "Language", as NGUI keeps it), else English.</summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new Localization();
				mInstance.Load();
			}
			return mInstance;
		}
	}

	private string[] mLanguages = new string[0];
	private Dictionary<string, string[]> mTable = new Dictionary<string, string[]>();
	private string mLanguage = "English";
	private int mColumn;

	/// <summary>Setting a language the table has switches to it and sends OnLocalize to every active object.</summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			int column = System.Array.IndexOf(mLanguages, value);
			if (column < 0)
			{
				Debug.LogWarning("Localization: no language " + value);
				return;
			}
			mLanguage = value;
			mColumn = column;
			PlayerPrefs.SetString("Language", value);
			List<GameObject> objects = new List<GameObject>(Engine.AllGameObjects);
			foreach (GameObject go in objects)
				if (go != null && go.activeInHierarchy) go.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The text of key in the current language; the key itself when the table has no text for it.</summary>
	public static string Get(string key)
	{
		Localization loc = instance;
		string[] row;
		if (key == null || !loc.mTable.TryGetValue(key, out row)) return key;
		// A blank text falls back to the first language's.
		string text = loc.mColumn < row.Length ? row[loc.mColumn] : "";
		if (text.Length == 0) text = row[0];
		return text.Length > 0 ? text : key;
	}

	private void Load()
	{
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
		{
			Debug.LogWarning("Localization: no Localization text in Resources");
			return;
		}
		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0) return;
		List<string> header = rows[0];
		mLanguages = header.GetRange(1, header.Count - 1).ToArray();
		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			if (row.Count < 2 || row[0].Length == 0) continue;
			string[] texts = new string[row.Count - 1];
			for (int i = 1; i < row.Count; i++) texts[i - 1] = row[i].Replace("\\n", "\n");
			mTable[row[0]] = texts;
		}
		mLanguage = PlayerPrefs.GetString("Language", mLanguage);
		mColumn = System.Math.Max(0, System.Array.IndexOf(mLanguages, mLanguage));
		if (mLanguages.Length > 0) mLanguage = mLanguages[mColumn];
	}

	private static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(field.ToString()); field.Length = 0; }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(field.ToString());
				field.Length = 0;
				if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
				row = new List<string>();
			}
			else field.Append(c);
		}
		row.Add(field.ToString());
		if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
		return rows;
	}
}

/// <summary>Sets the UILabel on its object to the text of key, on Start and whenever the language changes.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	private bool mStarted;

	protected void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	protected void OnEnable()
	{
		if (mStarted) OnLocalize();
	}

	protected void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}
