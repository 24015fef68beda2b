/*
 * Memberless class; its instances hold no data.
 */
namespace JallaTra.Core.Models;

public class LBGenFlex
{
}
