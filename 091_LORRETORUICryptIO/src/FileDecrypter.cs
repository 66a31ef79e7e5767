/*
 * Loads a whole file, decrypts it through the native routine, and turns the verified payload into
 * a string. The decrypted bytes are expected to hold a 20-byte SHA-1 digest, then the payload,
 * then zero padding. A mismatched digest raises ApplicationException.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace LORRETOR.UI.Crypt.IO
{
    public class FileDecrypter
    {
        #region Private fields
        private string filename;
        #endregion

        #region Constructors
        public FileDecrypter(string aFilename)
        {
            this.filename = aFilename;
        }
        #endregion

        #region Methods
        public string Decrypt()
        {
            byte[] bytes = Read();
            long len = bytes.Length;
            // The native routine writes into a caller-allocated buffer the same length as the
            // input.
            byte[] Data = new byte[len];
            Crypt.Decrypt(bytes, Data, len);

            DataValidator dv = new DataValidator(Data);
            if (!dv.IsHashValid())
                throw new ApplicationException(string.Format("The hash of the supplied '{0}' file is not valid.", this.filename));

            var result = dv.Source;
            var resultLength = result.Length;
            StringBuilder sb = new StringBuilder();
            for (long i = 0; i < resultLength; i++)
            {
                // Each byte becomes one char with no text encoding, so values 0–255 map to
                // U+0000–U+00FF.
                sb.Append((char)result[i]);
            }
            return sb.ToString();
        }

        private byte[] Read()
        {
            // Closing the reader in the finally block also closes this stream.
            FileStream fs = File.Open(this.filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryReader br = new BinaryReader(fs);
            try
            {
                br.BaseStream.Position = 0;
                // The int cast limits reads to files under 2 GB.
                return br.ReadBytes((int)fs.Length);
            }
            finally
            {
                br.Close();
            }
        }
        #endregion

        #region nested types
        private class DataValidator
        {
            #region Constants
            private const int HASH_SIZE = 20;
            #endregion

            #region Private fields
            private byte[] hash;
            private byte[] source;
            #endregion

            #region Constructors
            public DataValidator(byte[] aData)
            {
                ParseData(aData);
            }
            #endregion

            #region Properties
            public byte[] Source
            {
                get { return source; }
            }
            #endregion

            #region Methods
            public bool IsHashValid()
            {
                byte[] computedHash = ComputeHash();
                // Only the first 20 bytes are compared, matching SHA-1's digest length.
                for (int i = 0; i < HASH_SIZE; i++)
                {
                    if (hash[i] != computedHash[i])
                    {
                        return false;
                    }
                }
                return true;
            }

            private void ParseData(byte[] aData)
            {
                hash = new byte[HASH_SIZE];
                // Input shorter than 20 bytes makes this copy throw.
                Array.Copy(aData, hash, HASH_SIZE);

                long aLength = aData.Length, popCount = 0;
                // popCount counts the trailing zero bytes and stays 0 if every byte is zero.
                for (long i = aLength - 1; i >= 0; i--)
                {
                    if (aData[i] != 0)
                    {
                        popCount = aLength - i - 1;
                        break;
                    }
                }

                // Example: 30 bytes ending in two zeros gives 30 - 2 - 20 = 8. If the last
                // non-zero byte lies inside the hash, the length is negative and the allocation
                // throws.
                long sourceLength = aLength - popCount - HASH_SIZE;

                source = new byte[sourceLength];
                Array.Copy(aData, HASH_SIZE, source, 0, sourceLength);
            }

            private byte[] ComputeHash()
            {
                SHA1 sha1 = new SHA1CryptoServiceProvider();
                // The digest covers only the trimmed payload.
                return sha1.ComputeHash(source);
            }
            #endregion
        }
        #endregion
    }
}
