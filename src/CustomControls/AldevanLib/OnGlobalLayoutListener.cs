/*
 * Turns global layout callbacks into an EventHandler call with this listener as sender and the
 * stored observer, so the handler can check OwnerView and then remove the listener.
 */
using System;

using Android.Views;

namespace CustomControls.AldevanLib
{
    class OnGlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        public View OwnerView;
        public ViewTreeObserver Observer;

        public EventHandler<ViewTreeObserver> LayoutListenerEvent;

        public OnGlobalLayoutListener(View view, ViewTreeObserver observer, EventHandler<ViewTreeObserver> handler)
        {
            OwnerView = view;
            Observer = observer;
            LayoutListenerEvent = handler;
        }

        public void OnGlobalLayout()
        {
			LayoutListenerEvent?.Invoke(this, Observer);
        }
    }
}
