/*
 * Describes one pool player for lineup building: id, salary, projected points, points per dollar,
 * team, team and opponent hashes, order, and liked and locked flags.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILBPlayer : IModelObject
    {
        double fpts { get; set; }
        long id { get; set; }
        bool isMlb { get; set; }
        bool liked { get; set; }
        bool locked { get; set; }
        string opp_hash { get; set; }
        string order { get; set; }
        double point_per_dollar { get; set; }
        /// <summary>
        /// pos is a list, so one player can be eligible for several positions.
        /// </summary>
        IList<string> pos { get; set; }
        double salary { get; set; }
        ILBTeam team { get; set; }
        string team_hash { get; set; }
    }
}
