/*
 * Consent and EEA-region types: consent states, a list of country codes, region results and the
 * checks used to find them. It also defines the contract for objects that hold a consent status
 * and the contract for a platform region validator.
 */
using System;
using System.Collections.Generic;

namespace EasyMobile
{
    public enum ConsentStatus
    {
        Unknown,
        Granted,
        Revoked
    }

    /// <summary>
    /// None comes first, so its value 0 is what an unset field holds.
    /// </summary>
    public enum EEACountries
    {
        None,
        AT,
        BE,
        BG,
        HR,
        CY,
        CZ,
        DK,
        EE,
        FI,
        FR,
        DE,
        GR,
        HU,
        IE,
        IT,
        LV,
        LT,
        LU,
        MT,
        NL,
        PL,
        PT,
        RO,
        SK,
        SI,
        ES,
        SE,
        GB,
        GF,
        PF,
        TF,
        EL,
        UK,
        IS,
        LI,
        NO,
        CH,
        AL,
        BA,
        MK,
        XK,
        ME,
        RS,
        TR
    }

    public enum EEARegionStatus
    {
        Unknown,
        InEEA,
        NotInEEA
    }

    public enum EEARegionValidationMethods
    {
        GoogleService,
        Telephony,
        Timezone,
        Locale
    }

    public interface IConsentRequirable
    {
        event Action<ConsentStatus> DataPrivacyConsentUpdated;

        ConsentStatus DataPrivacyConsent { get; }

        void GrantDataPrivacyConsent();

        void RevokeDataPrivacyConsent();
    }
}

namespace EasyMobile.Internal.Privacy
{
    internal interface IPlatformEEARegionValidator
    {
        /// <summary>
        /// Takes the checks to apply as a list and hands the resulting status to the callback
        /// instead of returning it.
        /// </summary>
        void ValidateEEARegionStatus(List<EEARegionValidationMethods> methods, Action<EEARegionStatus> callback);
    }
}
