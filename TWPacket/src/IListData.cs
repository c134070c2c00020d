/// <summary>
/// Row data of a list item container (AbstractListItemContainer.update).
/// </summary>
public interface IListData
{
}
