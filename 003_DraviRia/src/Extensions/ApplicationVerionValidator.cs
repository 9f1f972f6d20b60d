/*
 * Decides when the app should check its version again and how the installed version compares with
 * the versions the web service reports, all read from the IConfiguration found through
 * DependencyService. Version strings are turned into numbers by FormatVerNum so that plain numeric
 * comparison can order them.
 */
using System;
using Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DraviRia.Extensions
{
    public   static class ApplicationVerionValidator
    {


        /// <summary>
        /// Returns true once the configured number of minutes has passed since
        /// LastCheckedApplicationVersionDate; for example, last checked at 10:00 with a 30-minute
        /// interval gives true from 10:30 onward. The stored date is not updated here.
        /// </summary>
        public static bool isVersionCheck()
        {
            var config = DependencyService.Get<IConfiguration>();

            if (DateTime.Compare(config.LastCheckedApplicationVersionDate.AddMinutes((double)config.NumberOfMinutesBetweenVersionCheck), DateTime.Now) <= 0)
            {
                return true;

            }

            return false;
        }
        //Check if current version is minimum version supported by server
        public static bool IsMinimumSupported()
        {
            var config = DependencyService.Get<IConfiguration>();
            if (FormatVerNum(config.AppVersion) >= FormatVerNum(config.WebServiceMinimumSupportedAppVersion))
            {
                return true;

            }

            return false;
        }
        //Check if latest version is available
        public static bool IsLatestVersionAvailable()
        {
            var config = DependencyService.Get<IConfiguration>();
            if (FormatVerNum(config.AppVersion) < FormatVerNum(config.WebServiceLatestSupportedAppVersion))
            {
                return true;

            }

            return false;
        }

        // CONVERT Ver Number to Double For Comparision. Integer part Cannot be greater than 1000
        private static double FormatVerNum(string verNum)
        {

            string[] verSplit = verNum.Split('.');

            string major = "0";
            string minor = "000";
            string patch = "000";

            if (verSplit.Length > 0)
            {
                major = verSplit[0];
            }
            if (verSplit.Length > 1)
            {
                minor = verSplit[1].PadLeft(3, '0');
            }
            if (verSplit.Length > 2)
            {
                patch = verSplit[2].PadLeft(3, '0');
            }

            double result;
            // If parsing fails, TryParse leaves result at 0, so an unreadable version compares as
            // the lowest possible.
            double.TryParse(major + minor + patch, out result);

            return result;
        }
    }

}
