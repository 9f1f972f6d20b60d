// Stand-in for the ZXing.Net.Mobile.Forms package: the barcode scanner view. On a phone its
// renderer runs the camera and decodes frames while the view is scanning and analyzing; here there
// is no camera, and whoever plays the phone (the Host program's "scan <digits>" command) hands a
// decoded barcode to RaiseScanResult, which delivers it only while the scanner would be looking.
using System;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(ZXing.Result result);

        public static readonly BindableProperty OptionsProperty =
            BindableProperty.Create(nameof(Options), typeof(MobileBarcodeScanningOptions), typeof(ZXingScannerView), null);

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty ResultProperty =
            BindableProperty.Create(nameof(Result), typeof(ZXing.Result), typeof(ZXingScannerView), null);

        /// <summary>A barcode was read.</summary>
        public event ScanResultDelegate OnScanResult;

        /// <summary>Asks the camera to focus, at (x, y) or, with (-1, -1), wherever it judges best.</summary>
        public event Action<int, int> AutoFocusRequested;

        public MobileBarcodeScanningOptions Options
        {
            get { return (MobileBarcodeScanningOptions)GetValue(OptionsProperty); }
            set { SetValue(OptionsProperty, value); }
        }

        /// <summary>Whether the camera is running.</summary>
        public bool IsScanning
        {
            get { return (bool)GetValue(IsScanningProperty); }
            set { SetValue(IsScanningProperty, value); }
        }

        /// <summary>Whether camera frames are decoded for barcodes.</summary>
        public bool IsAnalyzing
        {
            get { return (bool)GetValue(IsAnalyzingProperty); }
            set { SetValue(IsAnalyzingProperty, value); }
        }

        public bool IsTorchOn
        {
            get { return (bool)GetValue(IsTorchOnProperty); }
            set { SetValue(IsTorchOnProperty, value); }
        }

        /// <summary>The last barcode read.</summary>
        public ZXing.Result Result
        {
            get { return (ZXing.Result)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public void AutoFocus()
        {
            AutoFocusRequested?.Invoke(-1, -1);
        }

        /// <summary>
        /// Called by the camera side with a decoded barcode. Delivered (Result set, OnScanResult
        /// raised) only while the scanner is scanning and analyzing; returns whether it was.
        /// </summary>
        public bool RaiseScanResult(ZXing.Result result)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }
            if (!IsScanning || !IsAnalyzing)
            {
                return false;
            }
            Result = result;
            OnScanResult?.Invoke(result);
            return true;
        }
    }
}
