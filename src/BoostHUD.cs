/*
 * Shows up to maxActiveBoosts boost icons (magnet, weapon potency, score multiplier) in vertically
 * stacked slots while Booster reports those boosts as running. A start event turns an icon on,
 * moves it to the lowest free slot and plays a start particle at its height. An end event plays an
 * end particle, frees the slot matched by the icon's position and hides the icon. Percentage
 * events drive each icon's slider in reverse. Slots are built once in Awake, and each level start
 * hides every icon and frees every slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostHUD : BaseHUD {
  /// <summary>
  /// Sets both the number of slots built in Awake and the cap checked by each start handler; a
  /// start beyond the cap shows nothing.
  /// </summary>
  public int maxActiveBoosts = 3;
  public Transform magnet;
  public UISlider magnetSlider;
  public Transform weaponPotency;
  public UISlider weaponPotencySlider;
  public Transform scoreMultiplier;
  public UISlider scoreMultiplierSlider;
  public ParticleSystem boostStartParticle;
  public ParticleSystem boostEndParticle;
  public ParticleSystem scoreMultiplierLoop;
  /// <summary>
  /// Local position of the bottom slot; the higher slots share its x and z.
  /// </summary>
  public Vector3 lowestPlaceholder = new Vector3(218f, 555f, 0f);
  /// <summary>
  /// Vertical step between slots: with the defaults, slot y values are 555, 630 and 705.
  /// </summary>
  public float boostsYGap = 75f;
  private Transform boostStartParticleTransform;
  private Transform boostEndParticleTransform;
  private int nofActiveBoosts;
  private List<GUIItemPosition> placeholders;

  private void Awake() {
    boostStartParticleTransform = boostStartParticle.transform;
    boostEndParticleTransform = boostEndParticle.transform;
    // Create positions, for now, boosts will appear bottom-up, meaning that the first added boost will appear at the bottom,
    // the second on top of that and so on...
    placeholders = new List<GUIItemPosition>(maxActiveBoosts);
    placeholders.Add(new GUIItemPosition(lowestPlaceholder, false));
    // Slot i sits i gaps above the bottom, so list order runs bottom-up, which
    // FirstAvailablePosition relies on to fill from the bottom.
    for (int i = 1; i < maxActiveBoosts; i++) {
      placeholders.Add(new GUIItemPosition(new Vector3(lowestPlaceholder.x, lowestPlaceholder.y + i * boostsYGap, lowestPlaceholder.z), false));
    }
  }

  private void OnMagnetBoostStart(float enhancement) {
    // The cap check keeps FirstAvailablePosition from running out of slots; when the cap is
    // reached the boost gets no icon or particle.
    if (nofActiveBoosts < maxActiveBoosts) {
      AddBoostVisual(magnet);
      PlayBoostParticle(boostStartParticle, boostStartParticleTransform, magnet);
    }
  }

  private void OnMagnetBoostEnd(float enhancement) {
    PlayBoostParticle(boostEndParticle, boostEndParticleTransform, magnet);
    RemoveBoostVisual(magnet);
  }

  private void OnMagnetBoostPercentageChanged(float percentage) {
    // The slider runs opposite to the reported percentage: 0.25 gives 0.75, and 1 gives an empty
    // slider.
    magnetSlider.sliderValue = 1 - percentage;
  }

  private void OnWeaponPotencyBoostStart(float enhancement, float duration) {
    if (nofActiveBoosts < maxActiveBoosts) {
      AddBoostVisual(weaponPotency);
      PlayBoostParticle(boostStartParticle, boostStartParticleTransform, weaponPotency);
    }
  }

  private void OnWeaponPotencyBoostEnd(float enhancement) {
    PlayBoostParticle(boostEndParticle, boostEndParticleTransform, weaponPotency);
    RemoveBoostVisual(weaponPotency);
  }

  private void OnWeaponPotencyBoostPercentageChanged(float percentage) {
    weaponPotencySlider.sliderValue = 1 - percentage;
  }

  private void OnScoreMultiplierBoostStart(float enhancement) {
    if (nofActiveBoosts < maxActiveBoosts) {
      scoreMultiplierLoop.Play();
      AddBoostVisual(scoreMultiplier);
      PlayBoostParticle(boostStartParticle, boostStartParticleTransform, scoreMultiplier);
    }
  }

  private void OnScoreMultiplierEnd(float enhancement) {
    scoreMultiplierLoop.Stop();
    PlayBoostParticle(boostEndParticle, boostEndParticleTransform, scoreMultiplier);
    RemoveBoostVisual(scoreMultiplier);
  }

  private void OnScoreMultiplierBoostPercentageChanged(float percentage) {
    scoreMultiplierSlider.sliderValue = 1 - percentage;
  }

  /// <summary>
  /// Slots are freed here as well because a level can end with boosts still shown; nofActiveBoosts
  /// is reset with them.
  /// </summary>
  protected override void InitializeStartValues() {
    magnet.gameObject.SetActive(false);
    weaponPotency.gameObject.SetActive(false);
    scoreMultiplier.gameObject.SetActive(false);
    for (int i = 0; i < placeholders.Count; i++) {
      placeholders[i].Occupied = false;
    }
    nofActiveBoosts = 0;
  }

  protected override void RegisterLevelEventHandlers() {
    Booster.Instance.OnMagnetBoostStart += OnMagnetBoostStart;
    Booster.Instance.OnMagnetBoostEnd += OnMagnetBoostEnd;
    Booster.Instance.OnWeaponPotencyBoostStart += OnWeaponPotencyBoostStart;
    Booster.Instance.OnWeaponPotencyBoostEnd += OnWeaponPotencyBoostEnd;
    Booster.Instance.OnScoreMultiplierBoostStart += OnScoreMultiplierBoostStart;
    Booster.Instance.OnScoreMultiplierBoostEnd += OnScoreMultiplierEnd;

    Booster.Instance.OnMagnetBoostPercentageChanged += OnMagnetBoostPercentageChanged;
    Booster.Instance.OnWeaponPotencyBoostPercentageChanged += OnWeaponPotencyBoostPercentageChanged;
    Booster.Instance.OnScoreMultiplierBoostPercentageChanged += OnScoreMultiplierBoostPercentageChanged;
  }

  protected override void DeregisterLevelEventHandlers() {
    Booster.Instance.OnMagnetBoostStart -= OnMagnetBoostStart;
    Booster.Instance.OnMagnetBoostEnd -= OnMagnetBoostEnd;
    Booster.Instance.OnWeaponPotencyBoostStart -= OnWeaponPotencyBoostStart;
    Booster.Instance.OnWeaponPotencyBoostEnd -= OnWeaponPotencyBoostEnd;
    Booster.Instance.OnScoreMultiplierBoostStart -= OnScoreMultiplierBoostStart;
    Booster.Instance.OnScoreMultiplierBoostEnd -= OnScoreMultiplierEnd;

    Booster.Instance.OnMagnetBoostPercentageChanged -= OnMagnetBoostPercentageChanged;
    Booster.Instance.OnWeaponPotencyBoostPercentageChanged -= OnWeaponPotencyBoostPercentageChanged;
    Booster.Instance.OnScoreMultiplierBoostPercentageChanged -= OnScoreMultiplierBoostPercentageChanged;
  }

  private void AddBoostVisual(Transform t) {
    t.gameObject.SetActive(true);
    // Takes the lowest free slot; FirstAvailablePosition marks it occupied, not this method.
    t.localPosition = FirstAvailablePosition();
    nofActiveBoosts++;
  }

  private void RemoveBoostVisual(Transform t) {
    // Releases the slot by matching the icon's current localPosition against the slot positions,
    // so the icon must not be moved while shown or its slot stays occupied.
    ReleasePosition(t.localPosition);
    t.gameObject.SetActive(false);
    // Clamped so that an end event without a matching start cannot drive the count below zero.
    nofActiveBoosts = Mathf.Max(0, nofActiveBoosts - 1);
  }

  private Vector3 FirstAvailablePosition() {
    for (int i = 0; i < placeholders.Count; i++) {
      if (!placeholders[i].Occupied) {
        placeholders[i].Occupied = true;
        return placeholders[i].Position;
      }
    }
    // Fallback when every slot is occupied; the start handlers' cap check normally keeps this from
    // being reached.
    return Vector3.zero;
  }

  private void ReleasePosition(Vector3 position) {
    for (int i = 0; i < placeholders.Count; i++) {
      // Unity's Vector3 equality is approximate, so small float drift still matches a slot.
      if (placeholders[i].Position == position) {
        placeholders[i].Occupied = false;
        return;
      }
    }
  }

  private void PlayBoostParticle(ParticleSystem particle, Transform particleTransform, Transform boost) {
    // Only y moves, to 20 units above the icon; the particle's x and z stay as authored, so one
    // particle system serves every slot.
    particleTransform.localPosition = new Vector3(particleTransform.localPosition.x, boost.localPosition.y + 20f, particleTransform.localPosition.z);
    particle.Play();
  }
}
