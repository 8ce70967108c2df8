/// <summary>
/// Common type of the items (Item data and Equipment views); neither uses a member of it.
/// </summary>
public interface IItem
{
}
