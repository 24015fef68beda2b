/*
 * Plain record of one entry: id strings, contest name and a double fee.
 */
namespace JallaTra.Core.Models
{
    public class Entry
    {
        public string id { get; set; }
        public string contestName { get; set; }
        public string contestID { get; set; }
        public double entryFee { get; set; }
    }
}
