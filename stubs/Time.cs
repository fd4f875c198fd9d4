// Part of the plain engine stand-in: stands in for Time, the player loop's clock.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// 1/60 s times timeScale in a frame; fixedDeltaTime inside FixedUpdate.
		/// </summary>
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float time { get; internal set; }
	}
}
