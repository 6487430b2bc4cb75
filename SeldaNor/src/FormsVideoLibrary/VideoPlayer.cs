/*
 * Keeps the player's state as bindable properties that pages bind to, and trades it with a
 * platform renderer. Play, Pause and Stop only raise events for the renderer to act on. The
 * renderer writes Status and Duration through the explicit IVideoPlayerController members and
 * moves Position. TimeToEnd is derived and refreshed whenever Duration or Position changes, so it
 * needs no setter of its own.
 */
using System;
using Xamarin.Forms;

namespace FormsVideoLibrary
{
    /// <summary>
    /// Audio and video player view. The platform's renderer plays Source, starting as soon as a new
    /// one is set, answers the Play, Pause and Stop requests, and reports Status, Duration and
    /// Position back through IVideoPlayerController and Position.
    /// </summary>
    public class VideoPlayer : Xamarin.Forms.View, IVideoPlayerController
    {
        public event EventHandler PlayRequested;
        public event EventHandler PauseRequested;
        public event EventHandler StopRequested;

        public static readonly BindableProperty AreTransportControlsEnabledProperty =
            BindableProperty.Create(nameof(AreTransportControlsEnabled), typeof(bool), typeof(VideoPlayer), true);

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer), null);

        /// <summary>
        /// Status, Duration and TimeToEnd are read-only to bindings and pages. Only code that holds
        /// the private key can set them, which here means the explicit interface members and
        /// SetTimeToEnd.
        /// </summary>
        static readonly BindablePropertyKey StatusPropertyKey =
            BindableProperty.CreateReadOnly(nameof(Status), typeof(VideoStatus), typeof(VideoPlayer), VideoStatus.NotReady);

        public static readonly BindableProperty StatusProperty = StatusPropertyKey.BindableProperty;

        /// <summary>
        /// Each change recomputes TimeToEnd, so it is right as soon as a new source reports its
        /// length, even before playback moves.
        /// </summary>
        static readonly BindablePropertyKey DurationPropertyKey =
            BindableProperty.CreateReadOnly(nameof(Duration), typeof(TimeSpan), typeof(VideoPlayer), TimeSpan.Zero,
                propertyChanged: (bindable, oldValue, newValue) => ((VideoPlayer)bindable).SetTimeToEnd());

        public static readonly BindableProperty DurationProperty = DurationPropertyKey.BindableProperty;

        /// <summary>
        /// Unlike Duration this one is writable, because both the renderer and callers set it. Each
        /// change also refreshes TimeToEnd.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(TimeSpan), typeof(VideoPlayer), TimeSpan.Zero,
                propertyChanged: (bindable, oldValue, newValue) => ((VideoPlayer)bindable).SetTimeToEnd());

        static readonly BindablePropertyKey TimeToEndPropertyKey =
            BindableProperty.CreateReadOnly(nameof(TimeToEnd), typeof(TimeSpan), typeof(VideoPlayer), TimeSpan.Zero);

        public static readonly BindableProperty TimeToEndProperty = TimeToEndPropertyKey.BindableProperty;

        public bool AreTransportControlsEnabled
        {
            get { return (bool)GetValue(AreTransportControlsEnabledProperty); }
            set { SetValue(AreTransportControlsEnabledProperty, value); }
        }

        public VideoSource Source
        {
            get { return (VideoSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public VideoStatus Status
        {
            get { return (VideoStatus)GetValue(StatusProperty); }
        }

        /// <summary>
        /// The setter is explicit, so only code that casts to IVideoPlayerController, such as a
        /// renderer, can change the status.
        /// </summary>
        VideoStatus IVideoPlayerController.Status
        {
            get { return Status; }
            set { SetValue(StatusPropertyKey, value); }
        }

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
        }

        TimeSpan IVideoPlayerController.Duration
        {
            get { return Duration; }
            set { SetValue(DurationPropertyKey, value); }
        }

        /// <summary>
        /// The renderer moves it while playing; setting it from elsewhere, such as the slider,
        /// seeks.
        /// </summary>
        public TimeSpan Position
        {
            get { return (TimeSpan)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public TimeSpan TimeToEnd
        {
            get { return (TimeSpan)GetValue(TimeToEndProperty); }
        }

        /// <summary>
        /// Duration 3:00 and Position 1:15 give 1:45. Nothing clamps the result, so a Position past
        /// Duration gives a negative TimeSpan.
        /// </summary>
        void SetTimeToEnd()
        {
            SetValue(TimeToEndPropertyKey, Duration - Position);
        }

        public void Play()
        {
            // This only raises the event. Without a subscriber, as before a renderer attaches, the
            // call does nothing.
            PlayRequested?.Invoke(this, EventArgs.Empty);
        }

        public void Pause()
        {
            PauseRequested?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
            StopRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
