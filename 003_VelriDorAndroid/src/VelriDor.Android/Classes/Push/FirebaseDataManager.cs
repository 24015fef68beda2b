namespace VelriDor.Android.Classes.Push
{
    /// <summary>The app's one Firebase data manager, set when MainActivity starts.</summary>
    public class FirebaseDataManager
    {
        public static FirebaseDataManager Manager { get; set; }
    }
}
