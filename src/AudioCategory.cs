/*
 * Five audio category values, numbered zero to four by declaration order.
 */
using UnityEngine;

public enum AudioCategory
{
    SNDEFF,
    SNDEFF_LOOP,
    MUSIC_PERC,
    MUSIC_BASS,
    MUSIC_MEL
}
