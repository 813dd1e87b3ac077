/*
 * Two gizmo shapes: wire sphere is zero and wire prism is one.
 */
using UnityEngine;

using FullInspector;
using FullSerializer;

public enum GizmoType {
	WIRE_SPHERE,
	WIRE_PRISM
}
