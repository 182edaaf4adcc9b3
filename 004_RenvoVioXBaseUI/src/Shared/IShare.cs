/*
 * Platform share contract: show a titled message with or without attached bytes, or save bytes and
 * get a string back.
 */
namespace RenvoVio.X.Base.UI.Shared
{
	public interface IShare
    {
        void Show(string title, string message, byte[] bytes);
        void Show(string title, string message);
        string Save(byte[] bytes);
    }
}
