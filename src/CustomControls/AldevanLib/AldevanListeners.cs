/*
 * Declares an empty internal class with only a constructor.
 */
using Android.Util;
using Android.Views;
using Android.OS;

using Android.Widget;
using Android.Content;

namespace CustomControls.AldevanLib
{
	class AldevanListeners
	{
		public AldevanListeners ()
		{
		}
	}
}
