#pragma warning disable 1591

namespace TALRETRA.Guardian.Droid {
	
	
	/// <summary>
	///  Класс ресурсов для включения таких ссылок в код без привязки к определённым данным, наподобие: @(значение).'имя ресурса'
	///  
	///  Этот класс генерируется автоматически инструментом "Xamarin.Android.Build.Tasks".
	///  В нем содержаться определения для ресурсов на основе доступных ресурсов в проекте. 
	/// 
	///  Любые изменения в данном файле будут перезаписаны во время компиляции проекта.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.0.99")]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
#pragma warning restore 1591
