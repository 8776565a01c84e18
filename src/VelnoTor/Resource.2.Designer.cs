#pragma warning disable 1591

namespace VelnoTor {

    /// <summary>
    ///  Resource community class
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource
    {
    }
}
#pragma warning restore 1591
