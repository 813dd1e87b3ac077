/*
 * Blends scene ambient light, fog, flare strength and a directional light from their current
 * values to a named preset, and eases the camera field of view toward a requested value. Two
 * global events drive it. OnChangeCameraFov sets a target FOV and a per-second rate. A
 * CHANGE_RENDER_SETTINGS trigger looks up a preset and builds sixteen FloatTimeRamp objects.
 * Update then advances both every frame, writing ramp values into RenderSettings and the light
 * until every ramp has reached its target, when the transition state is cleared.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script handles the changing of environmental visual settings (lights, fog, skybox) mid game.
/// </summary>
public class DynamicSettingHandler : MonoBehaviour
{
    /// <summary>
    /// One named preset. HandleRenderSettingsChange picks it when its name equals the first trigger
    /// parameter exactly, and StartTransition reads every other field as a target.
    /// </summary>
    [Serializable]
    public class LanveRenRenderSettingsType
    {
        public string name;
        public Color ambientColor;
        public Color fogColor;
        public float fogDensity;
        public Material skyboxMaterial;
        public float flareStrength;

        public Color directionalLightColor;
        public float directionalLightIntensity;
        /// <summary>
        /// Passed to QuaternionTransformations.ToQuaternion to get the light's target local
        /// rotation.
        /// </summary>
        public Vector3 directionalLightRotation;
    }

    public Camera thisCamera;
    
    /// <summary>
    /// Searched in order by name. HandleRenderSettingsChange keeps the last match, so with
    /// duplicate names the later entry wins.
    /// </summary>
    [HideInInspector]
    public List<LanveRenRenderSettingsType> renderSettingsPresets;
    
    public Light directionalLight;

    
    /// <summary>
    /// FOV written to the camera every frame. targetFov is where it is heading, and fovChangeStep
    /// is the signed change in degrees per second, zero when idle.
    /// </summary>
    float currentFov = 0;
    float fovChangeStep = 0;
    float targetFov = 0;

    bool inTransition = false;
    Quaternion initialRotation = new Quaternion ();
    Quaternion targetRotation = new Quaternion();

    /// <summary>
    /// Holds sixteen ramps while a transition runs and is null otherwise; StartTransition shows
    /// which setting each index drives.
    /// </summary>
    FloatTimeRamp[] rampList = null;

    void OnEnable()
    {
        GamePlayEventManager.OnChangeCameraFov += OnChangeCameraFov;
        GamePlayEventManager.OnTrigger += OnTrigger;

        if (this.thisCamera != null)
        {

            // Starting with the target equal to the camera's own FOV means UpdateFov leaves the
            // camera unchanged until an event arrives.
            currentFov = thisCamera.fieldOfView;
            targetFov = currentFov;
        }
    }

    void OnDisable()
    {
        GamePlayEventManager.OnChangeCameraFov -= OnChangeCameraFov;
        GamePlayEventManager.OnTrigger -= OnTrigger;
    }

    void Update()
    {
        if (this.thisCamera != null)
        {
            UpdateFov();
        }

        if (inTransition)
        {
            UpdateTransition();
        }
    }

    void UpdateFov ()
    {
        // Each frame the FOV moves by step times deltaTime and is clamped so it cannot pass the
        // target in either direction. Update calls this method every frame when a camera is set.
        if (currentFov != targetFov && fovChangeStep != 0.0f) {
            float step = fovChangeStep * Time.deltaTime;
            currentFov += step;
            if (fovChangeStep > 0.0f) {
                // When rising, the upper clamp stops a long frame from overshooting the target;
                // when falling, the target becomes the lower bound instead.
                currentFov = Mathf.Clamp(currentFov, 0.0f, targetFov);
            }
            else if (fovChangeStep < 0.0f) {
                currentFov = Mathf.Clamp(currentFov, targetFov, float.PositiveInfinity);
            }
            if (Mathf.Approximately(currentFov, targetFov)) {
                fovChangeStep = 0.0f;
                currentFov = targetFov;
            }
        }
        thisCamera.fieldOfView = currentFov;		
    }

    /// <summary>
    /// Registered with the OnChangeCameraFov global event 
    /// Changes the camera FOV over the given time.
    /// </summary>
    /// <param name="newFov"></param>
    /// <param name="seconds"></param>
    void OnChangeCameraFov (float newFov, float seconds) {
        // The rate is the whole difference divided by the duration. For example, 60 to 70 over 2
        // seconds gives 5 per second, about 0.083 per frame at 60 frames per second. A later call
        // recomputes the rate from whatever FOV has been reached so far.
        targetFov = newFov;
        fovChangeStep = (targetFov - currentFov) / seconds;
    }

    private void OnTrigger (GameConstants.TriggerType type, String[] parameters)
    {
        switch (type)
        {
            case GameConstants.TriggerType.ALTER_CAMERA_FOV:
                
                break;

            case GameConstants.TriggerType.CHANGE_RENDER_SETTINGS:
                    float targetTime;

                    // Expects the preset name first and the duration in seconds second. The
                    // duration is parsed with the invariant culture so "1.5" reads the same under
                    // any device locale, and missing or unparsable input is ignored.
                    if (parameters != null && parameters.Length > 1 && float.TryParse(parameters[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out targetTime))
                    {
                        this.HandleRenderSettingsChange(parameters[0], targetTime);
                    }
                break;
        }

    }

    void UpdateTransition()
    {
        if (this.rampList != null)
        {
            // Every ramp advances by the same frame time, so all settings finish together when
            // they were started with one duration.
            for (int i = 0; i < this.rampList.Length; i++)
            {
                if (this.rampList[i] != null)
                {
                    this.rampList[i].Update(Time.deltaTime);
                }
            }

            //0 - avalue,1 - b, 2 - g, 3 - r the generation order in the startTransition
            RenderSettings.ambientLight = new Color(rampList[3].Value, rampList[2].Value, rampList[1].Value, rampList[0].Value);
            //4 - a value,5 - b value, 6 - g value, 7 - r value the generation order in the startTransition
            RenderSettings.fogColor = new Color(rampList[7].Value, rampList[6].Value, rampList[5].Value, rampList[4].Value);
            //8 - fog density
            RenderSettings.fogDensity = rampList[8].Value;
            //9 - flare strength
            RenderSettings.flareStrength = rampList[9].Value;
            //10,11,12,13 -- YES THIS IS WEIRD, but the order of generation in the transition begin is ARGB (another weird one also)
            this.directionalLight.color = new Color(rampList[13].Value, rampList[12].Value, rampList[11].Value, rampList[10].Value);
            //14 - directionla lightintensity
            this.directionalLight.intensity = rampList[14].Value;
            
        }


        // Ends up true while any ramp has still not reached its target. Only when all have reached
        // does the light snap to the exact target rotation and the transition end.
        bool realFinish = false;

        for (int i = 0; i < rampList.Length; i++)
        {
            if (rampList[i] != null && !rampList[i].Reached)
            {
                realFinish = true;
            }
        }

        if (realFinish == false)
        {
            this.directionalLight.transform.localRotation = this.targetRotation;
            this.inTransition = false;
            this.rampList = null;
        }
        else
        {
            // Ramp 15 runs from 0 to 1 over the duration and serves as the slerp fraction, so the
            // rotation eases with the same timing as the colours.
            this.directionalLight.transform.localRotation =  Quaternion.Slerp(initialRotation, targetRotation, rampList[15].Value);
        }
        

    }

    void StartTransition (LanveRenRenderSettingsType settings, float time)
    {
        // Each ramp starts at the value currently applied, so a preset requested mid-transition
        // continues from the partly blended state rather than jumping.
        this.rampList = new FloatTimeRamp[16];

        //STEP 0 ) Requred Searches: Current Ambient Color , Current Fog Color , Current Fog Density , Current Skybox Material
        Color currentAmbientColor = RenderSettings.ambientLight;
        // Colour channels are stored alpha, blue, green, red, and UpdateTransition reads the four
        // indices back in reverse to build Color(r, g, b, a).
        rampList[0] = new FloatTimeRamp(currentAmbientColor.a);
        rampList[0].Start(settings.ambientColor.a, time);

        rampList[1] = new FloatTimeRamp(currentAmbientColor.b);
        rampList[1].Start(settings.ambientColor.b, time);

        rampList[2] = new FloatTimeRamp(currentAmbientColor.g);
        rampList[2].Start(settings.ambientColor.g, time);

        rampList[3] = new FloatTimeRamp(currentAmbientColor.r);
        rampList[3].Start(settings.ambientColor.r, time);

        Color fogColor = RenderSettings.fogColor;
        rampList[4] = new FloatTimeRamp(fogColor.a);
        rampList[4].Start(settings.fogColor.a, time);

        rampList[5] = new FloatTimeRamp(fogColor.b);
        rampList[5].Start(settings.fogColor.b, time);

        rampList[6] = new FloatTimeRamp(fogColor.g);
        rampList[6].Start(settings.fogColor.g, time);

        rampList[7] = new FloatTimeRamp(fogColor.r);
        rampList[7].Start(settings.fogColor.r, time);

        float currentFogDensityValue = RenderSettings.fogDensity;
        rampList[8] = new FloatTimeRamp(currentFogDensityValue);
        rampList[8].Start(settings.fogDensity, time);

        float currentFlareStrengthValue = RenderSettings.flareStrength;
        rampList[9] = new FloatTimeRamp(currentFlareStrengthValue);
        rampList[9].Start(settings.flareStrength, time);

        Color dirColor = this.directionalLight.color;
        rampList[10] = new FloatTimeRamp(dirColor.a);
        rampList[10].Start(settings.directionalLightColor.a, time);

        rampList[11] = new FloatTimeRamp(dirColor.b);
        rampList[11].Start(settings.directionalLightColor.b, time);

        rampList[12] = new FloatTimeRamp(dirColor.g);
        rampList[12].Start(settings.directionalLightColor.g, time);

        rampList[13] = new FloatTimeRamp(dirColor.r);
        rampList[13].Start(settings.directionalLightColor.r, time);

        float currentDirIntensity = this.directionalLight.intensity;
        rampList[14] = new FloatTimeRamp(currentDirIntensity);
        rampList[14].Start(settings.directionalLightIntensity, time);

        // Not a scene setting but a 0 to 1 progress value used for the rotation blend.
        rampList[15] = new FloatTimeRamp(0.0f);
        rampList[15].Start(1.0f, time);

        this.initialRotation = this.directionalLight.transform.localRotation;

        this.targetRotation = new Quaternion();
        this.targetRotation = QuaternionTransformations.ToQuaternion(settings.directionalLightRotation);

        // The skybox is swapped at once; materials are not blended.
        Material targetMaterial = settings.skyboxMaterial;
        RenderSettings.skybox = targetMaterial;


        // Set last so that Update only runs UpdateTransition once all sixteen ramps exist.
        this.inTransition = true;
    }


    private void HandleRenderSettingsChange(string settingsName, float time)
    {
        LanveRenRenderSettingsType foundType = null;

        for (int i = 0; i < this.renderSettingsPresets.Count; ++i)
        {
            LanveRenRenderSettingsType type = this.renderSettingsPresets[i];
            if (settingsName == type.name)
            {
                foundType = type;
            }
        }
        // An unknown name or a missing directional light leaves the current settings untouched,
        // since StartTransition writes to the light.
        if (foundType != null && directionalLight != null)
        {
            this.StartTransition(foundType, time);
        }
    }
}
