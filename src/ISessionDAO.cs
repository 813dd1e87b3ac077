/*
 * Key-value session store; one Insert overload takes an overwrite flag.
 */
using FullInspector;
using FullSerializer;
using UnityEngine;

public interface ISessionDAO
{
	void Insert(string key, object data);
	void Insert(string key, object data, bool overwrite);
	object Get(string key);
}
