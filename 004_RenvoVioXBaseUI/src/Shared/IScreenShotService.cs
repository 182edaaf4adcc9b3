/*
 * Two screenshot contracts that return the captured image bytes, one synchronous and one through a
 * Task.
 */
using System.Threading.Tasks;

namespace RenvoVio.X.Base.UI.Shared
{
    public interface IScreenshotService
    {
        byte[] Capture();
    }

    public interface IScreenshotManager
    {
        Task<byte[]> CaptureAsync();
    }
}
