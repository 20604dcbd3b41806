// Stand-in for the phone's vibration plugin, a device: prints what the phone would do.
public static class Vibration
{
    public static void Vibrate(long milliseconds) => System.Console.WriteLine("vibrate: " + milliseconds + " ms");
}
