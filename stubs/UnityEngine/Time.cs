// Stand-in for Unity's engine part Time: a simulated clock that Simulation.Frame advances.
using System;

namespace UnityEngine
{
	public static class Time
	{
		static double s_time, s_unscaled, s_level, s_fixed;
		static float s_delta, s_unscaledDelta, s_scale = 1f;
		internal static bool s_inFixed;

		/// <summary>Scaled time at the start of this frame (the fixed step's time inside FixedUpdate).</summary>
		public static float time => (float)(s_inFixed ? s_fixed : s_time);
		public static float deltaTime => s_inFixed ? fixedDeltaTime : s_delta;
		public static float unscaledTime => (float)s_unscaled;
		public static float unscaledDeltaTime => s_unscaledDelta;
		public static float realtimeSinceStartup => (float)s_unscaled;
		public static float timeSinceLevelLoad => (float)s_level;
		public static float fixedTime => (float)s_fixed;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// Unlike Unity, smoothDeltaTime is just the raw scaled frame delta, and maximumDeltaTime
		/// below is stored but never caps deltaTime.
		/// </summary>
		public static float smoothDeltaTime => s_delta;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float timeScale { get => s_scale; set => s_scale = Math.Max(0f, value); }
		public static int frameCount { get; private set; }

		internal static void Advance(float unscaledDelta)
		{
			s_unscaledDelta = unscaledDelta;
			s_delta = unscaledDelta * s_scale;
			s_unscaled += unscaledDelta;
			s_time += s_delta;
			s_level += s_delta;
			frameCount++;
		}

		internal static void BeginFixed()
		{
			s_fixed += fixedDeltaTime;
			s_inFixed = true;
		}

		internal static void LevelLoaded() => s_level = 0;

		internal static void Reset()
		{
			s_time = s_unscaled = s_level = s_fixed = 0;
			s_delta = s_unscaledDelta = 0f;
			s_scale = 1f;
			s_inFixed = false;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
