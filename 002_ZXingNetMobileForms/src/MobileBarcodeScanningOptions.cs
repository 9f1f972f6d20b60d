// Stand-in for the ZXing.Net.Mobile package (ZXing.Mobile): the options a scanner decodes with.
// They tell a camera decoder how to work; this stand-in has no decoder, so they are only held.
namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        /// <summary>The image holds nothing but the barcode.</summary>
        public bool? PureBarcode { get; set; }

        /// <summary>Spend more time looking for a barcode.</summary>
        public bool? TryHarder { get; set; }

        public bool DisableAutofocus { get; set; }
    }
}
