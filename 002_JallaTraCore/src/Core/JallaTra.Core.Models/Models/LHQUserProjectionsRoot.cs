namespace JallaTra.Core.Models
{
    public class LHQUserProjectionsRoot : ModelObject
    {
        public Data data { get; set; }

        public string status { get; set; }
    }
}
