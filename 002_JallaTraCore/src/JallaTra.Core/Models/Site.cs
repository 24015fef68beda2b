/*
 * Site builds, at construction, a per-key list of LBSlots from a positions JSON object and stores
 * it in slots alongside the raw positions. Each property of positions becomes one slots entry
 * under the same key. An array yields one slot per string, with that string as its only option. An
 * object yields one slot per inner property: either a named slot listing allowed positions, or a
 * slot named by a string value. A property of any other token type still adds an entry, holding an
 * empty list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JallaTra.Core.Models
{
	public partial class Site : ModelObject, ISite
	{
        public string Name { get; set; }
        public string IconName { get; set; }
        public string Lineups { get; set; }
        public string Promotional { get; set; }
        public string LHQX { get; set; }
        public string Hashtag { get; set; }
        public ICollection<IGame> Games { get; set; }
        public JObject positions { get; set; }
        public Dictionary<string, IList<LBSlots>> slots { get; set; }
        public Dictionary<string, long> salary_caps { get; set; }
        public Dictionary<string, Dictionary<string, List<string>>> sportPositions { get; set; }

		public Site(string Name = null, string Hashtag = null, string IconName = null, string Lineups = null, string Promotional = null, ICollection<IGame> Games = null, JObject positions = null, Dictionary<string, long> salary_caps = null)
		{
			this.Name = Name;
			this.Hashtag = Hashtag;
			this.IconName = IconName;
			this.Lineups = Lineups;
			this.Promotional = Promotional;
			this.Games = Games;
			this.positions = positions;
			this.salary_caps = salary_caps;

			// slots is non-null after construction even when positions is null; sportPositions and
			// LHQX are not set by this constructor.
			slots = new Dictionary<string, IList<LBSlots>>();

			if (positions != null)
			{
				foreach (var jAttr in positions.Properties())
				{
					var jToken = jAttr.Value;
					// This local shadows the slots property; this.slots further down refers to the
					// dictionary.
					IList<LBSlots> slots = new List<LBSlots>();
					if (jToken.Type == JTokenType.Array)
					{
						var aType = typeof(List<string>);
						var stringValues = (List<string>)JsonConvert.DeserializeObject(jToken.ToString(), aType);
						foreach (var stringValue in stringValues)
						{
							List<string> posOpts = new List<string>();
							posOpts.Add(stringValue);
							LBSlots LBslot = new LBSlots();
							LBslot.posName = stringValue;

							LBslot.posOpts = posOpts;

							slots.Add(LBslot);
						}
					}
					else if (jToken.Type == JTokenType.Object)
					{
						var aType = typeof(JObject);
						var stringValues = ((JObject)JsonConvert.DeserializeObject(jToken.ToString(), aType)).Properties();
						foreach (var stringValue in stringValues)
						{
							List<string> posOpts = new List<string>();
							LBSlots LBslot = new LBSlots();

							// An inner value that is neither an array nor a string leaves posName
							// null and posOpts empty.
							if (stringValue.Value.Type == JTokenType.Array)
							{
								var aType2 = typeof(List<string>);
								// Example: {"FLEX": ["RB","WR"]} gives posName FLEX with options
								// RB and WR, while {"s1": "QB"} gives posName QB with the single
								// option QB.
								posOpts = (List<string>)JsonConvert.DeserializeObject(stringValue.Value.ToString(), aType2);
								LBslot.posName = stringValue.Name;
							} else if (stringValue.Value.Type == JTokenType.String)
                            {
								LBslot.posName = stringValue.Value.ToString();
								posOpts.Add(stringValue.Value.ToString());
							}

							LBslot.posOpts = posOpts;

							slots.Add(LBslot);
						}
					}

					string json = JsonConvert.SerializeObject(slots);
					// The per-key list is stored under the positions property name, so slots keys
					// match positions keys one to one.
					this.slots.Add(jAttr.Name, slots);


				}
			}

		}
	}
}
