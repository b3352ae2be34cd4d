// Stand-in for ScnViewGestures' ViewGestures (ScnViewGestures.Forms, not served): a content view
// raising touch events. The touches come from the device through the On* methods (on a phone the
// platform renderer reports them); a tap is also what its tap gesture reports.
using System;
using Xamarin.Forms;

namespace ScnViewGestures.Plugin.Forms
{
    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Point position)
        {
            Position = position;
        }

        /// <summary>
        /// Where the view was touched, from its top left corner.
        /// </summary>
        public Point Position { get; private set; }
    }

    public class ViewGestures : ContentView
    {
        public ViewGestures()
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => OnTap(new Point(Width / 2, Height / 2));
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        public event EventHandler<PositionEventArgs> TouchBegan;
        public event EventHandler TouchEnded;
        public event EventHandler<PositionEventArgs> Tap;

        public void OnTouchBegan(Point position)
        {
            TouchBegan?.Invoke(this, new PositionEventArgs(position));
        }

        public void OnTouchEnded()
        {
            TouchEnded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A whole tap: the touch begins, ends, and counts as a tap.
        /// </summary>
        public void OnTap(Point position)
        {
            OnTouchBegan(position);
            OnTouchEnded();
            Tap?.Invoke(this, new PositionEventArgs(position));
        }
    }
}
