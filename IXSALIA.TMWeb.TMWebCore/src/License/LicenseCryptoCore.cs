/*
 * Verifies signed license payloads with the RSA public key of a certificate embedded in this
 * assembly and decodes them from JSON into distribution-module or main license objects. The
 * certificate is read once in the constructor and released by Dispose. Distribution licenses are
 * also checked for license type and for a serial number equal to the activated one; depending on
 * the caller's flag, a problem is either recorded on the license or thrown.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.License;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace IXSALIA.TMWeb.TMWebCore.License
{
    public class LicenseCryptoCore : IDisposable
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<LicenseCryptoCore>();

        /// <summary>
        /// If no manifest resource has this name, the stream is null and the constructor throws.
        /// </summary>
        private const string resourceName = "IXSALIA.TMWeb.TMWebCore.chronosServer.crt";

        private X509Certificate2 certificate;

        #region Konstruktor
        public LicenseCryptoCore()
        {
            ReadCertificate();
        }
        #endregion

        /// <summary>
        /// The Base64 bytes hold a 4-byte length N in machine byte order, then N bytes of signed
        /// content, then the signature; with N = 300, bytes 4 to 303 are the content and everything
        /// from byte 304 on is the signature. The content is returned as a string only if its RSA
        /// SHA-1 signature verifies. Parsing and key errors are logged with the raw payload and
        /// rethrown as LicenseInformationMalformedException.
        /// </summary>
        public string GetAndCheckPayloadData(string payload)
        {
            try
            {
                RSACryptoServiceProvider publicKey = (RSACryptoServiceProvider)certificate.PublicKey.Key;

                // First 4 bytes are the length of the payload data used for the signature validation
                byte[] licenseData = System.Convert.FromBase64String(payload);
                int signSize = BitConverter.ToInt32(licenseData.Take(4).ToArray(), 0);
                byte[] signData = licenseData.Take(4 + signSize).Skip(4).ToArray();
                byte[] payloadData = licenseData.Skip(4 + signSize).ToArray();

                // Use SHA1 -> is the same as used on the backendServer
                using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
                {
                    if (publicKey.VerifyData(signData, sha1, payloadData))
                    {
                        return Converter.GetStringFromByteArray(signData);
                    }

                    logger.Error("License informations are invalid and couldn't be verified: " + payload);

                    throw new LicenseInformationTamperedWithException();
                }
            }
            catch (Exception exception)
            {
                logger.Error("license payload is malformed: " + payload, exception);
                throw new LicenseInformationMalformedException();
            }
        }


        /// <summary>
        /// The type is checked before the serial number, so a license of the wrong type is never
        /// compared by serial. With the flag off, the problem goes into LicenseErrorType, which
        /// stays null for a good license; with it on, the matching exception is thrown instead.
        /// </summary>
        internal DistributionModuleLicenseDto CheckLicenseValidityAndGetDistributionLicense(CodedLicenseInformationDto licenseData, string serialNumber, bool throwExceptionOnLicenseSerialNumberNotMatching = false)
        {
            var jsonString = GetAndCheckPayloadData(licenseData.LicenseData);

            var distributionLicense = JsonConvert.DeserializeObject<DistributionModuleLicenseDto>(jsonString);
            // The Id comes from the stored record, not from the signed JSON.
            distributionLicense.Id = licenseData.Id;

            LicenseErrorType? licenseErrorType = null;

            if (distributionLicense.LicenseType != LicenseType.DistributionLicense)
            {
                logger.Error("license type " + EnumUtils.GetNameOfValue<LicenseType>(distributionLicense.LicenseType) + " is invalid");

                if (throwExceptionOnLicenseSerialNumberNotMatching)
                {
                    throw new LicenseTypeIsInvalidException();
                }

                licenseErrorType = LicenseErrorType.TypeIsInvalid;
            }
            // check validity
            else if (!distributionLicense.SerialNumber.Equals(serialNumber))
            {
                logger.Error("the serial number of the " + EnumUtils.GetNameOfValue<LicenseType>(distributionLicense.LicenseType) + " distributionmodule does not match the serial number of the main license");

                if (throwExceptionOnLicenseSerialNumberNotMatching)
                {
                    throw new LicenseSerialNumberNotMatchingException();
                }

                licenseErrorType = LicenseErrorType.SerialNumberNotMatching;
            }

            distributionLicense.LicenseErrorType = licenseErrorType;

            return distributionLicense;
        }

        /// <summary>
        /// Dates in the payload are read as day.month.year with the invariant culture. Any type
        /// other than MainLicense throws instead of being recorded.
        /// </summary>
        internal MainLicenseDto CheckLicenseValidityAndGetMainLicense(CodedLicenseInformationDto licenseData)
        {
            var jsonString = GetAndCheckPayloadData(licenseData.LicenseData);

            var mainLicense = JsonConvert.DeserializeObject<MainLicenseDto>(jsonString, new JsonSerializerSettings
            {
                DateFormatString = "dd.MM.yyyy",
                Culture = CultureInfo.InvariantCulture
            });

            mainLicense.Id = licenseData.Id;

            // check validity
            if (mainLicense.LicenseType == LicenseType.MainLicense)
            {
                return mainLicense;
            }
            else
            {
                logger.Error("License informations are invalid. License type is wrong.");
                throw new LicenseTypeIsInvalidException();
            }
        }

        private void ReadCertificate()
        {
            using (Stream certificateStream = 
                Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))

            using (BinaryReader certificateReader = 
                new BinaryReader(certificateStream))
            {
                byte[] certificateBytes = 
                    certificateReader.ReadBytes((int)certificateReader.BaseStream.Length);

                this.certificate = new X509Certificate2(certificateBytes);
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposes the certificate at most once; there is no finalizer, so a call with disposing
        /// false only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    certificate?.Dispose();
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
