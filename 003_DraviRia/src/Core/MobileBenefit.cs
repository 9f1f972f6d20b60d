/*
 * Holds one benefit as plain settable properties, filled either through the full constructor or
 * one property at a time. Quantities are stored as decimals, and the string properties render them
 * with the invariant culture, so the decimal separator is always a point, whatever the device's
 * culture. The computed properties store nothing and are worked out again on each read.
 */
using System.Globalization;

namespace Core
{
    /// <summary>
    /// One benefit of a household's benefit period (or the balance for a scanned food).
    /// </summary>
    public class MobileBenefit
    {
        /// <summary>
        /// Leaves every string null and every decimal zero, so RemainingQuantityString reads "0"
        /// and FallbackMark reads "*", because a null Source is neither "E" nor "F".
        /// </summary>
        public MobileBenefit()
        {
        }

        /// <summary>
        /// Each argument is copied to the property of the same name, in order; most are strings, so
        /// two swapped string arguments still compile.
        /// </summary>
        public MobileBenefit(string issueYear, string issueMonth, string categoryCode, string subCategoryCode, string foodPackageSize,
            string foodDescription, string foodShoppingListDescription, string benefitStartDate, string benefitEndDate,
            decimal issuedQuantity, decimal remainingQuantity, decimal exchangeSize, string iconImage, string contentFile,
            string capCheckFlag, string source, string foodBalanceMsg, string onAPL)
        {
            IssueYear = issueYear;
            IssueMonth = issueMonth;
            CategoryCode = categoryCode;
            SubCategoryCode = subCategoryCode;
            FoodPackageSize = foodPackageSize;
            FoodDescription = foodDescription;
            FoodShoppingListDescription = foodShoppingListDescription;
            BenefitStartDate = benefitStartDate;
            BenefitEndDate = benefitEndDate;
            IssuedQuantity = issuedQuantity;
            RemainingQuantity = remainingQuantity;
            ExchangeSize = exchangeSize;
            IconImage = iconImage;
            ContentFile = contentFile;
            CapCheckFlag = capCheckFlag;
            Source = source;
            FoodBalanceMsg = foodBalanceMsg;
            OnAPL = onAPL;
        }

        public string IssueYear { get; set; }
        public string IssueMonth { get; set; }
        public string CategoryCode { get; set; }
        public string SubCategoryCode { get; set; }
        public string FoodPackageSize { get; set; }
        public string FoodDescription { get; set; }
        public string FoodShoppingListDescription { get; set; }
        public string BenefitStartDate { get; set; }
        public string BenefitEndDate { get; set; }
        /// <summary>
        /// IssuedQuantity and RemainingQuantity are separate values; nothing here keeps the
        /// remainder at or below the issued amount.
        /// </summary>
        public decimal IssuedQuantity { get; set; }
        public decimal RemainingQuantity { get; set; }
        public decimal ExchangeSize { get; set; }
        public string IconImage { get; set; }
        public string ContentFile { get; set; }
        public string CapCheckFlag { get; set; }
        /// <summary>Where the balance comes from: "E" or "F" is a live balance, anything else a fallback.</summary>
        public string Source { get; set; }
        public string FoodBalanceMsg { get; set; }
        public string OnAPL { get; set; }
        /// <summary>The colour a list shows the benefit in (the selected one is highlighted).</summary>
        public string MyColor { get; set; }

        /// <summary>
        /// The decimal's scale is kept, so 2.50m reads "2.50" and 2.5m reads "2.5", even where the
        /// culture writes "2,5".
        /// </summary>
        public string IssuedQuantityString => IssuedQuantity.ToString(CultureInfo.InvariantCulture);
        public string RemainingQuantityString => RemainingQuantity.ToString(CultureInfo.InvariantCulture);
        /// <summary>The mark shown beside a balance that is not live.</summary>
        public string FallbackMark => Source == "E" || Source == "F" ? "" : "*";
    }
}
