/*
 * Declares a contract exposing a read-only AlternateBioText string for implementing types.
 */
namespace Contracts
{
    public interface IHasAlternateBioText
    {
        string AlternateBioText { get; }
    }
}
