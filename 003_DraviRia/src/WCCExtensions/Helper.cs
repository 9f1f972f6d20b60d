using System.Collections.Generic;
using System.Text;
using Core;

namespace WCCExtensions.Helper
{
    public static class MD5
    {
        /// <summary>The MD5 digest of the text's UTF-8 bytes; the web service takes passwords only as this digest.</summary>
        public static byte[] GetMd5Bytes(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
            }
        }
    }

    public static class BenefitsFactory
    {
        /// <summary>
        /// Packs the benefits three to a row for BenefitCell; each Tag is the benefit's index in the array.
        /// </summary>
        public static IEnumerable<MobileBenefitGroup> BenefitsFactoryManager(MobileBenefit[] benefits)
        {
            var rows = new List<MobileBenefitGroup>();
            for (int i = 0; i < benefits.Length; i += 3)
            {
                var row = new MobileBenefitGroup();
                row.Set(1, benefits[i], i);
                if (i + 1 < benefits.Length) row.Set(2, benefits[i + 1], i + 1);
                if (i + 2 < benefits.Length) row.Set(3, benefits[i + 2], i + 2);
                rows.Add(row);
            }
            return rows;
        }
    }
}
