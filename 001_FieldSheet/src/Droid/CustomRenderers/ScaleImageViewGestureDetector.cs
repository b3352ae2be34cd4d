/*
 * Handles the double-tap gesture for a ScaleImageView. A double tap zooms the image to the point
 * that was touched and then calls the view's Cutting step.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace FieldSheet.Droid.CustomRenderers
{
    public class ScaleImageViewGestureDetector : GestureDetector.SimpleOnGestureListener
    {
        private readonly ScaleImageView m_ScaleImageView=null;

        public ScaleImageViewGestureDetector(ScaleImageView imageView)
        {
            m_ScaleImageView = imageView;
        } 

        /**************************************************GestureDetector.SimpleOnGestureListener Overrides**************************************************/
        public override bool OnDown(MotionEvent e)
        {
            // GestureDetector only goes on to recognize a double tap if the down event is claimed,
            // so this must return true.
            return true;
        }

        public override bool OnDoubleTap(MotionEvent e)
        {
            // The float touch coordinates are truncated to whole pixels before being passed on.
            m_ScaleImageView.TapZoomTo((int)e.GetX(), (int)e.GetY());
            m_ScaleImageView.Cutting();
            return true;
        }
    }
}
