using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using ChurchManager.Library.Animation;
using Frame = ChurchManager.Library.Animation.Frame;

namespace ChurchManager.Library.Controls
{
    /// <summary>
    /// 동그라미 차는 Spinner MsgBox을 위한 Class
    /// Progress et. all
    /// </summary>
    public partial class Spinner : UserControl
    {
        /// <summary>
        /// 동그라미 차는 Spinner MsgBox을 위한 Class
        /// Progress et. all
        /// </summary>
        public Spinner()
        {
            InitializeComponent();

            // Initializes the animation.
            KeyTime time = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
            // Every child is cast to Line and addressed by Name, so the canvas must hold only
            // named Line elements. The offset of 4 below needs at least 4 of them.
            int nFrames = canvas.Children.Count;

            // The animation should last as many seconds as there are children in the canvas.
            frameAnim.Duration = new Duration(TimeSpan.FromSeconds(nFrames));

            // Define frames for the FrameBasedAnimation.
            for (int i = 0; i < nFrames; i++)
            {
                Frame frame = new Frame();
                frameAnim.Frames.Add(frame);
                frame.KeyTime = time;               // Key time for the frame.
                // Frames are spaced one second apart. With 12 lines, frame 11 starts at 11s,
                // inside the 12s Duration set above.
                time = KeyTime.FromTimeSpan(time.TimeSpan + TimeSpan.FromSeconds(1));

                // Changes the y2 properties of 3 lines: the line before the target, 
                // the target line itself, and the next line.
                frame.Add(new Setter(Line.Y2Property, "-14", ((Line)canvas.Children[(i + nFrames - 1) % nFrames]).Name));
                frame.Add(new Setter(Line.Y2Property, "-16", ((Line)canvas.Children[i % nFrames]).Name));
                frame.Add(new Setter(Line.Y2Property, "-14", ((Line)canvas.Children[(i + 1) % nFrames]).Name));

                // Changes the opacity of 3 lines: the line 4 childs behind the target, 
                // the target line itself, and the next line.
                frame.Add(new Setter(UIElement.OpacityProperty, "0.2", ((Line)canvas.Children[(i + nFrames - 4) % nFrames]).Name));
                frame.Add(new Setter(UIElement.OpacityProperty, "1", ((Line)canvas.Children[i % nFrames]).Name));
                frame.Add(new Setter(UIElement.OpacityProperty, "0.2", ((Line)canvas.Children[(i + 1) % nFrames]).Name));
            }

            frameAnim.Render();
        }
    }
}
