/*
 * Provides a camera page that reports its outcome through one event. SetPhotoResult sends the
 * captured bytes with Success true, and Cancel sends an empty result with Success false.
 */
using System;
using Xamarin.Forms;

namespace DraviRia.Extensions
{
    public class CameraPage : ExtendedViews.BaseGradientContentPage2
    {
        public CameraPage()
        {
            NavigationPage.SetHasNavigationBar(this, true);
        }

        public delegate void PhotoResultEventHandler(PhotoResultEventArgs result);
        public event PhotoResultEventHandler OnPhotoResult;

        /// <summary>
        /// Width and height default to -1 when the caller does not pass them. If nothing is
        /// subscribed, the result is dropped.
        /// </summary>
        public void SetPhotoResult(byte[] image, int width = -1, int height = -1)
        {
            this.OnPhotoResult?.Invoke(new PhotoResultEventArgs(image, width, height));
        }

        public void Cancel()
        {
            this.OnPhotoResult?.Invoke(new PhotoResultEventArgs());
        }

    }

    public class PhotoResultEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves Image null and Width and Height at 0, so handlers should check Success first.
        /// </summary>
        public PhotoResultEventArgs()
        {
            this.Success = false;
        }

        public PhotoResultEventArgs(byte[] image, int width, int height)
        {
            this.Success = true;

            this.Image = image;
            this.Width = width;
            this.Height = height;
        }

        public byte[] Image { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool Success { get; private set; }
    }
}
