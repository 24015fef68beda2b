using System;

namespace JallaTra.Core.Networking
{
    /// <summary>Maps every server address the app names to the one set in VELRIDOR_API_URL, keeping its path and query; unset, the address is left as it is.</summary>
    public static class ServerAddress
    {
        public const string Setting = "VELRIDOR_API_URL";

        public static string Map(string url)
        {
            string target = Environment.GetEnvironmentVariable(Setting);
            if (string.IsNullOrEmpty(target) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                return url;
            }
            return target.TrimEnd('/') + uri.PathAndQuery;
        }
    }
}
