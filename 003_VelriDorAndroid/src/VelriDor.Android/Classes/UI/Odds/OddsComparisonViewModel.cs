/*
 * Loads bookmakers and the sport's extended scores at the same time and keeps the results in
 * public lists. Observers learn about progress through isLoading: it is set true before the
 * requests and false after them, and the fragment reads the lists once the flag turns false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AndroidX.Lifecycle;
using Java.Lang;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Odds;

public class OddsComparisonViewModel : ViewModel
{
    /// <summary>
    /// Starts false, so a new observer first sees "not loading".
    /// </summary>
    public MutableLiveData isLoading = new MutableLiveData(new Java.Lang.Boolean(value: false));

    public ISport sport;

    public List<SAOGame> oddsGames;

    public List<SAOBookObject> houses;

    public async void getData()
    {
        isLoading.PostValue(new Java.Lang.Boolean(value: true));
        // Shifts the time 10 hours behind UTC before taking the date. For example, 08:00 UTC gives
        // the previous day's date, and 10:00 UTC or later gives the same day.
        DateTime dateTime = DateTime.UtcNow.AddHours(-10.0);
        Task<SAOBooksData> booksTask = DataManager.Manager.getSAOBooks();
        // Needs sport to be non-null; the path comes from the sport's hashtag in lower case.
        Task<SAOScoresData> scoresTask = DataManager.Manager.getSAOExtendedScores("sports/" + sport.Hashtag?.ToLower() + "/extended", dateTime.ToString("yyyy-MM-dd"), sport.Id);
        await Task.WhenAll(booksTask, scoresTask);
        SAOBooksData booksData = await booksTask;
        SAOScoresData scoresData = await scoresTask;
        // The stored lists stay unchanged only when both results are missing. Otherwise both are
        // replaced, and either may become null.
        if (scoresData?.data == null && booksData == null)
        {
            isLoading.PostValue(new Java.Lang.Boolean(value: false));
            return;
        }
        oddsGames = scoresData?.data;
        houses = booksData?.data;
        // PostValue is used because the awaits may finish off the main thread.
        isLoading.PostValue(new Java.Lang.Boolean(value: false));
    }

    public bool ShouldShowLoading()
    {
        // A null or non-Boolean value counts as not loading.
        return (isLoading.Value as Java.Lang.Boolean)?.BooleanValue() ?? false;
    }
}
