// Stand-in for the Mathfx interpolation helpers (Unify community script): Lerp and Berp.
using System;

public sealed class Mathfx
{
	public static float Lerp(float start, float end, float value)
	{
		return ((1.0f - value) * start) + (value * end);
	}

	// Boing-like interpolation: overshoots the end and settles on it.
	public static float Berp(float start, float end, float value)
	{
		value = Math.Clamp(value, 0f, 1f);
		value = (MathF.Sin(value * MathF.PI * (0.2f + 2.5f * value * value * value)) * MathF.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}
}
