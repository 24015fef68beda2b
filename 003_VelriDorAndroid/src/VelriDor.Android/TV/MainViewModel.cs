/*
 * Keeps the current user in LiveData: SetUser wraps DataManager's user in a User and posts it, and
 * GetUser unwraps it again.
 */
using Android.Webkit;
using AndroidX.Lifecycle;
using Newtonsoft.Json;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.TV;
using Java.Lang;


namespace VelriDor.Android.TV
{
    public class MainViewModel : ViewModel
    {
        public MutableLiveData userLiveData = new MutableLiveData();
        
        public void SetUser()
        {
            var user = new User()
            {
                user = DataManager.Manager.thisUser
            };
            
            // PostValue sets the value later on the main thread, so GetUser called right after
            // this may still return the previous user.
            userLiveData.PostValue(user);
        }

        public UserObject? GetUser()
        {
            return ((User?)userLiveData.Value)?.user;
        }
    }
}
