/*
 * Holds the account name, password and product ID read from Config, and writes them back. It also
 * stores fingerprints of the channel list and of the credentials in the settings manager, so later
 * calls can tell whether either has changed. A fingerprint is the MD5 hash of the ASCII bytes,
 * Base64-encoded and then URL-encoded. A check recomputes the fingerprint and compares it with the
 * stored property. SignUp opens a registration page in a browser and then persists the current
 * values.
 */
using System;
using System.Text;
using BraviVia.PMC;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Dordalin.Access;
using System.Web;
using System.Security.Cryptography;

namespace LORRETOR.Dordalin.Wizard
{
    public class DORDALINAccount
    {
        /// <summary>
        /// Used by the Product setter whenever the given ID is null or blank.
        /// </summary>
        public static readonly string defaultProductID = "32";

        private string username;
        private string password;
        private string product;

        public DORDALINAccount()
        {
            Reload();
        }

        /// <summary>
        /// Goes through the Product setter, so a blank stored product ID comes back as the default.
        /// </summary>
        public void Reload()
        {
            Config cfg=Config.GetInstance();

            username=cfg.GetAccount();
            password = cfg.GetPassword();
            Product = cfg.GetProductID();
        }

        public string UserName
        {
            get { return username; }
            set
            {
                username = value;
            }
        }
        
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
            }
        }
        
        public string Product
        {
            get { return product; }
            // Trims only for the blank test; a non-blank value is stored untrimmed. For example, "
            // " becomes "32", while " 7 " stays " 7 ".
            set
            {
                product = value;
                if ((product == null) || (product.Trim().Length == 0))
                {
                    product = defaultProductID;
                }
            }
        }

        /// <summary>
        /// Recomputed from the current channel list on every call, so any change to that setting
        /// makes IsChannelsMappingDone return false.
        /// </summary>
        private string GetChannelsHashString()
        {
            string rawHashableStr = PmcSettingsManager.GetInstance().GetProperty("DORDALIN.ChannelList");
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(rawHashableStr);
            System.Security.Cryptography.MD5CryptoServiceProvider md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hashedBytes = md5Hasher.ComputeHash(bytes);

            String tokenToCheck = HttpUtility.UrlEncode(System.Convert.ToBase64String(hashedBytes));
            return tokenToCheck;
        }

        /// <summary>
        /// Writes the same token both as a property and as a key; the checks here read only the
        /// property.
        /// </summary>
        public void WriteChannelsHash()
        {
            string tokenToCheck = GetChannelsHashString();
            PmcSettingsManager.GetInstance().SetProperty("DORDALIN.ChannelsHash", tokenToCheck);
            PmcSettingsManager.GetInstance().SetKey("DORDALIN.ChannelsHash", tokenToCheck);
        }

        /// <summary>
        /// A 16-byte hash always Base64-encodes to 24 characters, so a stored empty string never
        /// matches and the check fails until the hash is written again.
        /// </summary>
        public void ResetChannelsHash()
        {
            PmcSettingsManager.GetInstance().SetProperty("DORDALIN.ChannelsHash", string.Empty);
            PmcSettingsManager.GetInstance().SetKey("DORDALIN.ChannelsHash", string.Empty);
        }

        public bool IsChannelsMappingDone()
        {
            return (GetChannelsHashString() == PmcSettingsManager.GetInstance().GetProperty("DORDALIN.ChannelsHash"));
        }

        /// <summary>
        /// Joins username and password without a separator, so "ab"+"c" and "a"+"bc" give the same
        /// fingerprint.
        /// </summary>
        private string GetAccountHashString()
        {
            string rawHashableStr = username + password;
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(rawHashableStr);
            System.Security.Cryptography.MD5CryptoServiceProvider md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hashedBytes = md5Hasher.ComputeHash(bytes);

            String tokenToCheck = HttpUtility.UrlEncode(System.Convert.ToBase64String(hashedBytes));
            return tokenToCheck;
        }

        public void WriteAccountHash()
        {
            string tokenToCheck = GetAccountHashString();
            PmcSettingsManager.GetInstance().SetProperty("DORDALIN.AccountHash", tokenToCheck);
            PmcSettingsManager.GetInstance().SetKey("DORDALIN.AccountHash", tokenToCheck);
        }

        public void ResetAccountHash()
        {
            PmcSettingsManager.GetInstance().SetProperty("DORDALIN.AccountHash", string.Empty);
            PmcSettingsManager.GetInstance().SetKey("DORDALIN.AccountHash", string.Empty);
        }

        /// <summary>
        /// Returns true only if WriteAccountHash ran with the same username and password as the
        /// fields hold now.
        /// </summary>
        public bool IsValidAccount()
        {
            return (GetAccountHashString() == PmcSettingsManager.GetInstance().GetProperty("DORDALIN.AccountHash"));
        }

        public void SignUp(string anEmail)
        {
            string host = "contact.dordalin.de";
            string port = "80";
            string baseURL = "/tvtvforpc";
            string method = "/registration.php";

            string lang = "de";
            // A failure while reading the language setting is swallowed and leaves the default
            // "de".
            try
            {
                lang = PmcSettingsManager.GetInstance().GetProperty("General.Language");
                // Only "de", "fr" and "en" are passed through; any other value falls back to "de".
                if (!(lang.Equals("de")
                    || lang.Equals("fr")
                    || lang.Equals("en")))
                {
                    lang = "de";
                }
            }
            catch
            {
            }

            // Account, password and email are URL-encoded; product is inserted into the query as
            // it stands.
            string query = "language=" + lang +
                            "&account=" + HttpUtility.UrlEncode(username) +
                            "&password=" + HttpUtility.UrlEncode(password) +
                            "&eMail=" + HttpUtility.UrlEncode(anEmail) +
                            "&dordalinProduct=" + product +
                            "&control=3";
            String url = HttpClient.GetInstance().BuildURL(host, port, baseURL, method, query);
            System.Diagnostics.Process.Start("IExplore.exe", url);

            // The browser is only started, not waited on, so the values are saved whether or not
            // registration finishes.
            Save();
        }

        public void Save()
        {
            Config cfg = Config.GetInstance();

            cfg.SetAccount(username);
            cfg.SetPassword(password);
            cfg.SetProductID(product);
        }

        /// <summary>
        /// Writes the fields directly instead of using the Product setter, so an empty product ID
        /// is saved. A later Reload then turns it back into the default.
        /// </summary>
        public void Clear()
        {
            username = string.Empty;
            password = string.Empty;
            product = string.Empty;
            Save();
        }
        
    }
}
