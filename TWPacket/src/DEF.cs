/// <summary>
/// Time constants in seconds.
/// </summary>
public class DEF
{
    public const int SEC_PER_MIN = 60;
    public const int SEC_PER_HOUR = 3600;
    public const int SECONDS_PER_DAY = 86400;
}
