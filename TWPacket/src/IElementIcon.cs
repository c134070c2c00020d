/// <summary>
/// Marks the icon components of elements (units, items).
/// </summary>
public interface IElementIcon
{
}
