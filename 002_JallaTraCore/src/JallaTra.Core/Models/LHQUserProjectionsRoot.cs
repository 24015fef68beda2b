/*
 * Root response wrapping LHQUserProjectionsData with a string status.
 */
namespace JallaTra.Core.Models
{
    public class LHQUserProjectionsRoot : ModelObject
    {
        public LHQUserProjectionsData data { get; set; }

        public string status { get; set; }
    }
}
