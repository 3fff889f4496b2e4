/*
 * Derives a six-digit machine code from a network adapter's MAC address plus the activated serial
 * number, turns that code into a 12-character base-36 key, and stores a user-entered key only when
 * it equals the computed one. Phone and e-mail activation share one calculation and differ only in
 * the ActivationType saved with the key. Validation recomputes the key for every MAC address the
 * machine reports, so a saved key still passes while its adapter is present, even if adapter order
 * changes.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Activation;
using IXSALIA.TMWeb.TMWebException.Activation;
using IXSALIA.TMWeb.TMWebModel.Activation;
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.License
{
    public class ActivationCore : IActivationCore
    {
        private readonly IMainLicenseCore mainLicenseCore;
        private readonly IActivationDataAccessor activationDataAccessor;

        /// <summary>
        /// The code is XORed with this constant before hashing, so every key depends on it;
        /// changing it makes all stored keys stop matching their recomputed values.
        /// </summary>
        private const int magic = 221116;
        /// <summary>
        /// The base-36 key is cut to this many characters.
        /// </summary>
        private const int activationCodeLength = 12;

        public ActivationCore(IMainLicenseCore mainLicenseCore, IActivationDataAccessor activationDataAccessor)
        {
            this.mainLicenseCore = mainLicenseCore;
            this.activationDataAccessor = activationDataAccessor;
        }

        #region Phone

        //get the activation digits for the activation code
        public string GetPhoneActivationDigits()
        {
            var macAddresses = HardwareInformation.GetMACAddresses();
            string serialNumber = mainLicenseCore.GetActivatedSerialNumber();

            // Only the first reported address is used here; with no address no code can be
            // produced.
            if (macAddresses.Count() > 0)
            {
                var macAdress = macAddresses.ElementAt(0);
                return CalculateActivationDigitsFromString(macAdress + serialNumber);
            }
            else
            {
                throw new NoMacAddressException();
            }
        }
        /// <summary>
        /// Hashes the UTF-8 bytes of the payload with SHA-256, reads the first 8 hash bytes as a
        /// ulong in the machine's byte order and keeps the remainder modulo 1,000,000. D6 pads to
        /// six digits, so a remainder of 42 becomes "000042", which int.Parse in the callers turns
        /// back into 42. A null payload is hashed as an empty string.
        /// </summary>
        private string CalculateActivationDigitsFromString(string payload)
        {
            // Hash payload
            byte[] hash;

            using (var sha256 = SHA256.Create())
            {
                using (var payloadStream = new MemoryStream(Encoding.UTF8.GetBytes(payload ?? string.Empty)))
                {
                    hash = sha256.ComputeHash(payloadStream);
                }
            }

            // Convert the first 8 bytes to an unsigned 64-bit integer
            ulong bigNumber = BitConverter.ToUInt64(hash, 0);

            // Reduce to 6-digit number
            ulong sixDigitNumber = bigNumber % 1000000;

            return sixDigitNumber.ToString("D6");
        }


        /// <summary>
        /// A missing key yields false; any other exception from the accessor propagates.
        /// </summary>
        public async Task<bool> IsMainLicenseActivatedAsync(CancellationToken cancellationToken = default)
        {
            // no activation key or activation key not valid
            try
            {
                var latestActivationKey = await activationDataAccessor.GetLatestActivationKeyAsync(cancellationToken);

                return IsActivationKeyValid(latestActivationKey);
            }
            catch (NoActivationKeyFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the key against the key computed for each MAC address and returns true at the
        /// first exact, case-sensitive string match; with no addresses the loop never runs and the
        /// result is false.
        /// </summary>
        private bool IsActivationKeyValid(ActivationKey latestActivationKey)
        {
            var allActivationDigits = HardwareInformation.GetMACAddresses();
            var serialNumber = mainLicenseCore.GetActivatedSerialNumber();
            var digitStrings = allActivationDigits.Select(macAddress => CalculateActivationDigitsFromString(macAddress + serialNumber));
            // check for valid activation key
            foreach (var activationDigitString in digitStrings)
            {
                int currentActivationDigit = int.Parse(activationDigitString);
                if (GetPhoneActivationKeyFromCode(currentActivationDigit).Equals(latestActivationKey.Key))
                {
                    return true;
                }
            }

            return false;
        }

        public string GetPhoneActivationKeyFromCode(int currentActivationDigit)
        {
            int currentCounter = currentActivationDigit ^ magic;
            byte[] hash;

            // calculation based on magic number, currentActivationDigit and counter
            using (var sha256 = SHA256.Create())
            {
                using (var calculationStream = new MemoryStream(Encoding.UTF8.GetBytes(currentCounter.ToString() ?? string.Empty)))
                {
                    hash = sha256.ComputeHash(calculationStream);
                }
            }

            var bigInt = new BigInteger(hash);
            // Required because ToBase36 indexes its alphabet with the remainder, which would be
            // negative for a negative value.
            bigInt = BigInteger.Abs(bigInt);
            // convert to base36
            var activationCode = ToBase36(bigInt);
            // shorten to 12 chars (see activationCodeLength)
            if (activationCode.Length > activationCodeLength)
            {
                activationCode = activationCode.Substring(0, activationCodeLength);
            }

            // better readability
            activationCode = activationCode.Replace("O", "0").Replace("I", "1");
            return activationCode;
        }
        public string GetEmailActivationKeyFromCode(int currentActivationDigit)
        {
            return GetPhoneActivationKeyFromCode(currentActivationDigit);
        }

        /// <summary>
        /// Repeated division by 36 prepends each remainder's digit: 71 gives remainder 35 ("Z")
        /// then 1 ("1"), producing "1Z". The do-while makes zero yield "0" instead of an empty
        /// string. The value must be non-negative.
        /// </summary>
        private string ToBase36(BigInteger value)
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string result = string.Empty;
            do
            {
                value = BigInteger.DivRem(value, 36, out BigInteger remainder);
                result = chars[(int)remainder] + result;
            } while (value > 0);
            return result;
        }

        /// <summary>
        /// The entered key is compared with the key from the first MAC address only, so this throws
        /// NoMacAddressException when there is none and ActivationKeyInvalidException when the key
        /// differs.
        /// </summary>
        public async Task SavePhoneActivationKeyAsync(string activationKey, CancellationToken cancellationToken = default)
        {
            string activationDigitString = GetPhoneActivationDigits();
            string calculatedActivationCode = GetPhoneActivationKeyFromCode(int.Parse(activationDigitString));
            await CheckAndSaveActivationKeyAsync(activationKey, calculatedActivationCode, ActivationType.Phone, cancellationToken);

        }

        /// <summary>
        /// Nothing is saved on a mismatch; a saved key is what IsMainLicenseActivatedAsync later
        /// reads as the latest one.
        /// </summary>
        private async Task CheckAndSaveActivationKeyAsync(string activationKey, string calculatedActivationCode, ActivationType activationType, CancellationToken cancellationToken = default)
        {
            if (calculatedActivationCode.Equals(activationKey))
            {
                var newActivationKey = new ActivationKey(activationType, activationKey);
                await activationDataAccessor.SaveActivationKeyAsync(newActivationKey, cancellationToken);
            }
            else
            {
                throw new ActivationKeyInvalidException();
            }
        }
        #endregion

        #region E-Mail
        /// <summary>
        /// E-mail activation uses exactly the same digits as phone activation.
        /// </summary>
        public string GetEmailActivationDigits()
        {
            return GetPhoneActivationDigits();
        }


        public async Task SaveEmailActivationKeyAsync(string activationKey, CancellationToken cancellationToken = default)
        {
            string activationDigitString = GetEmailActivationDigits();
            string calculatedActivationCode = GetEmailActivationKeyFromCode(int.Parse(activationDigitString));
            await CheckAndSaveActivationKeyAsync(activationKey, calculatedActivationCode, ActivationType.EMail, cancellationToken);
        }

        #endregion
    }

}
