/*
 * Numbers ten categories as longs, from NFL at 1 through SPORTS_CARDS at 10.
 */
namespace JallaTra.Core.Models
{
    public enum SAOCategory : long
    {
        NFL = 1, MLB = 2, NBA = 3, NHL = 4, PGA = 5, LIV = 6, NCAAF = 7, NCAAB = 8, ESPORTS = 9, SPORTS_CARDS = 10
    }
}
