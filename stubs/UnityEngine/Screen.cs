// Stand-in for the engine's UnityEngine.Screen and SleepTimeout (not the engine's code): a 1080 x 1920 portrait phone.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;

        /// <summary>How long the phone waits before dimming: SleepTimeout.NeverSleep, SleepTimeout.SystemSetting or seconds.</summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
