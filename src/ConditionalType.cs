/*
 * Explicit values make NONE zero, the value an unset field holds.
 */
using UnityEngine;

using FullInspector;
using FullSerializer;

public enum ConditionalType
{
    NONE = 0,
    IF = 1,
    REPEAT = 2
}
