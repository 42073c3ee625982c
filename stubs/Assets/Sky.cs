// Stand-in for the sky asset (TOD_*): no sky is drawn. It keeps the clock, runs it on during play,
// derives day, night and light level from the hour, and turns its child "Light" with the sun.
using System;
using UnityEngine;

public enum TOD_ColorRangeType { HDR, LDR }

public class TOD_Sky : MonoBehaviour
{
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_CloudParameters Clouds = new TOD_CloudParameters();
    public TOD_AtmosphereParameters Atmosphere = new TOD_AtmosphereParameters();
    public TOD_ColorRangeType ColorRange = TOD_ColorRangeType.HDR;

    /// <summary>
    /// Real minutes of game time (Time.deltaTime, so a pause stops the clock) that one sky day lasts;
    /// 24 makes an hour of sky time go by in a minute.
    /// </summary>
    public float DayLengthInMinutes = 24f;

    /// <summary>
    /// Daylight fades in from 5 to 7 and out from 17 to 19.
    /// </summary>
    const float Dawn = 5f, Dusk = 19f, Twilight = 2f;

    static readonly Color nightFog = new Color(0.05f, 0.06f, 0.1f, 1f);
    static readonly Color dayFog = new Color(0.7f, 0.75f, 0.8f, 1f);

    public TOD_Components Components { get { return new TOD_Components(this); } }

    /// <summary>
    /// 0 at night to 1 in full day, rising through dawn and falling through dusk.
    /// </summary>
    public float LerpValue
    {
        get
        {
            float hour = Cycle.Hour;
            return Mathf.Clamp01(Mathf.Min(hour - Dawn, Dusk - hour) / Twilight);
        }
    }

    /// <summary>
    /// Day while the sun is up, from 6 to 18; IsNight is the rest.
    /// </summary>
    public bool IsDay { get { return LerpValue >= 0.5f; } }

    public bool IsNight { get { return !IsDay; } }

    public Color FogColor { get { return Color.Lerp(nightFog, dayFog, LerpValue); } }

    /// <summary>
    /// Turns the sun light for the hour: level with the horizon at 6 and 18, straight down at noon.
    /// </summary>
    public void UpdateCelestials()
    {
        Light sun = Components.LightSource;
        if (sun)
            sun.transform.localRotation = Quaternion.Euler((Cycle.Hour - 6f) * 15f, 0f, 0f);
    }

    void Update()
    {
        Cycle.Ticks += (long)(Time.deltaTime * (double)TimeSpan.TicksPerDay / (DayLengthInMinutes * 60.0));
        UpdateCelestials();
    }
}

/// <summary>
/// The sky's clock: Ticks as in System.DateTime, Hour its time of day.
/// </summary>
[Serializable]
public class TOD_CycleParameters
{
    public long Ticks = TimeSpan.TicksPerHour * 12;

    /// <summary>
    /// 0 up to 24. Setting it moves the clock by the difference, so Hour++ is one hour on, into the
    /// next day after 23.
    /// </summary>
    public float Hour
    {
        get { return (float)new TimeSpan(Ticks % TimeSpan.TicksPerDay).TotalHours; }
        set { Ticks += (long)((value - Hour) * (double)TimeSpan.TicksPerHour); }
    }
}

[Serializable]
public class TOD_CloudParameters
{
    public float Coverage = 0.5f;
    public float Attenuation = 0.5f;
    public float Brightness = 1f;
    public float Sharpness = 0f;
}

[Serializable]
public class TOD_AtmosphereParameters
{
    public float Brightness = 1.5f;
    public float Fogginess = 0f;
}

public class TOD_Components
{
    readonly TOD_Sky sky;

    public TOD_Components(TOD_Sky sky)
    {
        this.sky = sky;
    }

    /// <summary>
    /// The Light of the sky's child "Light".
    /// </summary>
    public Light LightSource
    {
        get
        {
            Transform light = sky.transform.Find("Light");
            return light ? light.GetComponent<Light>() : null;
        }
    }
}
