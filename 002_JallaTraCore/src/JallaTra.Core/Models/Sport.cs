namespace JallaTra.Core.Models
{
    public class Sport
    {
        public const long MLB = 1;
        public const long NHL = 3;
    }
}
