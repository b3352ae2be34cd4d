using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// A row whose content slides left under the finger to uncover the view behind it at the right
    /// (e.g. a Delete panel). The content is a direct child of the SwipeView.
    /// </summary>
    public class SwipeView : Grid
    {
        readonly View _content;
        readonly View _revealedView;

        public SwipeView(View content, View revealedView)
        {
            _content = content;
            _revealedView = revealedView;
            RowSpacing = 0;
            ColumnSpacing = 0;

            revealedView.HorizontalOptions = LayoutOptions.End;
            // The revealed view is added first, so the content lies on top of it.
            Children.Add(revealedView);
            Children.Add(content);

            var panGestureRecognizer = new PanGestureRecognizer();
            panGestureRecognizer.PanUpdated += Content_PanUpdated;
            content.GestureRecognizers.Add(panGestureRecognizer);
        }

        /// <summary>
        /// True while the finger moves the content; a tap that arrives then belongs to the swipe.
        /// </summary>
        public bool IsSwipeInProgress { get; private set; }

        void Content_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    IsSwipeInProgress = true;
                    break;
                case GestureStatus.Running:
                    // The content moves only to the left, and no further than the revealed view
                    // is wide.
                    _content.TranslationX = Clamp(e.TotalX, -_revealedView.Width, 0);
                    break;
                case GestureStatus.Completed:
                case GestureStatus.Canceled:
                    // It settles open when moved past half the revealed width, otherwise closed.
                    _content.TranslationX = _content.TranslationX < -_revealedView.Width / 2 ? -_revealedView.Width : 0;
                    IsSwipeInProgress = false;
                    break;
            }
        }

        static double Clamp(double value, double min, double max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
