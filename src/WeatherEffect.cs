/*
 * Declares four WeatherEffect subclasses that differ only in the eWEATHER value each one reports.
 * Each also declares its own OnEnable that only forwards to the base OnEnable, so enabling any of
 * them runs the base behaviour unchanged.
 */
using UnityEngine;

public class WeatherEffectGRAVITY : WeatherEffect
{
	protected override eWEATHER eWeather
	{
		get
		{
			return eWEATHER.GRAVITY;
		}
	}
	
	protected new void OnEnable()
	{
		base.OnEnable();
		return;
	}
}

public class WeatherEffectHOT : WeatherEffect
{
	protected override eWEATHER eWeather
	{
		get
		{
			return eWEATHER.HOT;
		}
	}
	
	protected new void OnEnable()
	{
		base.OnEnable();
		return;
	}
}

public class WeatherEffectRAIN : WeatherEffect
{
	protected override eWEATHER eWeather
	{
		get
		{
			return eWEATHER.RAIN;
		}
	}
	
	protected new void OnEnable()
	{
		base.OnEnable();
		return;
	}
}

public class WeatherEffectWIND : WeatherEffect
{
	protected override eWEATHER eWeather
	{
		get
		{
			return eWEATHER.WIND;
		}
	}
	
	protected new void OnEnable()
	{
		base.OnEnable();
		return;
	}
}
