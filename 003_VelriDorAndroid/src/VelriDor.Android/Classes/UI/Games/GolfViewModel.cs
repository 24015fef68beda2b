/*
 * Fetches golf prop odds for the current sport and publishes one list of props at a time through
 * the golfProps LiveData. GetGames needs sport to be set first. It blocks until the fetch returns,
 * then replaces allGolfProps and golfBooks and posts the first group it finds. ShowGolfProps then
 * switches the posted list to another group by key. Both methods read and replace the same
 * allGolfProps dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Util;
using AndroidX.Lifecycle;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games
{
    public class GolfViewModel: ViewModel
    {
        public MutableLiveData golfProps = new MutableLiveData();
        public ISport sport;
        public Dictionary<string, SAOBookObject> golfBooks = new Dictionary<string, SAOBookObject>();
        public Dictionary<string, List<SAOGolfOddsObject>> allGolfProps = new Dictionary<string, List<SAOGolfOddsObject>>();
        public string? tournamentName;

        public void SetSortType()
        {

        }

        public void GetGames()
        {
            // The path uses the lowercased hashtag, so a hashtag "PGA" gives "sports/pga/props".
            string path = "sports/" + sport.Hashtag.ToLower() + "/props";
            Log.Debug(Class.SimpleName, "path: " + path);
            SAOGolfRootObject rootObject = Task.Run<SAOGolfRootObject>(() =>
            {
                return DataManager.Manager.getSAOGolfOdds(path);
            }).Result;
            // If the root object or its data is null, allGolfProps and golfBooks both become null
            // rather than empty.
            allGolfProps = rootObject?.data?.props;
            golfBooks = rootObject?.data?.books;

            // Takes the first dictionary entry in enumeration order. An empty dictionary yields a
            // default pair whose Value is null, so nothing is posted.
            List<SAOGolfOddsObject> sampleProps = allGolfProps?.FirstOrDefault().Value;
            tournamentName = sampleProps?.FirstOrDefault()?.game;
            if (sampleProps != null)
            {
                golfProps.PostValue(new JavaList<SAOGolfOddsObject>(sampleProps));
            }
        }

        public void ShowGolfProps(string propKey)
        {
            // A null dictionary gives null and posts nothing, but a key not in a non-null
            // dictionary throws KeyNotFoundException.
            List<SAOGolfOddsObject> props = allGolfProps?[propKey];
            if (props != null)
            {
                golfProps.PostValue(new JavaList<SAOGolfOddsObject>(props));
            }
        }
    }
}
