using System;

/// <summary>
/// Inspector note on a float field: the text explains the value. It changes nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class CommentFloatAttribute : Attribute
{
	public readonly string comment;

	public CommentFloatAttribute(string comment)
	{
		this.comment = comment;
	}
}
