/*
 * The outcome of a licence check, activation, EULA answer or release, as flags. Unknown (0) means
 * nothing was checked yet. Flag_IsActivated alone decides whether a status counts as active; the
 * other flags tell why a licence is not active or what warnings go with an active one.
 */
using System;

namespace RENLAREL.OblaRo.Admin
{
    [Flags]
    public enum LicenseStatus
    {
        Unknown                             = 0,
        None                                = 1 << 0,
        Flag_IsActivated                    = 1 << 1,
        Flag_IsEulaPending                  = 1 << 2,
        Flag_IsEulaAccepted                 = 1 << 3,
        Flag_IsEulaDeclined                 = 1 << 4,
        Flag_IsNotFound                     = 1 << 5,
        Flag_IsExpired                      = 1 << 6,
        Flag_IsWithinExpiredWarningPeriod   = 1 << 7,
        Flag_IsWithinExpiredGracePeriod     = 1 << 8,
        Flag_IsWithinOfflineWarningPeriod   = 1 << 9,
        Flag_IsServerInaccessible           = 1 << 10,
        Flag_IsSubscriptionSuspended        = 1 << 11,
        Flag_IsOfflineTooLong               = 1 << 12,
        Flag_IsRevoked                      = 1 << 13,
        Flag_IsNoSeatsRemaining             = 1 << 14,
        Flag_IsPremature                    = 1 << 15,
        Flag_IsKeyOrPasswordInvalid         = 1 << 16,
        Flag_IsOfflineCodeInvalid           = 1 << 17,
        Flag_IsNotPermittedIpAddress        = 1 << 18,
        Flag_IsSystemTimeInvalid            = 1 << 19,
        Flag_IsTooManyFailedAttempts        = 1 << 20,
        Flag_IsHardwareMismatch             = 1 << 21,
        Flag_IsOtherReason                  = 1 << 22,

        /// <summary>
        /// Still active: expired, but within the grace period that follows.
        /// </summary>
        Activated_ExpiredButWithinGracePeriod = Flag_IsActivated | Flag_IsExpired | Flag_IsWithinExpiredGracePeriod
    }
}
