/*
 * Extends the WPF MediaElement so that a linked Slider drives playback and bounds it to a window
 * between the slider's Minimum and Maximum, with optional forward and reverse buttons. SetSource
 * loads a file and records a start position. OnMediaOpened sets the slider range and seeks to that
 * position, and the half-second timer tick does the same when the length becomes known later.
 * PlayPause starts or stops the media, the timer and the stopwatch together. While playing, the
 * tick keeps the times and the slider in step and rewinds to Minimum once the position leaves the
 * window. Status changes go out through MediaPlayerStatusChangedEvent.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows;
using VideoSegmentPlayer.Annotations;
using Slider = System.Windows.Controls.Slider;
using VideoSegmentPlayer.Utilities;


namespace VideoSegmentPlayer.Assets.MediaElementControl
{
  public class MediaPlayerControl : MediaElement, INotifyPropertyChanged
  {
    /// <summary>
    /// Measures time spent playing. It runs between PlayPause starting it and either PlayPause or
    /// the media's end stopping it, and its whole seconds go into each status event.
    /// </summary>
    private readonly Stopwatch _StopWatch = new Stopwatch();
    /// <summary>
    /// Polls Position while playing. It is started and stopped together with the stopwatch.
    /// </summary>
    private readonly DispatcherTimer _Timer = new DispatcherTimer();
    /// <summary>
    /// NotSpecified moves forward in PositionMoveRelative, since only Reverse negates the step.
    /// </summary>
    public enum DirectionEnum { Forward, Reverse, NotSpecified }
    private double _TimeRemainingSeconds;
    private double _TimeElapsedSeconds;
    /// <summary>
    /// 0 means the length is not yet known, and the tick handler tests for that.
    /// </summary>
    private double _TimeTotalSeconds;
    /// <summary>
    /// Position given to SetSource, applied once the media's length is known.
    /// </summary>
    private int _StartPositionSeconds;
    private string _FilePath;
    [DllImport("winmm.dll")]
    private static extern int waveOutGetVolume(int uDeviceID, ref int lpdwVolume);

    public MediaPlayerControl()
    {
      _Timer.Tick += DispatcherTimer_Tick;
      // TimeSpan ticks are 100 ns, so 5,000,000 ticks is 0.5 s.
      _Timer.Interval = new TimeSpan(5000000);
      // Manual means only Play and Pause calls in code start or stop the media.
      LoadedBehavior = MediaState.Manual;
      Volume = 1;
      MediaOpened += OnMediaOpened;
      MediaEnded += OnMediaEnded;
    }

    /// <summary>
    /// The handler first fills in a length that became known late. It then either rewinds, when the
    /// position has left the slider window, or copies the position into the slider and the time
    /// fields.
    /// </summary>
    private void DispatcherTimer_Tick(object sender, EventArgs e)
    {
      TimeElapsedSeconds = Position.TotalSeconds;
      // A length still 0, because the media did not know it when it opened, is read here once
      // the media knows it.
      if (TimeTotalSeconds <= 0 && NaturalDuration.HasTimeSpan)
      {
        // the (time total) natural duration of the media is known at this point.
        TimeTotalSeconds = NaturalDuration.TimeSpan.TotalSeconds;

        // This sets the upper bound to the full media length, replacing any maximum set earlier by
        // SetExtent, and restores the start position given to SetSource, as OnMediaOpened does.
        Slider.Maximum = TimeTotalSeconds;
        Slider.Value = _StartPositionSeconds;
        // Seconds here are whole: integer division of the stopwatch milliseconds drops the
        // remainder, so 2,999 ms gives 2.
        MediaPlayerStatusChangedEvent?.Invoke(this,new MediaPlayerStatusChangedArgs(MediaPlayerStatusEnum.NotSpecified,
          MediaPlayerEventEnum.PlaybackStarted, _StopWatch.ElapsedMilliseconds / 1000, TimeElapsedSeconds));
      }
      if (TimeTotalSeconds > 0)
      {
        // With Minimum 30 and Maximum 60, a position of 60.4 rewinds to 30 and reports TrackEnded.
        // The media is not paused here, so playing continues from 30.
        if (Position.TotalSeconds > Slider.Maximum || Position.TotalSeconds < Slider.Minimum)
        { // the max position specified for this playback is reached; stop by resetting the initial settings
          Position = TimeSpan.FromSeconds(Slider.Minimum);
          // This slider move is more than 0.2 s, so Slider_ValueChanged also calls
          // PositionMoveAbsolute with Minimum.
          Slider.Value = Slider.Minimum;
          MediaPlayerStatusChangedEvent?.Invoke(this, new MediaPlayerStatusChangedArgs(MediaPlayerStatusEnum.NotSpecified, 
            MediaPlayerEventEnum.TrackEnded, _StopWatch.ElapsedMilliseconds / 1000, TimeElapsedSeconds));
        } else
        {
          // Each tick moves the slider about 0.5 s, which is above the 0.2 s threshold in
          // Slider_ValueChanged, so Position is set again to this same value.
          Slider.Value = TimeElapsedSeconds = Position.TotalSeconds;
          // Remaining is measured to the media's end, not to Slider.Maximum: a total of 120 and
          // elapsed 45.5 give 74.5.
          TimeRemainingSeconds = TimeTotalSeconds - TimeElapsedSeconds;
        }
      }
    }

    private void OnMediaEnded(object sender, RoutedEventArgs e)
    {
      OnMediaEnded();
    }

    /// <summary>
    /// Serves both the media's natural end and SetExtent finding the slider past a new maximum. It
    /// rewinds the slider, then stops the stopwatch, the media and the timer.
    /// </summary>
    private void OnMediaEnded()
    {
      // A move back of more than 0.2 s also seeks the media to Minimum through
      // Slider_ValueChanged.
      Slider.Value = Slider.Minimum;
      _StopWatch.Stop();
      Pause();
      _Timer.Stop();

      MediaPlayerStatusChangedEvent?.Invoke(this,
        new MediaPlayerStatusChangedArgs(MediaPlayerStatusEnum.Paused,
          MediaPlayerEventEnum.TrackEnded, _StopWatch.ElapsedMilliseconds / 1000, Slider.Value));
    }

    private void OnMediaOpened(object sender, RoutedEventArgs e)
    {
      // Without a known length, the range and the start position are left to the tick handler.
      if (NaturalDuration.HasTimeSpan)
      {
        // Maximum becomes the full length, replacing any earlier SetExtent maximum, while Minimum
        // keeps its value.
        Slider.Maximum = TimeTotalSeconds = NaturalDuration.TimeSpan.TotalSeconds;
        Slider.Value = 0;

        /*
          ' The following serves any 1 core or 2 core systems which can't handle the workloads otherwise:
          ' Play the video for a few milliseconds, then stop and set Media Position to your 
          ' starting point. This will allow proper buffering of the file for future playback 
          ' and make the video play from the exact point you specified every time.
        */

        Play();
        // Sleep blocks the calling thread for 20 ms, giving the media time to start before it may
        // be paused.
        System.Threading.Thread.Sleep(20);
        // A player already in play mode is not paused, so it keeps playing the new media.
        if (!IsPlaying) Pause();

        // The seek to the start happens through Slider_ValueChanged, and only when the start
        // differs from 0 by more than 0.2 s. WPF also coerces the value into the slider's range.
        Slider.Value = _StartPositionSeconds;

        MediaPlayerStatusChangedEvent?.Invoke(this, new MediaPlayerStatusChangedArgs(MediaPlayerStatusEnum.NotSpecified,
          MediaPlayerEventEnum.PlaybackStarted, _StopWatch.ElapsedMilliseconds / 1000, Slider.Value));
      }
    }

    /// <summary>
    /// With no argument the state toggles, and true or false forces it. The new state is returned.
    /// </summary>
    internal bool PlayPause(bool? play = null)
    {
      IsPlaying = play ?? !IsPlaying;
      if (IsPlaying)
      {
        _StopWatch.Start();
        Play();
        _Timer.Start();

        MediaPlayerStatusChangedEvent?.Invoke(this, new MediaPlayerStatusChangedArgs(
          MediaPlayerStatusEnum.Playing,
          MediaPlayerEventEnum.StatusChanged,
          _StopWatch.ElapsedMilliseconds / 1000, TimeElapsedSeconds));
      } else
      {
        _StopWatch.Stop();
        Pause();
        _Timer.Stop();

        MediaPlayerStatusChangedEvent?.Invoke(this, new MediaPlayerStatusChangedArgs(
          MediaPlayerStatusEnum.Paused,
          MediaPlayerEventEnum.StatusChanged,
          _StopWatch.ElapsedMilliseconds / 1000, TimeElapsedSeconds));
      }

      return IsPlaying;
    }

    /// <summary>
    /// Seeks to an absolute second and updates the slider and the time fields. NaN is ignored.
    /// Nothing is clamped here: WPF coerces the slider's Value into its range, but Position and the
    /// times take the raw number.
    /// </summary>
    internal void PositionMoveAbsolute(double seconds)
    {
      if (double.IsNaN(seconds)) return;
      Position = TimeSpan.FromSeconds(seconds);
      if (!IsPlaying)
      {
        Play();
        System.Threading.Thread.Sleep(20);
        Pause();
      }

      // When called from Slider_ValueChanged the slider already holds this value, so no further
      // event follows. From other callers, a jump of more than 0.2 s raises ValueChanged and
      // repeats this seek once.
      Slider.Value = seconds;
      TimeElapsedSeconds = seconds;
      TimeRemainingSeconds = TimeTotalSeconds - seconds;
    }

    /// <summary>
    /// The step is taken in this order: GetSecondsChangeFunction, then defaultSeconds, then 10 s.
    /// </summary>
    internal double PositionMoveRelative(DirectionEnum direction, double defaultSeconds = double.NaN)
    {
      // A function that returns NaN is passed on, and the move then does nothing. With no function
      // and defaultSeconds NaN, the step is 10.
      var seconds = GetSecondsChangeFunction?.Invoke(direction) ?? (double.IsNaN(defaultSeconds) ? 10 : defaultSeconds);
      return PositionMoveRelative(seconds, direction);
    }
    internal double PositionMoveRelative(double seconds, DirectionEnum direction)
    {
      // The move starts from Slider.Value, not from Position: at slider value 50, Reverse with 10
      // seeks to 40.
      if (!double.IsNaN(seconds)) PositionMoveAbsolute(Slider.Value + (direction == DirectionEnum.Reverse ? - seconds : seconds));
      return seconds;
    }

    /// <summary>
    /// Sets the play window on the slider, with an infinite maximum meaning the whole media length.
    /// A slider before the new minimum seeks the media there. A slider past the new maximum ends
    /// playback as at the media's end.
    /// </summary>
    internal void SetExtent(bool isSegmentPlaying, double minimum, double maximum)
    {
      if (Slider == null) return;
      // Value is read before the range changes, since WPF coerces Value into a new range as soon
      // as it is set.
      var startingValue = Slider.Value;
      Slider.Minimum = minimum;
      // With an infinite maximum and a length still 0, Maximum becomes 0 until OnMediaOpened or
      // the tick sets it.
      Slider.Maximum = !double.IsPositiveInfinity(maximum) ? maximum : TimeTotalSeconds;
      // The test uses the maximum argument, so with an infinite maximum the end branch never runs.
      if (startingValue < minimum) Position = TimeSpan.FromSeconds(minimum);
      else if (startingValue > maximum) OnMediaEnded();
    }

    /// <summary>
    /// The Uri constructor throws for a relative or null path. positionSeconds takes effect when
    /// the media opens. Remaining time stays NaN until set again, and IsNullOrEmptyConverter shows
    /// NaN as empty. The length is 0 until the new media gives it.
    /// </summary>
    internal void SetSource(string path, int positionSeconds)
    {
      _FilePath = path;
      Source = new Uri(path);
      if (ButtonForward != null) ButtonForward.IsEnabled = !string.IsNullOrWhiteSpace(path);
      if (ButtonReverse != null) ButtonReverse.IsEnabled =  !string.IsNullOrWhiteSpace(path);
      TimeElapsedSeconds = _StartPositionSeconds = positionSeconds;
      TimeRemainingSeconds = double.NaN;
      // This 0 is what lets the next tick that finds a known duration set the range and the start
      // position.
      TimeTotalSeconds = 0;
    }

    public Slider Slider
    {
      get => (Slider)GetValue(SliderProperty);
      set => SetValue(SliderProperty, value);
    }

    public static readonly DependencyProperty SliderProperty = DependencyProperty.Register(
      "Slider", typeof(Slider), typeof(MediaPlayerControl), new PropertyMetadata(null, SliderChangedCallback));

    /// <summary>
    /// Moves the ValueChanged handler from the old slider to the new one and copies the current
    /// elapsed and total times into the new slider. The handler is attached last, so these
    /// assignments do not seek the media.
    /// </summary>
    private static void SliderChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var player = (MediaPlayerControl)d;
      if (e.OldValue is Slider oldSlider)
        oldSlider.ValueChanged -= player.Slider_ValueChanged;
      if (e.NewValue is Slider newSlider)
      {
        newSlider.Value = player.TimeElapsedSeconds;
        newSlider.Maximum = player.TimeTotalSeconds;
        newSlider.ValueChanged += player.Slider_ValueChanged;
      }
    }

    /// <summary>
    /// Changes of 0.2 s or less are ignored: a move from 10.0 to 10.15 does nothing, while a move
    /// to 10.5 seeks.
    /// </summary>
    private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (Math.Abs(e.NewValue - e.OldValue) > 0.2)
      {
        PositionMoveAbsolute(e.NewValue);
      }
    }

    public Button ButtonForward
    {
      get => (Button)GetValue(ButtonForwardProperty);
      set => SetValue(ButtonForwardProperty, value);
    }

    public static readonly DependencyProperty ButtonForwardProperty = DependencyProperty.Register(
      "ButtonForward", typeof(Button), typeof(MediaPlayerControl), new PropertyMetadata(null, ButtonForwardChangedCallback));

    /// <summary>
    /// Moves the Click handler from the replaced button to the new one.
    /// </summary>
    private static void ButtonForwardChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var player = (MediaPlayerControl)d;
      if (e.OldValue is Button oldButton)
        oldButton.Click -= player.ButtonForward_Click;
      if (e.NewValue is Button newButton)
      {
        newButton.Click += player.ButtonForward_Click;
      }
    }

    private void ButtonForward_Click(object sender, RoutedEventArgs e)
    {
      // The button's Tag gives the default step, and GetSecondsChangeFunction takes precedence
      // over it when set.
      var seconds = Utilities.Utilities.ToDouble((sender as Button)?.Tag);
      PositionMoveRelative(DirectionEnum.Forward, seconds);
    }

    public Button ButtonReverse
    {
      get => (Button)GetValue(ButtonReverseProperty);
      set => SetValue(ButtonReverseProperty, value);
    }

    public static readonly DependencyProperty ButtonReverseProperty = DependencyProperty.Register(
      "ButtonReverse", typeof(Button), typeof(MediaPlayerControl), new PropertyMetadata(null, ButtonReverseChangedCallback));

    /// <summary>
    /// Moves the Click handler from the replaced button to the new one.
    /// </summary>
    private static void ButtonReverseChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var player = (MediaPlayerControl)d;
      if (e.OldValue is Button oldButton)
        oldButton.Click -= player.ButtonReverse_Click;
      if (e.NewValue is Button newButton)
      {
        newButton.Click += player.ButtonReverse_Click;
      }
    }

    private void ButtonReverse_Click(object sender, RoutedEventArgs e)
    {
      // No Tag is read here, so the step is the function's value or 10 s.
      PositionMoveRelative(DirectionEnum.Reverse);
    }


    /// <summary>
    /// Changed only in PlayPause.
    /// </summary>
    public bool IsPlaying { get; private set; }

    /// <summary>
    /// Each time setter raises change notices for the number and for its formatted text, so
    /// bindings to either one refresh.
    /// </summary>
    public double TimeElapsedSeconds
    {
      get => _TimeElapsedSeconds;
      set
      {
        _TimeElapsedSeconds = value;
        OnPropertyChanged(nameof(TimeElapsedSeconds));
        OnPropertyChanged(nameof(TimeElapsedString));
      }
    }

    public string TimeElapsedString => Utilities.Utilities.ToMinutesSecondsFromSeconds(_TimeElapsedSeconds);

    public double TimeRemainingSeconds
    {
      get => _TimeRemainingSeconds;
      set
      {
        _TimeRemainingSeconds = value;
        OnPropertyChanged(nameof(TimeRemainingSeconds));
        OnPropertyChanged(nameof(TimeRemainingString));
      }
    }

    public string TimeRemainingString => Utilities.Utilities.ToMinutesSecondsFromSeconds(_TimeRemainingSeconds);

    public double TimeTotalSeconds
    {
      get => _TimeTotalSeconds;
      set
      {
        _TimeTotalSeconds = value;
        OnPropertyChanged();
        OnPropertyChanged(nameof(TimeTotal));
      }
    }

    public string TimeTotal => Utilities.Utilities.ToMinutesSecondsFromSeconds(TimeTotalSeconds);
    public int StopWatchSeconds => (int)_StopWatch.ElapsedMilliseconds / 1000;

    public event EventHandler<MediaPlayerStatusChangedArgs> MediaPlayerStatusChangedEvent;
    /// <summary>
    /// When set, gives the step in seconds for relative moves in each direction.
    /// </summary>
    public Func<DirectionEnum, double> GetSecondsChangeFunction { get; set; }
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName fills in the caller's name, which TimeTotalSeconds relies on.
    /// </summary>
    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
       PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
