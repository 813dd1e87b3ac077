/*
 * Shows the ship's magnet model in response to Booster events. A magnet start shows the model and
 * plays the start clip once. While the boost runs, Update starts the looping clip and the glow
 * whenever nothing is playing. A magnet end hides the glow and plays the end clip, and once that
 * clip stops, Update hides the model.
 */
using UnityEngine;

public class PlayerBoostHandler : MonoBehaviour 
{
	public GameObject magnetShipMagnetModel;
	public GameObject magnetGlowGroup;

	public GameObject scoreMultiplierModel;
	public GameObject repairModel;
	public GameObject weaponPotencyModel;

	Animation magnetAnim;

	GameObject magnetObject;

	bool magnetRunning = false;
	
	Booster theBooster;

	void Awake()
	{
		// Booster.Instance is fetched in Awake because OnEnable, which runs right after Awake,
		// subscribes through it.
		theBooster = Booster.Instance;
	}

	void Start()
	{
		magnetAnim = magnetShipMagnetModel.animation;
		magnetObject = magnetShipMagnetModel;

		// Both the glow and the model start hidden until a magnet boost begins.
		magnetGlowGroup.SetActive(false);
		magnetAnim.gameObject.SetActive(false);

	}
	
	void Update()
	{
		if(magnetRunning)
		{
			CheckMagnetLoop();
		}
		else if (!magnetAnim.isPlaying)
		{
			magnetObject.SetActive(false);
		}
	}
	
	void CheckMagnetLoop()
	{
		if(!magnetAnim.isPlaying)
		{
			magnetObject.SetActive(true);
			magnetGlowGroup.SetActive(true);
			magnetAnim.wrapMode = WrapMode.Loop;
			// This runs only when no clip is playing, so the loop begins after the start clip has
			// stopped.
			magnetAnim.PlayQueued("ShipMagnetAnimationLoop", QueueMode.PlayNow);
		}
	}

	void OnEnable ()
	{
		theBooster.OnMagnetBoostStart += OnMagnetBoostStart;
		theBooster.OnMagnetBoostEnd += OnMagnetBoostEnd;

		theBooster.OnScoreMultiplierBoostStart += OnScoreMultiplierBoostStart;
		theBooster.OnScoreMultiplierBoostEnd += OnScoreMultiplierBoostEnd;

		theBooster.OnWeaponPotencyBoostStart += OnWeaponPotencyBoostStart;
		theBooster.OnWeaponPotencyBoostEnd += OnWeaponPotencyBoostEnd;

		theBooster.OnHullRepairBoost += OnHullRepairBoost;
	}

	void OnDisable ()
	{
		theBooster.OnMagnetBoostStart -= OnMagnetBoostStart;
		theBooster.OnMagnetBoostEnd -= OnMagnetBoostEnd;

		theBooster.OnScoreMultiplierBoostStart -= OnScoreMultiplierBoostStart;
		theBooster.OnScoreMultiplierBoostEnd -= OnScoreMultiplierBoostEnd;

		theBooster.OnWeaponPotencyBoostStart -= OnWeaponPotencyBoostStart;
		theBooster.OnWeaponPotencyBoostEnd -= OnWeaponPotencyBoostEnd;

		theBooster.OnHullRepairBoost -= OnHullRepairBoost;
	}

	void OnMagnetBoostStart (float enhancement)
	{
		magnetObject.SetActive (true);
		magnetAnim.wrapMode = WrapMode.Once;
		magnetAnim.PlayQueued("ShipMagnetAnimationStart", QueueMode.PlayNow);
		magnetRunning = true;
	}

	void OnMagnetBoostEnd (float enhancement)
	{
		magnetGlowGroup.SetActive(false);
		magnetAnim.wrapMode = WrapMode.Once;
		magnetAnim.PlayQueued("ShipMagnetAnimationEnd", QueueMode.PlayNow);
		// Clearing the flag hands control back to Update's hide branch.
		magnetRunning = false;
	}
	
	void OnHullRepairBoost(float enhancement)
	{
		
	}

	void OnWeaponPotencyBoostStart (float enhancement, float duration)
	{

	}

	void OnWeaponPotencyBoostEnd (float enhancement)
	{

	}

	void OnScoreMultiplierBoostStart (float enhancement)
	{

	}

	void OnScoreMultiplierBoostEnd (float enhancement)
	{

	}

	void OnHeadStart()
	{

	}
}
