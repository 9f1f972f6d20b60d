/*
 * Plain data with no behaviour, and every property can be set freely. Whatever code holds the
 * instance shares its session state, such as the chosen benefit period, the scanned code and the
 * menu to return to after the camera.
 */
using System;
using Enums;

namespace Core
{
    /// <summary>
    /// The signed-in user as the web service answers Login and Signup, plus what the app keeps for the session.
    /// </summary>
    public class MobileUser
    {
        public string UserToken { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string EBTCardNumber { get; set; }
        public string RALRIVELFamilyID { get; set; }
        /// <summary>
        /// Both login-type properties go through UserLoginTypeConverter, so in JSON they are the
        /// integer Value, and an unknown number deserializes to null.
        /// </summary>
        public UserLoginType availablelogintype { get; set; }

        public string UserName { get; set; }
        public string Password { get; set; }
        public UserLoginType UserLoginType { get; set; }
        public bool isRefresh { get; set; }
        public bool isSetCurrentBenefitDate { get; set; }
        public bool isFutureDateSelect { get; set; }
        public DateTime NextRetrieveDateTime { get; set; }
        public DateTime? selectedCurrentBenefitDate { get; set; }
        public MobileBenefitList selectedBenefitDate { get; set; }
        public MobileBenefit selectedMobileBenefit { get; set; }
        public string scannedUPCCode { get; set; }
        public MenuType MenuTypePriorToCamera { get; set; }
    }
}
