/*
 * Result envelope of a server call: payload, error text, success flag and the requested URL.
 */
namespace RenvoVio.X.Base.Network.Models
{
    public class ResponseCode
    {
        public object Data { get; set; }

        public string ErrorMsg { get; set; }

        public bool IsSuccess { get; set; }

        public string URL { get; set; }
    }
}
