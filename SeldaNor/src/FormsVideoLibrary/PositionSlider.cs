using System;
using Xamarin.Forms;

namespace FormsVideoLibrary
{
    /// <summary>
    /// Seek bar in seconds: Duration sets its length, and Position follows the player both ways,
    /// so dragging the thumb seeks.
    /// </summary>
    public class PositionSlider : Slider
    {
        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(TimeSpan), typeof(PositionSlider), TimeSpan.Zero,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // A slider needs a length above its minimum, so an unknown duration gives 1.
                    double seconds = ((TimeSpan)newValue).TotalSeconds;
                    ((PositionSlider)bindable).Maximum = seconds > 0 ? seconds : 1;
                });

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(TimeSpan), typeof(PositionSlider), TimeSpan.Zero, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var slider = (PositionSlider)bindable;
                    slider.following = true;
                    slider.Value = ((TimeSpan)newValue).TotalSeconds;
                    slider.following = false;
                });

        /// <summary>
        /// True while the thumb follows the player, so that only a drag seeks.
        /// </summary>
        bool following;

        public PositionSlider()
        {
            ValueChanged += (sender, e) =>
            {
                if (!following)
                    Position = TimeSpan.FromSeconds(e.NewValue);
            };
        }

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public TimeSpan Position
        {
            get { return (TimeSpan)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }
    }
}
