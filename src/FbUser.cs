/*
 * Models a user profile for JSON, with each property mapped to a lower-case key such as
 * "first_name". HashData joins part of those values into one string.
 */
using System.Text;
using Pathfinding.Serialization.JsonFx;

public class FbUser
{
    private string id;
    private string name;
    private string firstName;
    private string lastName;
    private string link;
    private string username;
    private string gender;
    private string locale;
    private bool verified;

    [JsonName("id")]
    public string Id
    {
        get { return id; }

        set { id = value; }
    }

    [JsonName("name")]
    public string Name
    {
        get { return name; }

        set { name = value; }
    }

    [JsonName("first_name")]
    public string FirstName
    {
        get { return firstName; }
        set { firstName = value; }
    }

    [JsonName("last_name")]
    public string LastName
    {
        get { return lastName; }
        set { lastName = value; }
    }

    [JsonName("link")]
    public string Link
    {
        get { return link; }
        set { link = value; }
    }

    [JsonName("gender")]
    public string Gender
    {
        get { return gender; }
        set { gender = value; }
    }

    [JsonName("locale")]
    public string Locale
    {
        get { return locale; }
        set { locale = value; }
    }

    [JsonName("verified")]
    public bool Verified
    {
        get { return verified; }
        set { verified = value; }
    }

    public string HashData()
    {
        StringBuilder sb = new StringBuilder();
        // Only id, name, link and verified go into the string, with no separators. bool.ToString
        // gives "True" or "False", which ToLower turns into "true" or "false". So id "7", name
        // "Ann", link "L" and true give "7AnnLtrue".
        sb.Append(id).Append(name).Append(link).Append(verified.ToString().ToLower());
        return sb.ToString();
    }
}
