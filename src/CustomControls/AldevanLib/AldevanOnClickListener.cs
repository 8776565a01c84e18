/*
 * A click listener that does nothing when any view is clicked.
 */
using System;

using Android.Views;

namespace CustomControls.AldevanLib
{
    class AldevanOnClickListener : Java.Lang.Object, View.IOnClickListener
    {
        public void OnClick(View v)
        {
        }
    }
}
