/*
 * Pooled tracer that stretches between a random start and the impact distance it is sent, then
 * deactivates on its next unpaused frame, so each tracer shows for about one frame. Initialize
 * restores the scales recorded in Awake when it is reused.
 */
using System;
using UnityEngine;

public class GatlingTracer : PoolableObject
{
	public GameObject tracerFront;
	public GameObject tracerEnd;
	public GameObject tracerBody;

	public float length;
	float distance;
	bool isPaused;

	Vector3 originalScale;
	Vector3 originalBodyScale;

	float effectiveLength;

	void Awake()
	{
		originalScale = transform.localScale;
		if (tracerBody != null)
		{
			originalBodyScale = tracerBody.transform.localScale;
		}
	}

	void OnEnable()
	{
		// Reset on each activation, because a short shot shrinks it.
		effectiveLength = length;
	}

	public override void Initialize()
	{
		transform.position = Vector3.zero;
		transform.localScale = originalScale;
		if (tracerBody != null)
		{
			tracerBody.transform.localScale = originalBodyScale;
		}
	}

	public override void OnLevelPaused(bool b, bool t)
	{
		isPaused = b;
	}

	public void OnInitializeTracer(float distance, bool isEnemy, Transform parent)
	{
		// Only tracers parented to the firing transform respond, so one broadcast reshapes only
		// that barrel's tracers.
		if (!isPaused && parent == transform.parent)
		{
			if (distance > 150 && !isEnemy)
			{
				distance = 150;
			}

			float lowerLimit = 0;
			float start = 0;

			if (isEnemy && distance > 150)
			{
				lowerLimit = (distance - 150);
			}

			// E.g. length 20 and distance 12: start 4 gives effectiveLength 8, so the tracer ends
			// exactly at the impact point.
			if (distance < length)
			{
				start = UnityEngine.Random.Range(lowerLimit, distance);
				effectiveLength = distance - start;
			}
			else
			{
				start = UnityEngine.Random.Range(0, distance - effectiveLength);
			}

			Vector3 newScale = tracerBody.transform.localScale;
			// Body scale z is half the length, e.g. 8 gives 4.
			newScale.z = effectiveLength / 2f;
			tracerBody.transform.localScale = newScale;

			tracerBody.transform.localPosition = new Vector3(0, 0, start);
			tracerFront.transform.localPosition = new Vector3(0, 0, start);
			tracerEnd.transform.localPosition = new Vector3(0, 0, start + effectiveLength);
		}
	}

	void Update()
	{
		if (!isPaused)
		{
			Die();
		}
	}

	protected override void Die()
	{
		Deactivate();
	}
}
