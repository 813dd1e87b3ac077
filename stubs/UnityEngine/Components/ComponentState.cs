// Part of the Unity stand-in (not a Unity type): puts the static state of the component stand-ins
// (input, layer names, contacts, queued GUI clicks, listener, render and quality settings) back
// to a fresh start, for Engine.Reset.
namespace UnityEngine
{
    internal static class ComponentState
    {
        internal static void Reset()
        {
            Input.Clear();
            LayerMask.ResetLayerNames();
            Physics.ClearContacts();
            GUI.ClearClicks();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            RenderSettings.ambientLight = RenderSettings.fogColor = new Color(0f, 0f, 0f, 0f);
            RenderSettings.fogDensity = RenderSettings.flareStrength = 0f;
            RenderSettings.skybox = null;
            QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);
        }
    }
}
