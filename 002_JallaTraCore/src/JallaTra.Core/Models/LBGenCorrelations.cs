/*
 * Declares no members, so it carries no data of its own.
 */
namespace JallaTra.Core.Models;

public class LBGenCorrelations
{
}
