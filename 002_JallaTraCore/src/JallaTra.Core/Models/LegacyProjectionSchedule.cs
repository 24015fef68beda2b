/*
 * A schedule record with home and away teams and a list of per-site salary records, plus helpers
 * that pull a site's salary, position or slate-specific values out of that list. Every helper
 * starts from GetSalary, which takes the first record for a site id. A record's import_id can hold
 * per-slate entries, either as a raw JArray or as a List<ImportId>. The slate helpers deserialize
 * the JArray form on each call, and RemoveExtraImportIds replaces it in place with a list. Salary
 * text is parsed to float on demand, and missing values become 0, null or empty strings depending
 * on the helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JallaTra.Core.Models
{
    public class LegacyProjectionSchedule : ModelObject, ILegacyProjectionSchedule
	{
        /// <summary>
        /// Shared by both branches of GetSalaryString; the {0:K} format item is handed to this
        /// formatter.
        /// </summary>
        private static readonly KiloFormatter _KiloFormatter = new KiloFormatter("0.0K");

        public long id { get; set; }

        public string sport_id { get; set; }

        public string date { get; set; }

        public ProjectionTeam team_away { get; set; }

        public ProjectionTeam team_home { get; set; }

        public IList<ProjectionSalary> salaries { get; set; }

        /// <summary>
        /// Returns the first record whose site_id matches, or null when none does. salaries must be
        /// set, because FirstOrDefault on null throws.
        /// </summary>
        public IProjectionSalary GetSalary(long site_id)
        {
            return salaries.FirstOrDefault(salary => salary.site_id == site_id);
        }
        
        /// <summary>
        /// With no slate and a record present, this parses the record's salary text and formats it,
        /// returning an empty string when that text is null. Every other case goes through
        /// GetSalaryFloatForSlate and formats its float, including a missing record. So a missing
        /// record yields a formatted 0, not an empty string.
        /// </summary>
        public string GetSalaryString( long site_id, string slate_id = null )
        {
            if (slate_id == null && GetSalary(site_id) != null)
            {
                float? sal = GetSalary(site_id)?.salary != null ? float.Parse(GetSalary(site_id).salary): (float?)null;
                return sal == null ? "" : string.Format(_KiloFormatter, "${0:K}", sal);
            }
            else
            {
                float sal = GetSalaryFloatForSlate(site_id, slate_id); 
                return string.Format(_KiloFormatter, "${0:K}", sal);
            }
        }

        /// <summary>
        /// Returns 0 when the site has no record or its salary text is null. Parsing uses the
        /// current culture, and non-numeric text makes float.Parse throw.
        /// </summary>
        public float GetSalaryFloat(long site_id)
        {
            float? sal = GetSalary(site_id)?.salary != null ? float.Parse(GetSalary(site_id).salary) : (float?)null;
            return sal == null ? 0 : (float)sal;
        }

        /// <summary>
        /// Only sites 20 and 2 with a slate id look at per-slate entries. Every other call returns
        /// the record's salary text, or null when there is no record.
        /// </summary>
        public string GetArcadeSalary(long site_id, string slate_id)
        {
            if ((site_id.Equals(20) || site_id.Equals(2)) && slate_id != null)
            {
                string sal = "";
                var player = GetSalary(site_id);
                if (player?.import_id != null)
                {
                    player.import_id.GetType();

                    // Only the raw JArray form is searched. Once RemoveExtraImportIds has turned
                    // import_id into a List<ImportId>, this takes the else path and returns the
                    // base salary.
                    if (player.import_id != null && typeof(JArray) == player.import_id.GetType())
                    {
                        // The list is deserialized afresh on each call. The slate id is compared
                        // as an int, so a non-numeric slate_id throws as soon as the list has an
                        // entry.
                        var import = JsonConvert.DeserializeObject<List<ImportId>>(player.import_id.ToString(), DefaultSerializerSettings)
                                .FirstOrDefault(arg => arg.slate_id == int.Parse(slate_id));
                        if (import != null)
                        {
                            sal = import.salary;
                        }
                        else
                        {
                            // A slate with no entry falls back to the record's base salary,
                            // whereas GetSalaryFloatForSlate returns 0 in that case.
                            sal = GetSalary(site_id)?.salary;
                        }
                    }
                    else
                    {
                        sal = GetSalary(site_id)?.salary;
                    }
                }
                else
                {
                    sal = GetSalary(site_id)?.salary;
                }
                return sal;
            }
            else
            {
                return GetSalary(site_id)?.salary;
            }
        }

        /// <summary>
        /// Finds the slate's entry in the site record's import_id, accepting both the JArray and
        /// the List&lt;ImportId&gt; form. It returns that entry's player_id with every occurrence
        /// of the slate id plus a dash removed. Example: slate_id "123" and player_id "123-4567"
        /// give "4567". It returns an empty string when the record, import_id or matching entry is
        /// missing, or when import_id has another type.
        /// </summary>
        public string GetPlayerIdForSiteAndSlate(long site, string slate_id)
        {
            string ret = "";
            var player = GetSalary(site);
            if (player?.import_id != null)
            {
                player.import_id.GetType();

                if (player.import_id != null)
                {
                    if (typeof(JArray) == player.import_id.GetType() ||
                        typeof(List<ImportId>) == player.import_id.GetType())
                    {
                        List<ImportId> ppa = new List<ImportId>();
                        if (typeof(JArray) == player.import_id.GetType())
                        {
                            ppa = JsonConvert
                                .DeserializeObject<List<ImportId>>(player.import_id.ToString(),
                                    DefaultSerializerSettings);
                        }
                        else
                        {
                            // This cast searches the very list that RemoveExtraImportIds stored,
                            // not a copy.
                            ppa = (List<ImportId>) player.import_id;
                        }

                        var import = ppa.FirstOrDefault(arg => arg.slate_id == int.Parse(slate_id));
                        if (import != null)
                        {
                            ret = import.player_id;
                            ret = ret.Replace(slate_id + "-", "");
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same lookup as GetPlayerIdForSiteAndSlate, with the site fixed at 2.
        /// </summary>
        public string GetFanduelPlayerIdForSlate(string slate_id)
        {
            string ret = "";
            var player = GetSalary(2);
            if (player?.import_id != null)
            {
                player.import_id.GetType();

                if (player.import_id != null)
                {
                    if (typeof(JArray) == player.import_id.GetType() ||
                        typeof(List<ImportId>) == player.import_id.GetType())
                    {
                        List<ImportId> ppa = new List<ImportId>();
                        if (typeof(JArray) == player.import_id.GetType())
                        {
                            ppa = JsonConvert
                                .DeserializeObject<List<ImportId>>(player.import_id.ToString(),
                                    DefaultSerializerSettings);
                        }
                        else
                        {
                            ppa = (List<ImportId>) player.import_id;
                        }

                        var import = ppa.FirstOrDefault(arg => arg.slate_id == int.Parse(slate_id));
                        if (import != null)
                        {
                            ret = import.player_id;
                            ret = ret.Replace(slate_id + "-", "");
                        }
                    }
                }
            }

            return ret;
        }
        
        /// <summary>
        /// Used by every ImportId deserialization in this class. As a static field it is set before
        /// any instance method runs, even though it is declared below them.
        /// </summary>
        private static JsonSerializerSettings DefaultSerializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };


        /// <summary>
        /// For each record whose import_id is still a JArray, this finds slates listed more than
        /// once and drops the highest-salary entry of each from the list, then stores the list back
        /// in import_id. Example: slate 9 listed with salaries 100 and 200 adds the 200 entry to
        /// newImports on both passes. The first Remove drops it, the second finds nothing, and the
        /// 100 entry remains. Records already holding a list are skipped, so a second call leaves
        /// them unchanged.
        /// </summary>
        public void RemoveExtraImportIds()
        {
            foreach (var ppa in salaries)
            {
                if (ppa.import_id != null)
                {
                    ppa.import_id.GetType();

                    if (ppa.import_id != null && typeof(JArray) == ppa.import_id.GetType())
                    {
                        var newImports = new List<ImportId>();
                        var import = JsonConvert.DeserializeObject<List<ImportId>>(ppa.import_id.ToString(),
                            DefaultSerializerSettings);
                        foreach (var i in import)
                        {
                            if (i != null)
                            {
                                var mult = import.Where(arg => arg.slate_id == i.slate_id).ToList();
                                if (mult.Count > 1)
                                {
                                    // Salaries of repeated slates must parse as long; text such as
                                    // "5500.5" throws here.
                                    mult = mult.OrderByDescending(arg => long.Parse(arg.salary)).ToList();
                                    newImports.Add(mult[0]);
                                }
                            }
                        }

                        foreach (var i in newImports)
                        {
                            import.Remove(i);
                        }

                        ppa.import_id = import;
                    }
                }
            }
        }

        /// <summary>
        /// Sites 20 and 2 with a slate id take the salary from the matching import_id entry and
        /// return 0 when the slate has no entry. Without a usable import_id or slate id they use
        /// the record's base salary. Other sites defer to GetSalaryFloat. Example: site 2, slate
        /// "77" and entries [{slate_id 77, salary "8200"}] return 8200, while slate "78" returns 0.
        /// </summary>
        public float GetSalaryFloatForSlate(long site_id, string slate_id)
        {
            if (site_id.Equals(20) || site_id.Equals(2))
            {
                string sal = "";
                var player = GetSalary(site_id);
                if (player != null && player.import_id != null)
                {
                    player.import_id.GetType();

                    if (player.import_id != null && slate_id != null)
                    {
                        if (typeof(JArray) == player.import_id.GetType() ||
                            typeof(List<ImportId>) == player.import_id.GetType())
                        {
                            List<ImportId> ppa = new List<ImportId>();
                            if (typeof(JArray) == player.import_id.GetType())
                            {
                                ppa = JsonConvert
                                    .DeserializeObject<List<ImportId>>(player.import_id.ToString(),
                                        DefaultSerializerSettings);
                            }
                            else
                            {
                                ppa = (List<ImportId>) player.import_id;
                            }

                            var import = ppa.FirstOrDefault(arg => arg.slate_id == int.Parse(slate_id));
                            if (import != null)
                            {
                                sal = import.salary;
                            }
                            else
                            {
                                sal = "0.0";
                            }
                        }
                        else
                        {
                            sal = GetSalary(site_id)?.salary;
                        }
                    }
                    else
                    {
                        sal = GetSalary(site_id)?.salary;
                    }
                }
                else
                {
                    sal = GetSalary(site_id)?.salary;
                }

                // Null salary text becomes 0. Non-numeric text makes float.Parse throw, and
                // parsing uses the current culture.
                float? retVal = sal != null ? float.Parse(sal) : (float?)null;
                return retVal == null ? 0 : (float)retVal;
            }
            else
            {
                return GetSalaryFloat(site_id);
            }
        }

        public string GetPositionString(long site_id)
        {
            return GetSalary(site_id)?.position ?? "";
        }

        /// <summary>
        /// Splits on commas when any are present, otherwise on slashes, and trims nothing. "PG/SG"
        /// gives ["PG", "SG"], and "1B, OF" gives ["1B", " OF"]. No record gives an empty list,
        /// while an empty position string gives a list holding one empty string.
        /// </summary>
        public List<string> GetPositionArray(long site_id)
        {
            string allPositions = GetSalary(site_id)?.position;
            if (allPositions == null)
            {
                return new List<string>();
            }

            if (allPositions.Contains(","))
            {
                return allPositions.Split(',').ToList();
            }
            else if (allPositions.Contains("/"))
            {
                return allPositions.Split('/').ToList();
            }
            else
            {
                return new List<string>() {allPositions};
            }
        }
    }
}
