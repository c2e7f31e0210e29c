/// <summary>
/// Lets an item of type T link to its previous and next neighbours.
/// </summary>
public interface IEZLinkedListItem<T>
{
    T prev { get; set; }
    T next { get; set; }
}
