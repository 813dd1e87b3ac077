/*
 * Pairs an id, an integer score and a version string for JSON under the keys "fid", "score" and
 * "version". HashData joins the three into one string. The parameterless constructor leaves every
 * field at its default so a serializer can fill the properties afterwards.
 */
using System.Text;
using Pathfinding.Serialization.JsonFx;

public class FbScore
{
    private string fid;
    private int score;
    private string version;

    public FbScore() { }

    public FbScore(string fid, int score, string version)
    {
        this.fid = fid;
        this.score = score;
        this.version = version;
    }

    [JsonName("fid")]
    public string Fid
    {
        get
        {
            return fid;
        }

        set
        {
            fid = value;
        }
    }

    [JsonName("score")]
    public int Score
    {
        get
        {
            return score;
        }

        set
        {
            score = value;
        }
    }

    [JsonName("version")]
    public string Version
    {
        get
        {
            return version;
        }
        set
        {
            version = value;
        }
    }

    public string HashData()
    {
        StringBuilder sb = new StringBuilder();

        // No separators are added, so fid "a1", score 23 and version "4" give "a1234". A null fid
        // or version appends nothing.
        sb.Append(fid).Append(score).Append(version);

        return sb.ToString();
    }
}
