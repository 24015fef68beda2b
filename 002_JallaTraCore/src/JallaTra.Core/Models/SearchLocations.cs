/*
 * A location with a name and an abbreviation that prints as the abbreviation, a dash, then the
 * name.
 */
namespace JallaTra.Core.Models
{
	public class SAOLocation
	{
		public SAOLocation()
        {
			Name = null;
			Abbreviations = null;
		}

		/// <summary>
		/// Takes the abbreviation first, then the name.
		/// </summary>
		public SAOLocation(string ab, string name)
        {
			Name = name;
			Abbreviations = ab;
		}

		public string Name { get; set; }
		public string Abbreviations { get; set; }

		/// <summary>
		/// For example, "TX" and "Texas" give "TX - Texas"; a null part prints as empty text.
		/// </summary>
		public override string ToString()
		{
			return $"{Abbreviations} - {Name}";
		}
	}
}
