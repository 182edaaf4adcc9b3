/*
 * Platform contract for saving photo bytes under a folder and file name, with an awaited success
 * flag, and for reading them back by folder and name.
 */
using System.Threading.Tasks;

namespace RenvoVio.X.Base.UI.Shared
{
    public interface IPhotoLibrary
    {
        Task<bool> SavePhotoAsync(byte[] data, string folder, string filename);
		Task<bool> SavePhotoLocalPathAsync(byte[] data, string folder, string filename);
		string GetPhotoLocalPath(string folder);
		byte[] ReadPhotoLocalPath(string folder, string filename);
    }
}
