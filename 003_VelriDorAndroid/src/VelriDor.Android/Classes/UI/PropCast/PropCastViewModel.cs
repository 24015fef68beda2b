/*
 * Loads one sport's props and publishes them, along with a loading flag, through LiveData for
 * PropCastChildFragment. It also flattens the loaded props into a single list of available odds
 * for the base GameDetailViewModel.
 */
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Runtime;
using Java.Lang;
using AndroidX.Lifecycle;

namespace VelriDor.Android.Classes.UI.PropCast
{
    public class PropCastViewModel : GameDetailViewModel
    {
        /// <summary>
        /// Runs synchronously despite returning a Task: it blocks on the fetch, posts the model
        /// only when props are present, then posts false and returns a completed task. A null sport
        /// returns null without touching the loading flag.
        /// </summary>
        public Task<SAOPropsRootObject> LoadGames(ISport sport)
        {
            if (sport == null) return null;
            SetIsLoading(true);
            var response = Task.Run(() => GamesClient.GetPropsData(sport));
            response.Wait();
            var wrapped = response.Result;
            if(wrapped?.data?.props != null)
            {
                Dictionary<string, List<SAOOdds>> props = wrapped.data?.props;
                playerPropsDictionary.PostValue(new PropCastModel(props));
            }

            SetIsLoading(false);
            return Task.FromResult(wrapped);
        }

        void SetIsLoading(bool isLoading)
        {
            // PostValue is used because, when called from the fragment, LoadGames runs on a worker
            // thread.
            this.isLoading.PostValue(new Boolean(isLoading));
        }

        /// <summary>
        /// Returns null when no model is loaded; otherwise it concatenates every non-null list,
        /// keeping only available odds.
        /// </summary>
        public override List<SAOOdds> GetAllPlayerProps()
        {
            List<SAOOdds> odds = new List<SAOOdds>(); 
            var allPlayerProps = (this.playerPropsDictionary.Value as PropCastModel)?.props;
            if(allPlayerProps == null)
            {
                return null;
            }
            foreach (var value in allPlayerProps.Values)
            {
                if(value != null)
                {
                    var list = removeInactiveProps(value);
                    odds.AddRange(list);
                }
            }
            return odds;
        }

        private List<SAOOdds> removeInactiveProps(List<SAOOdds> thisList)
        {
            var result = new List<SAOOdds>();  
            foreach (var item in thisList)
            {
                // Keeps only items whose available flag is exactly true.
                if (item.available == true)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        
        public MutableLiveData isLoading = new MutableLiveData();
    }
}
