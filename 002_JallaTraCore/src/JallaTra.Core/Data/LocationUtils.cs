using System;
using System.Linq;
using JallaTra.Core.Models;

namespace JallaTra.Core.Data
{
    public static class LocationUtils
    {
        /// <summary>The US state that a geocoder's admin area ("New Jersey" or "NJ") names, or null.</summary>
        public static SAOLocation GetStateAbreviation(string adminArea)
        {
            return DataManager.Manager.GetUsStates().FirstOrDefault(arg => string.Equals(arg.Name, adminArea, StringComparison.OrdinalIgnoreCase)
                                                                        || string.Equals(arg.Abbreviations, adminArea, StringComparison.OrdinalIgnoreCase));
        }
    }
}
