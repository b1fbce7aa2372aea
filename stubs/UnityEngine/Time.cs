// Stands in for UnityEngine.Time: a fixed 1/30 s step per frame, scaled by timeScale; the unscaled clocks ignore the scale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 30f;   // seconds of unscaled time per frame

        internal static float scaledDelta;
        internal static bool inFixedStep;
        const double StepD = 1.0 / 30.0;
        static double timeD, unscaledD;

        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        internal static int frameCount { get; set; }
        internal static float fixedTime { get; set; }

        // Inside FixedUpdate it is the fixed step, as in Unity.
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = 0f;
            timeD = 0.0;
            unscaledD = 0.0;
            unscaledTime = 0f;
            realtimeSinceStartup = 0f;
            unscaledDeltaTime = 0f;
            scaledDelta = 0f;
            frameCount = 0;
            fixedTime = 0f;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameStep;
            scaledDelta = FrameStep * timeScale;
            timeD += StepD * timeScale;
            unscaledD += StepD;
            time = (float)timeD;
            unscaledTime = (float)unscaledD;
            realtimeSinceStartup = (float)unscaledD;
        }
    }
}
