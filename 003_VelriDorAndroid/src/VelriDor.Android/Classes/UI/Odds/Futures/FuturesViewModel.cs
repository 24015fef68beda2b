/*
 * Loads the sportsbook list and the futures odds for one sport, then publishes them with the
 * selected category as FuturesWrapper values on futuresLiveData. GetData starts both fetches
 * together and blocks on their results, so it must run off the UI thread. It keeps the last books
 * and futures in fields, which FilterFutures and GetFutureCategories reuse without fetching again.
 * PostValue delivers each wrapper to observers on the main thread.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Android.Util;
using AndroidX.Lifecycle;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using System.Threading.Tasks;

namespace VelriDor.Android.Classes.UI.Odds.Futures {
    public class FuturesViewModel : AndroidX.Lifecycle.ViewModel{
        public readonly MutableLiveData futuresLiveData = new MutableLiveData();
        private List<SAOBookObject> books = new List<SAOBookObject>();
        /// <summary>
        /// Keys are category names, and each maps to the outcomes listed for that category; the
        /// whole dictionary is replaced on each fetch that returns futures.
        /// </summary>
        private Dictionary<string, List<SAOOdds>> futures = new Dictionary<string, List<SAOOdds>>();
        
        /// <summary>
        /// The fragment's OnChanged reads this to pick which list to show and how to label it.
        /// </summary>
        public string? selectedFuturesCategory;

        public ISport? sport { private get; set; }

        public void GetData(string futuresKey = null) {
            Log.Debug(Class.SimpleName, "GetFuturesData");
            if (sport == null) {
                return;
            }
            // Both fetches start before either is read, and reading Result blocks until each
            // finishes. A task that failed rethrows as an AggregateException, which the general
            // catch takes, so nothing is posted.
            var booksTask = Task.Run(() => DataManager.Manager.getSAOBooks());
            // A hashtag of "NFL" gives the path "sports/nfl/futures".
            var saoFuturesTask = Task.Run(() => DataManager.Manager.getSAOFuturesOdds("sports/" + this.sport?.Hashtag?.ToLower() + "/futures" ));
            try {
                Log.Debug(Class.SimpleName, $"myBooksData status: {booksTask.Result?.status}");
                if (saoFuturesTask.Result != null) {
                    Log.Debug(Class.SimpleName, $"saoFuturesTask count: {saoFuturesTask.Result.data.futures.Count}");

                    var futuresRootObject = saoFuturesTask.Result;

                    // Each field is replaced only when its new data is non-null, so a missing part
                    // keeps the earlier value, and the wrapper still posts it.
                    if (booksTask?.Result?.data != null) {
                        books = booksTask?.Result?.data;
                    }
                    

                    if (futuresRootObject?.data?.futures != null) {
                        futures = futuresRootObject?.data?.futures;
                        
                        if (futuresRootObject?.data?.futures != null && futuresRootObject.data.futures.Count > 0) {
                            // A requested key is used only if it exists; otherwise the first key
                            // in the dictionary's enumeration order is chosen. With keys "winner"
                            // and "mvp", "mvp" selects mvp, and "x" selects "winner".
                            if (!string.IsNullOrEmpty(futuresKey) && futuresRootObject != null && futuresRootObject.data?.futures.ContainsKey(futuresKey) == true) {
                                Log.Debug(Class.SimpleName, $"futuresKey: {futuresKey}");
                                selectedFuturesCategory = futuresKey;
                            }
                            else {
                                var saoOddsList = futures?.ToList().FirstOrDefault().Value;
                                Log.Debug(Class.SimpleName, $"saoOddsList count: {saoOddsList?.Count}");
                                this.selectedFuturesCategory = futures?.Keys?.ToList()?[0];
                            }
                        }
                    }
                }
                
                // This is posted even when the futures fetch returned null, and it then carries
                // the fields from an earlier load.
                var wrapper = new FuturesWrapper {
                    books = books, futures = futures
                };
                futuresLiveData.PostValue(wrapper);
            }
            catch (NullReferenceException e) {
                Console.WriteLine(e);
            }
            catch (Exception e) {
                Console.WriteLine(e);
            }
        }

        public List<string>? GetFutureCategories() {
            return futures.Keys?.ToList();
        }
        /// <summary>
        /// The key rule matches GetData: a null or unknown key falls back to the first key. The
        /// cached data is reposted so OnChanged redraws with the new selection.
        /// </summary>
        public void FilterFutures(string futuresKey = null) {
            if (futuresKey != null && futures.ContainsKey(futuresKey) == true) {
                selectedFuturesCategory = futuresKey;
            }
            else {
                this.selectedFuturesCategory = futures?.Keys?.ToList()?[0];
            }
            var wrapper = new FuturesWrapper {
                books = books,
                futures = futures
            };
            futuresLiveData.PostValue(wrapper);
        }

        private Task<SAOFuturesRootObject?>? md() {
            return DataManager.Manager.getSAOFuturesOdds("sports/" + this.sport?.Hashtag?.ToLower() + "/futures");
        }
    }
}
