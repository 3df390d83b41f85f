/*
 * Plays a frame-by-frame animation. Render walks every Setter of every Frame, finds the named
 * element, and adds one discrete keyframe per setter. Setters for the same target and property
 * share a single keyframe animation. All of these go into one Storyboard that repeats forever over
 * Duration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;

namespace ChurchManager.Library.Animation
{
    /// <summary>
    /// 프레임 단위 애니메이션 (Spinner 용)
    /// 각 Frame 의 KeyTime 에 그 Frame 의 Setter 값을 이름으로 찾은 요소에 적용하고, Duration 마다 되풀이한다.
    /// </summary>
    public class FrameBasedAnimation : FrameworkElement
    {
        public Duration Duration { get; set; }

        private readonly List<Frame> _frames = new List<Frame>();
        public List<Frame> Frames { get { return _frames; } }

        /// <summary>
        /// Frame 들로 Storyboard 를 만들어 시작한다.
        /// </summary>
        public void Render()
        {
            Storyboard sb = new Storyboard() { Duration = this.Duration, RepeatBehavior = RepeatBehavior.Forever };
            Dictionary<string, ObjectAnimationUsingKeyFrames> dicAnim = new Dictionary<string, ObjectAnimationUsingKeyFrames>();

            foreach (Frame frame in _frames)
            {
                foreach (Setter setter in frame)
                {
                    // FindName searches this element's name scope, and names it can't resolve are
                    // skipped without error.
                    DependencyObject target = this.FindName(setter.TargetName) as DependencyObject;
                    if (target == null) { continue; }

                    // Two frames that set the same element's Opacity land in one animation with
                    // two keyframes.
                    string key = setter.TargetName + "." + setter.Property.Name;
                    ObjectAnimationUsingKeyFrames anim;
                    if (!dicAnim.TryGetValue(key, out anim))
                    {
                        anim = new ObjectAnimationUsingKeyFrames();
                        Storyboard.SetTarget(anim, target);
                        Storyboard.SetTargetProperty(anim, new PropertyPath(setter.Property));
                        dicAnim.Add(key, anim);
                        sb.Children.Add(anim);
                    }

                    object value = setter.Value;
                    if (value is string)
                    {
                        // Strings go through the property type's invariant-culture converter, so
                        // "0.5" for a double property becomes 0.5; other values are used as they
                        // are.
                        value = TypeDescriptor.GetConverter(setter.Property.PropertyType).ConvertFromInvariantString((string)value);
                    }
                    anim.KeyFrames.Add(new DiscreteObjectKeyFrame(value, frame.KeyTime));
                }
            }

            // Each call builds and begins a new Storyboard and doesn't stop one started earlier.
            sb.Begin();
        }
    }

    /// <summary>
    /// 한 프레임: KeyTime 과 그 때 적용할 Setter 들
    /// </summary>
    public class Frame : List<Setter>
    {
        public KeyTime KeyTime { get; set; }
    }
}
