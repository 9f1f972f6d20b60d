// Stand-in for the Lottie.Forms package (Com.Airbnb.Xamarin.Forms.Lottie): the AnimationView that
// plays a Lottie (After Effects JSON) animation. There is no renderer here to draw frames, so
// playing runs straight through: PlayAnimation raises OnPlayAnimation, moves Progress to where the
// last repeat ends and raises OnFinishedAnimation. An animation repeating forever (RepeatCount < 0)
// stays playing, as it would on a phone.
using System;
using Xamarin.Forms;

namespace Lottie.Forms
{
    public enum RepeatMode
    {
        Restart = 1,
        Reverse = 2
    }

    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(object), typeof(AnimationView), null);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), true);

        public static readonly BindableProperty RepeatCountProperty =
            BindableProperty.Create(nameof(RepeatCount), typeof(int), typeof(AnimationView), 0);

        public static readonly BindableProperty RepeatModeProperty =
            BindableProperty.Create(nameof(RepeatMode), typeof(RepeatMode), typeof(AnimationView), RepeatMode.Restart);

        public static readonly BindableProperty SpeedProperty =
            BindableProperty.Create(nameof(Speed), typeof(float), typeof(AnimationView), 1.0f);

        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create(nameof(Progress), typeof(float), typeof(AnimationView), 0.0f);

        static readonly BindablePropertyKey IsAnimatingPropertyKey =
            BindableProperty.CreateReadOnly(nameof(IsAnimating), typeof(bool), typeof(AnimationView), false);

        public static readonly BindableProperty IsAnimatingProperty = IsAnimatingPropertyKey.BindableProperty;

        public event EventHandler OnPlayAnimation;
        public event EventHandler OnFinishedAnimation;

        /// <summary>The animation's file name (for example "loading4.json").</summary>
        public object Animation
        {
            get { return GetValue(AnimationProperty); }
            set { SetValue(AnimationProperty, value); }
        }

        /// <summary>Play as soon as the view is shown.</summary>
        public bool AutoPlay
        {
            get { return (bool)GetValue(AutoPlayProperty); }
            set { SetValue(AutoPlayProperty, value); }
        }

        /// <summary>Times to play again after the first play; negative repeats forever.</summary>
        public int RepeatCount
        {
            get { return (int)GetValue(RepeatCountProperty); }
            set { SetValue(RepeatCountProperty, value); }
        }

        public RepeatMode RepeatMode
        {
            get { return (RepeatMode)GetValue(RepeatModeProperty); }
            set { SetValue(RepeatModeProperty, value); }
        }

        public float Speed
        {
            get { return (float)GetValue(SpeedProperty); }
            set { SetValue(SpeedProperty, value); }
        }

        /// <summary>Where the animation stands, from 0 (start) to 1 (end).</summary>
        public float Progress
        {
            get { return (float)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        public bool IsAnimating
        {
            get { return (bool)GetValue(IsAnimatingProperty); }
            private set { SetValue(IsAnimatingPropertyKey, value); }
        }

        public void PlayAnimation()
        {
            bool backwards = Speed < 0;
            Progress = backwards ? 1.0f : 0.0f;
            IsAnimating = true;
            OnPlayAnimation?.Invoke(this, EventArgs.Empty);
            if (RepeatCount < 0)
            {
                return;
            }
            // Reverse plays every second repeat backwards, so an odd repeat count ends at the start.
            if (RepeatMode == RepeatMode.Reverse && RepeatCount % 2 == 1)
            {
                backwards = !backwards;
            }
            Progress = backwards ? 0.0f : 1.0f;
            IsAnimating = false;
            OnFinishedAnimation?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // A phone's renderer starts an AutoPlay animation when the view is shown.
            if (Parent != null && AutoPlay && Animation != null && !IsAnimating)
            {
                PlayAnimation();
            }
        }
    }
}
