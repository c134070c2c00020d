/// <summary>
/// Marks an icon object that is kept in a pool and reused.
/// </summary>
public interface IPoolingObject
{
}
