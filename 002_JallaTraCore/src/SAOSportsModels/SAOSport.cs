namespace SAOSportsModels
{
    /// <summary>A league as the older sports models named it; every <see cref="JallaTra.Core.Models.ISport"/> is one.</summary>
    public interface SAOSport
    {
    }
}
