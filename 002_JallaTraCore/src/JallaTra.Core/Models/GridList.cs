/*
 * Models a list of grids returned with a ttl. GridList holds the results as Grid records, and
 * GridObject wraps a single Grid. Grid keeps its id as long and its site, sport and hidden values
 * as strings.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    /// <summary>Slate object for GridMenuControl</summary>
    /// <remarks>Associated with GetSupportedGrids</remarks>
    public class Grid
    {
        public long id { get; set; }
        public string title { get; set; }
        public string gridfooter { get; set; }
        public string gridheader { get; set; }
        /// <summary>
        /// is_hidden is a string, not a bool, so checks must compare its text.
        /// </summary>
        public string is_hidden { get; set; }
        public string site_id { get; set; }
        public string sport_id { get; set; }
        public string text { get; set; }
        public string lineuphq_sport { get; set; }
        public string sport { get; set; }
    }
    public class GridObject
    {
        public Grid Grid { get; set; }
    }

    public class GridList : ModelObject, IGridList
    {
        public List<Grid> results { get; set; }

        public long ttl { get; set; }
    }
}
