// Stand-in for the Nice Vibrations haptics manager (MoreMountains.NiceVibrations), a device: it prints
// the haptic asked for.
namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => System.Console.WriteLine("Haptic: " + type);
    }
}
