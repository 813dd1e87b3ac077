/*
 * Offers static UI helpers: a raycast that tells whether a screen point lies over objects on named
 * layers, a builder for layer masks from layer names, and two localization overloads that format a
 * looked-up string and then apply a letter case using the culture named by GameInfo.Language. A
 * null or empty key yields an empty string without any lookup.
 */
using UnityEngine;
using System;

public class UIUtility : MonoBehaviour
{
    /// <summary>
    /// None returns the localized text as it is; the other three change case in the game's language
    /// culture.
    /// </summary>
    public enum LetterCase
    {
        None,
        Upper,
        Lower,
        Title
    }

    public static bool UIHandledByOther(Camera camera, string[] layers, Vector2 position)
    {
        if(camera == null)
        {
            // No camera means nothing is reported as handled, so TouchManager treats the touch as
            // its own.
            return false;
        }

        Ray ray = camera.ScreenPointToRay(position);
        int layerMask = (int)ComputeLayerMask(layers);

		// Hits only colliders on the given layers and within 20 units of the camera along the ray.
		return Physics.Raycast(ray, /*tolerance*/ 20.0f, layerMask);
    }

    public static LayerMask ComputeLayerMask(params string[] layers)
    {
        int layerMask = 0;

        foreach (string layer in layers)
        {
            // Each name sets its layer's bit, e.g. layers 5 and 8 give 0b100100000, which is 288.
            layerMask |= (1 << LayerMask.NameToLayer(layer));
        }

        return (LayerMask)layerMask;
    }

    /// <summary>
    /// Gets a localized version of the given localization key.
    /// </summary>
    /// <returns>The localized version.</returns>
    /// <param name="key">The localization key.</param>
    /// <param name="letterCase">The desired letter case.</param>
    /// <param name="arguments">Arguments applied to string.format.</param>
    public static string NguiLocalize(string key, LetterCase letterCase = LetterCase.None, String[] arguments = null)
    {
        if (!FormatUtility.IsNullOrEmptyString(key))
        {
            string source;
            if (arguments != null)
            {
                // The string array is passed as the format argument list, so {0} takes
                // arguments[0].
                source = string.Format(Localization.Get(key), arguments);
            }
            else
            {
                source = Localization.Get(key);
            }
            switch (letterCase)
            {
                case LetterCase.None:
                    return source;

                case LetterCase.Lower:
                    return source.ToLower(System.Globalization.CultureInfo.GetCultureInfo(GameInfo.Language));

                case LetterCase.Upper:
                    return source.ToUpper(System.Globalization.CultureInfo.GetCultureInfo(GameInfo.Language));

                case LetterCase.Title:
                    // ToTitleCase capitalizes each word's first letter but leaves words written
                    // entirely in capitals unchanged.
                    return System.Globalization.CultureInfo.GetCultureInfo(GameInfo.Language).TextInfo.ToTitleCase(source);
            }

            // Reached only for a letterCase value outside the four named members, such as an
            // integer cast to the enum.
            throw new ArgumentException("Matching case not found!");
        }

        return string.Empty;
    }

    /// <summary>
    /// Gets a localized version of the given localization key.
    /// </summary>
    /// <returns>The localized version.</returns>
    /// <param name="key">The localization key.</param>
    /// <param name="letterCase">The desired letter case.</param>
    /// <param name="arg">Single argument applied to string.format.</param>
    public static string NguiLocalize(string key, LetterCase letterCase, object arg)
    {
        if (!FormatUtility.IsNullOrEmptyString(key))
        {
            // Unlike the other overload, the string is always formatted, with arg as the single
            // {0} value.
            string source = string.Format(Localization.Get(key), arg);
            switch (letterCase)
            {
                case LetterCase.None:
                    return source;

                case LetterCase.Lower:
                    return source.ToLower(System.Globalization.CultureInfo.GetCultureInfo(GameInfo.Language));

                case LetterCase.Upper:
                    return source.ToUpper(System.Globalization.CultureInfo.GetCultureInfo(GameInfo.Language));

                case LetterCase.Title:
                    return System.Globalization.CultureInfo.GetCultureInfo(GameInfo.Language).TextInfo.ToTitleCase(source);
            }
            throw new ArgumentException("Matching case not found!");
        }

        return string.Empty;
    }
}
