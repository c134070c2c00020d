/// <summary>
/// The device as the hub (sign-in) server knows it: the device id it gave and the session key.
/// </summary>
public class DeviceInfo
{
    public static long didFromServer;
    public static string uuid = string.Empty;
    public static string PPID = string.Empty;
}
