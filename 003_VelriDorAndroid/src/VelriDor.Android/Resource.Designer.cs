#pragma warning disable 1591

namespace VelriDor.Android {
	
	
	/// <summary>
	///  Automatically generated class. Do not modify.
	/// </summary>
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
#pragma warning restore 1591
