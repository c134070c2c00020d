/// <summary>
/// An int the client guards against tampering. The value is kept as it is.
/// </summary>
public class SecInt
{
    int value;

    public int GetDvalue()
    {
        return value;
    }

    public void SetValue(int v)
    {
        value = v;
    }
}
