/*
 * Flat record for one app listing in a lookup response. It holds track and artist ids and names,
 * version and release notes, price and formatted price, ratings and rating counts, genre names and
 * ids, supported devices, and screenshot and artwork URLs. It has no logic.
 */
using System;
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class iTunesResult
{
    public List<string> screenshotUrls { get; set; }
    public List<string> ipadScreenshotUrls { get; set; }
    /// <summary>
    /// This, advisories and languageCodesISO2A are lists of object rather than string, so callers
    /// must cast their items.
    /// </summary>
    public List<object> appletvScreenshotUrls { get; set; }
    public string artworkUrl512 { get; set; }
    public string artistViewUrl { get; set; }
    public string artworkUrl60 { get; set; }
    public string artworkUrl100 { get; set; }
    public List<object> advisories { get; set; }
    public bool isGameCenterEnabled { get; set; }
    public string kind { get; set; }
    public List<string> features { get; set; }
    public List<string> supportedDevices { get; set; }
    public double averageUserRatingForCurrentVersion { get; set; }
    public List<object> languageCodesISO2A { get; set; }
    /// <summary>
    /// Stored as a string, so numeric size comparisons need parsing first.
    /// </summary>
    public string fileSizeBytes { get; set; }
    public string sellerUrl { get; set; }
    public long userRatingCountForCurrentVersion { get; set; }
    public string trackContentRating { get; set; }
    public string contentAdvisoryRating { get; set; }
    public string trackCensoredName { get; set; }
    public string trackViewUrl { get; set; }
    public long trackId { get; set; }
    public string trackName { get; set; }
    public string minimumOsVersion { get; set; }
    /// <summary>
    /// Typed as DateTime rather than string, like currentVersionReleaseDate, so input here has to
    /// convert to a date.
    /// </summary>
    public DateTime releaseDate { get; set; }
    public string currency { get; set; }
    public string wrapperType { get; set; }
    public string version { get; set; }
    public string description { get; set; }
    public long artistId { get; set; }
    public string artistName { get; set; }
    public List<string> genres { get; set; }
    public double price { get; set; }
    public string bundleId { get; set; }
    public List<string> genreIds { get; set; }
    public DateTime currentVersionReleaseDate { get; set; }
    public string primaryGenreName { get; set; }
    public long primaryGenreId { get; set; }
    public string sellerName { get; set; }
    public bool isVppDeviceBasedLicensingEnabled { get; set; }
    public string formattedPrice { get; set; }
    public string releaseNotes { get; set; }
    public double averageUserRating { get; set; }
    public long userRatingCount { get; set; }
}
