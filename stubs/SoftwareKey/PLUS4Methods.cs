// Stand-in for com.softwarekey.Client.Compatibility.ProtectionPLUS4.PLUS4Methods, the offline
// ("activate by phone") code functions of the SoftwareKey PLUSManaged library (no registry serves it).
// It makes the two request codes that the user reads out, and it refuses every pair of response codes:
// ValidateTriggerCode never accepts one, so no licence is ever activated offline.
using System;
using System.Collections.Generic;
using System.Text;
using com.softwarekey.Client.Licensing;

namespace com.softwarekey.Client.Compatibility.ProtectionPLUS4
{
    public static class PLUS4Methods
    {
        private static readonly Random s_random = new Random();

        /// <summary>
        /// The first request code: a fresh number for this session.
        /// </summary>
        public static int GenerateUserCode1Value()
        {
            lock (s_random)
            {
                return s_random.Next(10000000, 100000000);
            }
        }

        /// <summary>
        /// The second request code: a number made from this system's identifiers, the same for as
        /// long as they stay the same.
        /// </summary>
        public static int GenerateUserCode2Value(List<SystemIdentifier> identifiers)
        {
            StringBuilder sb = new StringBuilder();
            if (identifiers != null)
            {
                foreach (SystemIdentifier identifier in identifiers)
                    sb.Append(identifier.IdentifierType).Append('=').Append(identifier.Hash).Append(';');
            }

            string hash = SystemIdentifier.HashValue(sb.ToString());
            return (int)(Convert.ToUInt32(hash.Substring(0, 8), 16) % 90000000) + 10000000;
        }

        /// <summary>
        /// Refused: no pair of response codes is accepted, so no trigger number or event data
        /// comes out of it.
        /// </summary>
        public static bool ValidateTriggerCode(int activationCode1, int activationCode2, int userCode1, int userCode2,
            int triggerCodeSeed, int regKey2Seed, out int triggerCodeNumber, out int triggerCodeEventData)
        {
            triggerCodeNumber = 0;
            triggerCodeEventData = 0;
            return false;
        }
    }
}
