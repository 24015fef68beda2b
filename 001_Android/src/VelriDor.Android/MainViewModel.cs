/*
 * Holds the current user for the activity's fragments in a LiveData: SetUser wraps DataManager's
 * user in a User and posts it, and GetUser unwraps the last value, or returns null.
 */
using AndroidX.Lifecycle;
using JallaTra.Core.Models;
using SAOSportsModels;

namespace VelriDor.Android
{
    public class MainViewModel : ViewModel
    {
        public static bool USER_IS_PREMIUM;

        public MutableLiveData userLiveData = new MutableLiveData();

        public void SetUser()
        {
            User user = new User();
            user.user = (DataManager.Manager.thisUser);
            userLiveData.PostValue(user);
        }

        public UserObject GetUser()
        {
            return (userLiveData.Value as User)?.user;
        }
    }
}
