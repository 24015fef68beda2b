/*
 * Builds a player headshot image URL from a sport and an id.
 */
namespace JallaTra.Core.Data
{
    public static class PlayerUtils
    {
        public const string PlayerImagesAddress = "https://player-images.example/headshots/";

        /// <summary>
        /// Null or empty ids give null, and a null sport counts as empty; for example, sport "NFL"
        /// with id "123" gives the base address plus "nfl/123.png".
        /// </summary>
        public static string GetPlayerImageURL(string sport, string xmlId) =>
            string.IsNullOrEmpty(xmlId) ? null : PlayerImagesAddress + (sport ?? "").ToLowerInvariant() + "/" + xmlId + ".png";
    }
}
