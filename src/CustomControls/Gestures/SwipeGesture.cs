/*
 * Classifies a finished pan on a view as a left, right, up or down swipe, or as no swipe, and
 * reports the result to a callback. The constructor attaches a separate PanGestureRecognizer to
 * the given view. Its handler stores the running offsets and, when the pan completes, picks the
 * direction from the dominant axis.
 */
using System;
using System.Diagnostics;
using Xamarin.Forms;

namespace MibeBex.CustomControls.Gestures
{
    public class SwipeGesture : PanGestureRecognizer
    {
        private ISwipeCallBack mISwipeCallback;

        /// <summary>
        /// Last cumulative offsets from a Running update, read when the pan completes.
        /// </summary>
        private double translatedX;
        private double translatedY;

        public SwipeGesture(View view, ISwipeCallBack iSwipeCallBack)
        {
            mISwipeCallback = iSwipeCallBack;

            var panGesture = new PanGestureRecognizer();
            panGesture.PanUpdated += OnPanUpdated;
            view.GestureRecognizers.Add(panGesture);
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            var view = (View)sender;

            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    try
                    {
                        translatedX = e.TotalX;
                        translatedY = e.TotalY;
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex);
                    }

                    break;
                case GestureStatus.Completed:
                    // Y grows downward on screen, so a negative Y means a swipe toward the top.
                    // Example: TotalX -30 and TotalY 10 give 30 > 10, so this is a left swipe.
                    // Equal magnitudes such as 20 and 20 fail all four strict tests and reach
                    // onNothingSwiped.
                    if (translatedX < 0 && Math.Abs(translatedX) > Math.Abs(translatedY))
                    {
                        mISwipeCallback.onLeftSwipe(view);
                    }
                    else if (translatedX > 0 && translatedX > Math.Abs(translatedY))
                    {
                        mISwipeCallback.onRightSwipe(view);
                    }
                    else if (translatedY < 0 && Math.Abs(translatedY) > Math.Abs(translatedX))
                    {
                        mISwipeCallback.onTopSwipe(view);
                    }
                    else if (translatedY > 0 && translatedY > Math.Abs(translatedX))
                    {
                        mISwipeCallback.onBottomSwipe(view);
                    }
                    else
                    {
                        mISwipeCallback.onNothingSwiped(view);
                    }
                    break;
            }
        }
    }
}
