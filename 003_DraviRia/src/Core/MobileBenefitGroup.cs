/*
 * A flat row of three slots, each with six string fields; Set fills one slot from a MobileBenefit,
 * and a slot that is never set keeps null in all six fields.
 */
namespace Core
{
    /// <summary>A row of up to three benefits as BenefitCell shows them.</summary>
    public class MobileBenefitGroup
    {
        public string BenefitCategory1 { get; set; }
        public string BenefitQuantity1 { get; set; }
        public string BenefitUnit1 { get; set; }
        public string BenefitDescription1 { get; set; }
        public string BenefitSource1 { get; set; }
        public string Tag1 { get; set; }
        public string BenefitCategory2 { get; set; }
        public string BenefitQuantity2 { get; set; }
        public string BenefitUnit2 { get; set; }
        public string BenefitDescription2 { get; set; }
        public string BenefitSource2 { get; set; }
        public string Tag2 { get; set; }
        public string BenefitCategory3 { get; set; }
        public string BenefitQuantity3 { get; set; }
        public string BenefitUnit3 { get; set; }
        public string BenefitDescription3 { get; set; }
        public string BenefitSource3 { get; set; }
        public string Tag3 { get; set; }

        /// <summary>
        /// Slots 1 and 2 are chosen explicitly; any other number, such as 0 or 4, fills slot 3.
        /// </summary>
        internal void Set(int slot, MobileBenefit benefit, int index)
        {
            // The array's order fixes what goes where: category code, remaining quantity as
            // invariant text, package size into Unit, description, icon image name into Source,
            // and the index as text, e.g. 7 becomes "7".
            var values = new[] { benefit.CategoryCode, benefit.RemainingQuantityString, benefit.FoodPackageSize, benefit.FoodDescription, benefit.IconImage, index.ToString() };
            switch (slot)
            {
                // The tuple assignment writes all six fields of one slot together and leaves the
                // other slots as they were.
                case 1: (BenefitCategory1, BenefitQuantity1, BenefitUnit1, BenefitDescription1, BenefitSource1, Tag1) = (values[0], values[1], values[2], values[3], values[4], values[5]); break;
                case 2: (BenefitCategory2, BenefitQuantity2, BenefitUnit2, BenefitDescription2, BenefitSource2, Tag2) = (values[0], values[1], values[2], values[3], values[4], values[5]); break;
                default: (BenefitCategory3, BenefitQuantity3, BenefitUnit3, BenefitDescription3, BenefitSource3, Tag3) = (values[0], values[1], values[2], values[3], values[4], values[5]); break;
            }
        }
    }
}
