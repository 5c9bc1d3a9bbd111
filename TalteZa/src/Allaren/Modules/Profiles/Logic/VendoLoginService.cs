/*
 * Client for a remote profile store keyed by a hash of the user's email and password.
 * GetProfilesAsync derives that hash, downloads the encrypted profile strings stored under it and
 * decrypts each into a ProfileInfo. CreateRecord runs the same derivation in reverse to build a
 * storable record, and SynchronizeAsync posts new records for storage and old ones flagged for
 * deletion. The lookup hash, key and IV are all derived with PBKDF2 from the email, the password's
 * MD5 hex and fixed salts, so the same credentials always reproduce the same values. A separate
 * pair of methods encrypts and decrypts a local profile with AES under a fixed key.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Allaren.Utils;
using ELMEVEX.Cryptography;

namespace Allaren.Modules.Profiles.Logic
{
    public class VendoLoginService
    {

        public string ServiceUrl { get; set; } = "https://api.profiles.example/LoginProfile/";

        public string ServiceName { get; set; } = "Vendo";
        private const string RequiredSynchToken = "<SYNCH_TOKEN>";
        private System.Text.Encoding TextEncoding => System.Text.Encoding.UTF8;

        private const string Salt1 = "<SALT_1>";
        private const string Salt2 = "<SALT_2>";
        private const string Salt3 = "<SALT_3>";

        public async Task<IList<ProfileInfo>> GetProfilesAsync(string email, string password)
        {
            // The password is reduced to lowercase MD5 hex first; that string, not the password
            // itself, feeds every derivation below.
            var userPasswordHash = await Md5(password).ConfigureAwait(false);
            var userHash = await GetUserHash(email, userPasswordHash).ConfigureAwait(false);

            // The service returns a JSON array of encrypted strings stored under userHash; a JSON
            // null here makes the loop below throw.
            var list = JsonConvert.DeserializeObject<List<string>>(await Utils.WebHelper.GetTextAsync(ServiceUrl + ServiceName + "/" + userHash).ConfigureAwait(false));

            var profiles = new List<ProfileInfo>();
            foreach (var x in list)
            {
                // Entries are decrypted one at a time, so a single entry that fails to decrypt or
                // parse ends the whole call with an exception instead of returning a partial list.
                var profileData = await DecryptProfileData(x, email, userPasswordHash, userHash).ConfigureAwait(false);
                profiles.Add(ProfileFromString(profileData));
            }

            return profiles;
        }

        public async Task SynchronizeAsync(IList<Record> newRecords, IList<Record> oldRecords)
        {

            // New records are sent as they are and old ones with Delete set; either list may be
            // null and then adds nothing. Each record also carries ServiceName and the default
            // SynchToken.
            var records = (newRecords?.Select(x => new SynchRecord() { ServiceName = ServiceName, UserHash = x.UserHash, ProfileData = x.ProfileData }) ?? Array.Empty<SynchRecord>())
                .Concat(oldRecords?.Select(x => new SynchRecord() { ServiceName = ServiceName, UserHash = x.UserHash, ProfileData = x.ProfileData, Delete = true }) ?? Array.Empty<SynchRecord>());
            var json = JsonConvert.SerializeObject(records.ToList());

            var request = WebRequest.CreateHttp(ServiceUrl + "synchronize");
            request.Method = "POST";
            request.ContentType = "application/json";
            // The body is fully written and the writer disposed before GetResponse sends the
            // request.
            await using (var writer = new StreamWriter(request.GetRequestStream()))
                await writer.WriteAsync(json);
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                // A status other than 200 that GetResponse returns without throwing is turned into
                // a WebException.
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new WebException(response.StatusDescription);
            }
        }

        /// <summary>
        /// userPasswordHash must be the Md5 hex of the password, computed as in GetProfilesAsync,
        /// or the record will not be found or decrypted later.
        /// </summary>
        public async Task<Record> CreateRecord(string email, string userPasswordHash, ProfileInfo profile)
        {
            var userHash = await GetUserHash(email, userPasswordHash).ConfigureAwait(false);
            var profileString = ProfileToString(profile);
            var encryptedProfileData = await EncryptProfileData(profileString, email, userPasswordHash, userHash).ConfigureAwait(false);

            return new Record()
            {
                UserHash = userHash,
                ProfileData = encryptedProfileData
            };
        }

        /// <summary>
        /// PBKDF2 over the email joined to the password hash, salted with Salt1 at 1000 iterations,
        /// giving 32 bytes as 64 hex characters.
        /// </summary>
        private Task<string> GetUserHash(string email, string userPasswordHash)
        {
            return Pbkdf2(email + userPasswordHash, Salt1);
        }

        private ProfileInfo ProfileFromString(string profileString)
        {
            return JsonConvert.DeserializeObject<ProfileInfo>(profileString);
        }

        /// <summary>
        /// Default values are left out and the output is compact, so null fields never reach the
        /// encrypted payload.
        /// </summary>
        private string ProfileToString(ProfileInfo profile)
        {
            return JsonConvert.SerializeObject(profile, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore,
                Formatting = Formatting.None
            });
        }

        private async Task<string> EncryptProfileData(string profileData, string email, string userPasswordHash, string userHash)
        {
            // These two derivations must match those in DecryptProfileData exactly; both include
            // userHash, so the key depends on the email as well as the password.
            var password = await Pbkdf2(userHash + userPasswordHash, Salt2).ConfigureAwait(false);
            var salt = await Pbkdf2(userHash + email, Salt3).ConfigureAwait(false);

            return await RijndaelEncryptToBase64(profileData, password, salt).ConfigureAwait(false);

        }

        private async Task<string> DecryptProfileData(string encryptedProfileData, string email, string userPasswordHash, string userHash)
        {
            var password = await Pbkdf2(userHash + userPasswordHash, Salt2).ConfigureAwait(false);
            var salt = await Pbkdf2(userHash + email, Salt3).ConfigureAwait(false);

            return await RijndaelDecryptFromBase64(encryptedProfileData, password, salt).ConfigureAwait(false);
        }


        public Task<string> EncryptProfileToLocalStorageAsync(LocalProfileInfo profile)
        {
            var s = ProfileToString(profile);
            // The JSON is base64-encoded before encryption, and DecryptProfileToLocalStorageAsync
            // reverses this: decrypt, base64-decode, then parse.
            var s1 = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s));
            var key = "<LOCAL_STORAGE_KEY>";
            return Task.FromResult(SymmetricCipher.EncryptUsingBase64(SymmetricAlgorithmType.AES, s1, key, key));
        }

        public Task<LocalProfileInfo> DecryptProfileToLocalStorageAsync(string profileData)
        {
            var key = "<LOCAL_STORAGE_KEY>";
            var bytes = Convert.FromBase64String(SymmetricCipher.DecryptUsingBase64(SymmetricAlgorithmType.AES, profileData, key, key));
            return Task.FromResult(JsonConvert.DeserializeObject<LocalProfileInfo>(System.Text.Encoding.UTF8.GetString(bytes)));
        }


        private Task<string> RijndaelEncryptToBase64(string value, string password, string salt = null)
        {
            // Rijndael.Create sets the default key and block sizes, and RijndaelCreateTransform
            // sizes the derived key and IV from them.
            using (var algorithm = Rijndael.Create())
            {
                using (var transform = RijndaelCreateTransform(algorithm, password, salt, false))
                {
                    using (var ms = new System.IO.MemoryStream())
                    {
                        using (var crStream = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                        {
                            // The writer and crypto stream are disposed before ms is read, which
                            // flushes the final padded block into ms.
                            using (var sw = new System.IO.StreamWriter(crStream, TextEncoding))
                            {
                                sw.Write(value);
                            }
                        }
                        return Task.FromResult(Convert.ToBase64String(ms.ToArray()));
                    }
                }
            }
        }

        private Task<string> RijndaelDecryptFromBase64(string value, string password, string salt = null)
        {
            using (var algorithm = Rijndael.Create())
            {
                using (var transform = RijndaelCreateTransform(algorithm, password, salt, true))
                {
                    using (var ms = new System.IO.MemoryStream(Convert.FromBase64String(value)))
                    {
                        using (var crStream = new CryptoStream(ms, transform, CryptoStreamMode.Read))
                        {
                            using (var sr = new System.IO.StreamReader(crStream, TextEncoding))
                            {
                                return Task.FromResult(sr.ReadToEnd());
                            }
                        }
                    }
                }
            }
        }

        private ICryptoTransform RijndaelCreateTransform(Rijndael algorithm, string password, string salt, bool decryptor)
        {
            // Key and IV come from a single PBKDF2 stream at 1000 iterations: the first KeySize/8
            // bytes form the key and the next BlockSize/8 the IV, for example 32 and 16 bytes for
            // a 256-bit key and a 128-bit block.
            var dp = new Rfc2898DeriveBytes(TextEncoding.GetBytes(password), TextEncoding.GetBytes(salt), 1000);
            var key = dp.GetBytes(algorithm.KeySize >> 3);
            var iv = dp.GetBytes(algorithm.BlockSize >> 3);
            return decryptor ? algorithm.CreateDecryptor(key, iv) : algorithm.CreateEncryptor(key, iv);
        }


        private Task<string> Pbkdf2(string input, string salt, int iterations = 1000, int size = 32)
        {
            // Returns size bytes as lowercase hex, so the default 32 gives 64 characters.
            using (var hasher = new Rfc2898DeriveBytes(input, TextEncoding.GetBytes(salt), iterations))
                return Task.FromResult(HashBytesToString(hasher.GetBytes(size)));
        }

        /// <summary>
        /// The 16-byte MD5 digest of the UTF-8 password, returned as 32 lowercase hex characters.
        /// </summary>
        public Task<string> Md5(string password)
        {
            using (var hash = MD5.Create())
            {
                var data = TextEncoding.GetBytes(password);
                return Task.FromResult(HashBytesToString(hash.ComputeHash(data)));
            }
        }

        private static string HashBytesToString(byte[] hash)
        {
            // Each byte becomes two lowercase hex digits, for example 0x0A gives "0a", hence the
            // capacity of twice the byte count.
            var stringBuilder = new StringBuilder(hash.Length * 2);
            for (var i = 0; i < hash.Length; i++)
                stringBuilder.Append(hash[i].ToString("x2"));

            return stringBuilder.ToString();
        }


        /// <summary>
        /// Stored pair: the lookup hash and the base64 encrypted profile it unlocks.
        /// </summary>
        public class Record
        {
            public string UserHash { get; set; }

            public string ProfileData { get; set; }
        }

        public class ProfileInfo
        {
            public string DisplayName { get; set; }

            public string Url { get; set; }

            public string ApiKey { get; set; }
        }

        /// <summary>
        /// Adds the locally kept email and password; only this type passes through the AES
        /// local-storage methods.
        /// </summary>
        public class LocalProfileInfo : ProfileInfo
        {
            public string Email { get; set; }

            public string Password { get; set; }
        }

        public class LocalApiProfileInfo : ProfileInfo
        {
            public int VendoUserId { get; set; }
        }

        /// <summary>
        /// Wire format posted by SynchronizeAsync, where Delete marks entries that came from
        /// oldRecords.
        /// </summary>
        private class SynchRecord
        {
            public bool Delete { get; set; }

            public string SynchToken { get; set; } = RequiredSynchToken;

            public string ServiceName { get; set; }

            public string UserHash { get; set; }

            public string ProfileData { get; set; }
        }
    }
}
