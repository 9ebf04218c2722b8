using UnityEngine;

/// <summary>
/// Base of the weather effect objects (WeatherEffectHOT, RAIN, GRAVITY, WIND): each one sits on the
/// effect object of its weather under MatchWeather.arEffectList. When MatchWeather.SetWeather shows
/// it, the effect's "LabelEff" text starts its fading loop for that weather.
/// </summary>
public abstract class WeatherEffect : MonoBehaviour
{
	/// <summary>
	/// The weather this effect object stands for.
	/// </summary>
	protected abstract eWEATHER eWeather { get; }

	protected void OnEnable()
	{
		MatchWeather matchWeather = GetComponentInParent<MatchWeather>();
		if (matchWeather != null)
		{
			matchWeather.SetWeatherEffAlpha(eWeather);
		}
	}
}
