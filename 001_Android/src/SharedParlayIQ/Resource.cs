namespace SharedParlayIQ
{
    /// <summary>
    /// The resource ids of the ParlayIQ library that the 001 files name as SharedParlayIQ.Resource: in the app they are
    /// the app's own (Xamarin merges a library's resources into the app's), so its nested classes are the app's.
    /// </summary>
    public class Resource : VelriDor.Android.Resource
    {
    }
}
