using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    /// <summary>Base player (without site information).</summary>
    public class Player : Player<Salary>
    {
        /// <summary>
        /// Fixes the salary type to Salary and leaves all construction to the base.
        /// </summary>
        public Player(List<Salary> salaries) : base(salaries)
        {
        }
    }
}
