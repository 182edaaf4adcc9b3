/*
 * Platform hook that returns a file path, chosen by the implementation.
 */
namespace RenvoVio.X.Base.UI.Shared
{
    public interface IFileStore
    {
        string GetFilePath();
    } 
}
