/// <summary>
/// Lets an item of type T hold prev and next links for a doubly linked list.
/// </summary>
public interface IEZLinkedListItem<T>
{
    T prev { get; set; }
    T next { get; set; }
}
