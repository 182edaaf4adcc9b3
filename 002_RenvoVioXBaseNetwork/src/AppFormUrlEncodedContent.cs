/*
 * Builds a form-urlencoded HTTP request body from name/value pairs. Each pair is escaped and
 * joined as name=value, with & between pairs. The text becomes the bytes of the ByteArrayContent
 * base, and the constructor then sets the content type.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace RenvoVio.X.Base.Network
{
    public class AppFormUrlEncodedContent : ByteArrayContent
    {
        public AppFormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
            : base(GetContentByteArray(nameValueCollection))
        {
            Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
        }

        private static byte[] GetContentByteArray(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, string> current in nameValueCollection)
            {
                // The separator goes in before every pair but the first, so [("name","a
                // b"),("id","")] gives "name=a+b&id=" with no trailing &.
                if (builder.Length > 0)
                {
                    builder.Append('&');
                }
                builder.Append(AppFormUrlEncodedContent.Encode(current.Key));
                builder.Append('=');
                builder.Append(AppFormUrlEncodedContent.Encode(current.Value));
            }
            return Encoding.Default.GetBytes(builder.ToString());
        }

        private static string Encode(string data)
        {
            // Null or empty keys and values become empty text, so a null value yields "key=".
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }
            return WebUtility.UrlEncode(data).Replace("%20", "+");
        }
    }
}
