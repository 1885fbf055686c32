namespace SylaVex.Utils
{
    using System;
    using System.IO;
    using System.Security;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// The encryption of profile XML files, shared by SCSEncryption.exe, the console and the core library.
    /// </summary>
    public static class SCSEncryption
    {
#region SharedEncryptionRoutines
        /// <summary>
        /// Read a file which content been in with xml format and are encrypted. if the password is correct then 
        /// it would be encryp. else it will return unencrypted data array. the first bytes of the array are the word xmlheader. 
        /// Those bytes will be ignored when the file is dispayed. 
        /// </summary>
        /// <param name="filePath"> The file name</param>
        /// <param name="password"> Password string to decrypt input file</param>
		    /// <returns>byte array with the unencrypted data + xmlheader</returns>
        public static byte[] ReadTextFromEncryptedFile(string filePath, SecureString password)
        {
            byte[] encrypData = null;
            try
            {
                if (File.Exists(filePath))
                {
                    byte[] fileData;

                    using (FileStream stream = File.OpenRead(filePath))
                    {
                        fileData = new byte[stream.Length];
                        stream.Read(fileData, 0, fileData.Length);
                        stream.Close();
                    }

                    encrypData = Encrypt(password, fileData, false);
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine("Error in ReadTextFromEncryptedFile " + exp.Message);
            }

            //the first bytes of the array are the word XmlHelper. Those bytes will be ignored when the file is dispayed. 
            return encrypData;
        }

        /// <summary>
        /// Write a file which content been in with xml format and encrypt it with a password. the parameter encryptedText should include
        /// the word xmlHelper as prefix. 
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="encryptedText">a file content in array of bytes</param>
        /// <param name="password">Password string to encrypt output file</param>
        /// <param name="message">Error message when it is fail</param>
        /// <remarks>
        /// the first bytes of the array are the word XmlHelper. Those bytes will be ignored when the file is dispayed.
        /// </remarks>
        public static bool WriteText2EncryptFile(string filePath, byte[] encryptedText, SecureString password,
                                                 out string message)
        {
            message = "";
            try
            {
                byte[] myEncryptedText = Encrypt(password, encryptedText, true);

                if (myEncryptedText != null)
                {
                    if (File.Exists(filePath))
                    {
                        //clear content
                        File.WriteAllText(filePath, "\0", Encoding.Unicode);
                    }

                    using (FileStream stream = File.Create(filePath, myEncryptedText.Length, FileOptions.WriteThrough))
                    {
                        stream.Write(myEncryptedText, 0, myEncryptedText.Length);
                        //after write completed close the stream 
                        stream.Close();
                    }
                }
            }
            catch (Exception exp)
            {
                message = exp.Message;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Hash items s String by using the SHA256 algorithm.
        /// </summary>
        /// <param name="password"> The password.</param>
        /// <returns> The hashed array</returns>
        private static byte[] GetSha256Hash(SecureString password)
        {
            byte[] hashedPassword = null;

            try
            {
                using (SHA256Managed sha256 = new SHA256Managed())
                {
                    hashedPassword = sha256.ComputeHash(Encoding.UTF8.GetBytes(SecureStringUtil.SecureStr2String(password)));
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine("Error in GetSha256Hash " + exp.Message);
            }

            return hashedPassword;
        }

        /// <summary>
        /// create encryption key
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        private static byte[] CreateKey(byte[] hash)
        {
            byte[] key = new byte[16];

            for (int i = 0; i < 16; i++)
            {
                key[i] = hash[i];
            }
            return key;
        }

        /// <summary>
        /// create the encryption block
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        private static byte[] CreateIv(byte[] hash)
        {
            byte[] iv = new byte[16];

            for (int i = 16, j = 0; i < 32; i++, j++)
            {
                iv[j] = hash[i];
            }
            return iv;
        }

        /// <summary>
        /// Use password to encrypt/decrypt bytes array
        /// the password is hashed into an array of 32 bytes.
        /// twick the 32 bytes hashed into the IV and KEY.
        /// encrypt using the Rijndael
        /// </summary>
        /// <param name="password"> </param>
        /// <param name="bytes2Encrypte"> Byte stream need encrypt</param>
        /// <param name="cryptoAction"> encrypt if cryptoAction is true else decrypt </param>
        /// <returns> The encrypted/decrypted stream</returns>
        public static byte[] Encrypt(SecureString password, byte[] bytes2Encrypte, bool cryptoAction)
        {
            byte[] outputMessage = null;

            try
            {
                using (Rijndael algRijndael = Rijndael.Create())
                {
                    //set 128 encryption block
                    algRijndael.BlockSize = 128;
                    //specify CBC cipher mode
                    algRijndael.Mode = CipherMode.CBC;

                    byte[] hash = GetSha256Hash(password);
                    byte[] key = CreateKey(hash);
                    byte[] iv = CreateIv(hash);

                    using (MemoryStream memStream = new MemoryStream())
                    {
                        if (cryptoAction)
                        {
                            using (CryptoStream crStream = new CryptoStream(memStream, algRijndael.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                            {
                                crStream.Write(bytes2Encrypte, 0, bytes2Encrypte.Length);
                                // Deliberately left blank to allow usage block close
                                // to flush the buffer.                                     
                            }
                        }
                        else
                        {
                            using (CryptoStream crStream = new CryptoStream(memStream, algRijndael.CreateDecryptor(key, iv), CryptoStreamMode.Write))
                            {
                                crStream.Write(bytes2Encrypte, 0, bytes2Encrypte.Length);
                                // Deliberately left blank to allow usage block close
                                // to flush the buffer.                                     
                            }
                        }

                        outputMessage = memStream.ToArray();
                    }
                }
            }
            catch (Exception exp)
            {
                if (cryptoAction)
                    Console.WriteLine("Error in encrypt: " + exp.Message);
                else
                {
                    Console.WriteLine("Error in decrypt: " + exp.Message);
                    Console.WriteLine("Possible reason - incorrect decryption password.");
                }
            }

            return outputMessage;
        }

        /// <summary>
        /// Writes the content encrypted, as the other overload does, for callers that take no message.
        /// </summary>
        public static bool WriteText2EncryptFile(string filePath, byte[] encryptedText, SecureString password)
        {
            string message;
            return WriteText2EncryptFile(filePath, encryptedText, password, out message);
        }

        /// <summary>
        /// Tells an encrypted profile file: the format writes cipher text, so the file does not start as
        /// XML does (with '<' after an optional byte order mark and white space), while a plain profile does.
        /// </summary>
        public static bool isProfileXMLFileEncrypted(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }

            byte[] head = new byte[64];
            int count;
            using (FileStream stream = File.OpenRead(filePath))
            {
                count = stream.Read(head, 0, head.Length);
            }

            int i = (count >= 3 && head[0] == 0xEF && head[1] == 0xBB && head[2] == 0xBF) ? 3 : 0;
            while (i < count && char.IsWhiteSpace((char)head[i]))
            {
                i++;
            }

            return i < count && head[i] != (byte)'<';
        }
#endregion
    }
}
