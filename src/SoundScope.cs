/*
 * Three sound scopes; LEVEL is zero and so the default value.
 */
using UnityEngine;

using FullInspector;
using FullSerializer;

public enum SoundScope
{
	LEVEL,
	MENU,
	GENERIC
}
