/// <summary>
/// Contract for types that expose a read-only Description string.
/// </summary>
public interface IHasDescription
{
    string Description { get; }
}
