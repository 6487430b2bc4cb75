using System;
using Xamarin.Forms;

namespace SeldaNor.UserControls
{
    /// <summary>
    /// Holds one view that a pinch scales, never below its own size.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        double startScale = 1;

        public PinchToZoomContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
                startScale = Content.Scale;
            else if (e.Status == GestureStatus.Running)
                // Each update reports the change since the last one, relative to 1.
                Content.Scale = Math.Max(1, Content.Scale + (e.Scale - 1) * startScale);
        }
    }
}
