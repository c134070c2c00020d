/// <summary>
/// Holder of a value the client guards against tampering. The value is kept as it is.
/// </summary>
public class SecValue<T>
{
    T value;

    public SecValue()
    {
    }

    public SecValue(T v)
    {
        value = v;
    }

    public T V
    {
        get { return value; }
        set { this.value = value; }
    }
}
