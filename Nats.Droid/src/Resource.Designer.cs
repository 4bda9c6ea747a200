#pragma warning disable 1591

namespace Nats.Droid
{
	/// <summary>
	/// Aapt-generated type providing access to app resource IDs.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.3.0.26")]
	public partial class Resource
	{
		/// <summary>
		/// Provides ID updates from Android Studio integration.
		/// </summary>
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
#pragma warning restore 1591
