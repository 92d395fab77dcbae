/*
 * Declares a contract exposing a read-only BioText string for implementing types.
 */
namespace Contracts
{
    public interface IHasBioText
    {
        string BioText { get; }
    }
}
