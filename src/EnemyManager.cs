using UnityEngine;
using AnimationOrTween;

using FullInspector;
using FullSerializer;
