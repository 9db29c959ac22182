using System.Net;
using System.Text;
using System.Text.Json;

namespace patientcount.Resources
{
    /// <summary>
    /// GET calls to the hospital web service (ApiHost).
    /// </summary>
    public class Api115
    {
        /// <summary>
        /// Returns the body as UTF-8 text, or an empty text when the request fails, so that the
        /// caller's JSON step reports the failure.
        /// </summary>
        public static string Gethtml(string url)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    return client.DownloadString(url);
                }
            }
            catch (WebException)
            {
                return "";
            }
        }

        /// <summary>
        /// Reads the JSON answer into T. Returns false, with result left at its default, when the
        /// request or the JSON fails.
        /// </summary>
        public static bool query<T>(string url, out T result)
        {
            try
            {
                result = JsonSerializer.Deserialize<T>(Gethtml(url));
                return true;
            }
            catch (JsonException)
            {
                result = default;
                return false;
            }
        }
    }
}
