using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Base.UI.Shared
{
    /// <summary>
    /// Blob storage upload and download with the account in Settings.GeneralSettingsBlobAccountName
    /// and GeneralSettingsBlobAccountKey. A failure (no account, a key that is not a storage key,
    /// no blob, no network) gives null or false, so the caller's own fallback runs.
    /// </summary>
    public static class DownloadedImageModel
    {
        /// <summary>
        /// Container of the mission photos, where uploads go unless a container is named.
        /// </summary>
        const string CONTAINER_NAME = "user-challenge-mission-photo";

        static StorageCredentials GetCredentials()
        {
            return new StorageCredentials(Settings.GeneralSettingsBlobAccountName, Settings.GeneralSettingsBlobAccountKey);
        }

        /// <summary>
        /// Downloads the blob that the URL names. strFileName is the caller's cache name.
        /// </summary>
        public static Task<byte[]> GetBlobOperation(string strUrl, string strFileName)
        {
            return DownloadBlob(strUrl);
        }

        /// <summary>
        /// Downloads the blob that the URL names, in the container that its path names.
        /// </summary>
        public static Task<byte[]> GetBlobOperation_Container(string strUrl, string strFileName)
        {
            return DownloadBlob(strUrl);
        }

        static async Task<byte[]> DownloadBlob(string strUrl)
        {
            try
            {
                var blob = new CloudBlockBlob(new Uri(strUrl), GetCredentials());
                using (var stream = new MemoryStream())
                {
                    await blob.DownloadToStreamAsync(stream);
                    return stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("DownloadedImageModel GetBlob Fail(" + strUrl + "): " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Uploads the data as blob strFileName of the container. True once the blob is stored.
        /// </summary>
        public static async Task<bool> PerformBlobOperation(string strFileName, byte[] data, string strContainerName = CONTAINER_NAME)
        {
            try
            {
                var account = new CloudStorageAccount(GetCredentials(), true);
                var container = account.CreateCloudBlobClient().GetContainerReference(strContainerName);
                var blob = container.GetBlockBlobReference(strFileName);
                await blob.UploadFromByteArrayAsync(data, 0, data.Length);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("DownloadedImageModel PerformBlob Fail(" + strFileName + "): " + ex.Message);
                return false;
            }
        }
    }
}
