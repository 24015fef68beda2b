namespace JallaTra.Core.Models
{
    public class UserProduct
    {
    }
}
