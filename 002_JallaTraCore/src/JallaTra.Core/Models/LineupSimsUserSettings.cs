/*
 * Types for a lineup simulation feature: per-member saved settings stored as one string, the
 * settings template itself, and results that return lineups. Each lineup pairs roster entries with
 * filter values and rating scores. LineupSimsResult ties a request id and the settings used to its
 * lineups. FinalLineupSims instead carries a status and an error list alongside the lineups.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
	public class LineupSimsUserSettings
    {
		public int LineupSettingsSimsId { get; set; }

		public int SportId { get; set; }

		/// <summary>
		/// Source and contest group are optional and may be null; SportId and MemberId are not
		/// nullable and default to zero when unset.
		/// </summary>
		public int? SourceId { get; set; }

		public int? ContestGroupId { get; set; }

		public int MemberId { get; set; }

		/// <summary>
		/// Settings are kept as one opaque string; nothing in these types parses it.
		/// </summary>
		public string SettingsData { get; set; }

		public bool IsPro { get; set; }

		public string Brand { get; set; }
	}

	public class LineupSimsSettings
	{
		public int TemplateId { get; set; }

		public string TemplateName { get; set; }

		public bool IsPro { get; set; }

		public string ContestField { get; set; }

		/// <summary>
		/// Include and exclude lists start empty rather than null, so callers can add to them
		/// without a null check; the other lists in this file have no initializer and stay null
		/// until set.
		/// </summary>
		public List<string> IncludePlayers { get; set; } = new List<string>();

		public List<string> ExcludePlayers { get; set; } = new List<string>();

		public int DiversityRating { get; set; }

		public int SimsRating { get; set; }

		public int ProjectionRating { get; set; }

		public int OwnershipRating { get; set; }

		public int VolatilityRating { get; set; }

		public int CorrelationRating { get; set; }

		public int LineupCount { get; set; }
	}

	public class LineupSimsResult
	{
		public string ModelRequestId { get; set; }

		public LineupSimsSettings LineupSimsSettings { get; set; }

		public List<LineupSimsLineup> Lineups { get; set; }
	}

	public class FinalLineupSims
	{
		public string Status { get; set; }

		public List<string> Errors { get; set; }

		public List<LineupSimsLineup> Lineups { get; set; }
	}

	public class LineupSimsLineup
	{
		public string LineupId { get; set; }

		/// <summary>
		/// Each roster entry pairs a player id with a position string.
		/// </summary>
		public List<LineupSimsRoster> Lineup { get; set; }

		public LineupSimsFilters Filters { get; set; }

		public LineupSimsRatings Ratings { get; set; }
	}

	public class LineupSimsRoster
	{
		public int PlayerId { get; set; }

		public string Position { get; set; }
	}

	public class LineupSimsFilters
	{
		public string FilterType { get; set; }
		public int RunBack { get; set; }
		public int BackNoStack { get; set; }
		public int Limit { get; set; }
		/// <summary>
		/// TotalProjection and StandardDev are whole numbers here, unlike the double-valued scores
		/// in LineupSimsRatings.
		/// </summary>
		public int TotalProjection { get; set; }
		public int StandardDev { get; set; }
		public bool IsExcluded { get; set; }
		public bool IsSaved { get; set; }
		public bool IsDisplayed { get; set; }
	}

	public class LineupSimsRatings
	{
		public double LargeFieldRating { get; set; }
		public double SmallFieldRating { get; set; }
		public double SharpFieldRating { get; set; }
		public double CashFieldRating { get; set; }
		public double ProjectionRating { get; set; }
		public double DeviationRating { get; set; }
		public double OwnershipRating { get; set; }
		public double CorrelationRating { get; set; }
		public double OverallRating { get; set; }
		/// <summary>
		/// Tier is the only whole-number value among the ratings.
		/// </summary>
		public int Tier { get; set; }
	}
}
