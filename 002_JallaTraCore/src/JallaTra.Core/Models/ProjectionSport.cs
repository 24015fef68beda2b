namespace JallaTra.Core.Models
{
    /// <summary>The sport ids of the projection (DFS) feeds, which number sports differently from <see cref="Sport"/>.</summary>
    public static class ProjectionSport
    {
        public const long MLB = 1;
        public const long NHL = 3;
    }
}
