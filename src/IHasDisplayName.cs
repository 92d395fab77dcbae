/// <summary>
/// Contract for types that expose a read-only DisplayName string, read by TextFromIHasDisplayName.
/// </summary>
public interface IHasDisplayName
{
    string DisplayName { get; }
}
