/*
 * Player record for the generation payload. Unlike LBPlayer, its id is a long and liked is an
 * untyped object. It also adds first and last name, formatted salary, importId, league_id and
 * player_id strings. Its salary is a double, while the caps in LBGenData are longs.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LBGenPlayer
{
    public double fpts { get; set; }
    public long id { get; set; }
    public bool isMlb { get; set; }
    public object liked { get; set; }
    public bool locked { get; set; }
    public string opp_hash { get; set; }
    public string order { get; set; }
    public double point_per_dollar { get; set; }
    public IList<string> pos { get; set; }
    public double salary { get; set; }
    public LBTeam team { get; set; }
    public string team_hash { get; set; }
    public string first_name { get; set; }
    public string formatted_salary { get; set; }
    public string importId { get; set; }
    public string last_name { get; set; }
    public string league_id { get; set; }
    public string player_id { get; set; }
}
