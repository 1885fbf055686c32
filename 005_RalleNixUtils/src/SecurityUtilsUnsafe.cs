/*
 * Works with secrets held in SecureString. It generates random passwords that contain at least one
 * character from each of four groups, hashes a SecureString to a Base64 SHA-256 digest,
 * RSA-encrypts and decrypts one, compares two, and tests a password against strength rules. Each
 * method keeps the plain text in an unmanaged buffer or a pinned array only while it needs it and
 * clears that copy in a finally block. Hash and decryption results are built through
 * ConvertToSecureString(char[]), which makes them read-only. The generated password is returned
 * writable.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Security.Cryptography;

namespace RalleNix.Utils
{
    public static class SecurityUtilsUnsafe
    {
        /// <summary>
        /// Ninety characters in four consecutive groups, sized as CharsGroupSizes lists them in
        /// order: 10 digits, 26 upper-case letters, 26 lower-case letters and 28 symbols. The
        /// generator reaches a group by summing the earlier sizes into an offset.
        /// </summary>
        private static readonly char[] AllChars = new[] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
                                                        'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z',
                                                        'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z',
                                                        '~', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '+', '=', '[', ']', '{', '}', '\\', '|', ';', '\'', '`', '<', '>', '.', '/', '?',};
        private static readonly int[] CharsGroupSizes = new[] { 10, 26, 26, 28 };

        /// <summary>
        /// Generates a random strong password with the size <paramref name="len"/>.
        /// </summary>
        /// <param name="len">The size of the password.</param>
        /// <returns>A secure string of random characters.</returns>
        public static unsafe SecureString GenerateRandomStrongPassword(int len)
        {
            var cryptoProvider = new RNGCryptoServiceProvider();
            var password = new SecureString();
            // One byte per password character, then two per group: one picks a position and one
            // picks a character from that group. For len 12 this is 12 + 4*2 = 20 bytes. len must
            // be at least 4, because each group removes a position from toFill, and once that list
            // is empty the modulo by its Count throws DivideByZeroException.
            var bytes = new byte[len + CharsGroupSizes.Length * 2];
            try
            {
                fixed (byte* z = bytes)
                {
                    cryptoProvider.GetBytes(bytes);

                    int bi;
                    for (bi = 0; bi < len; ++bi)
                    {
                        // Bytes at or above the largest multiple of 90 are redrawn so every char is equally likely.
                        while (bytes[bi] >= 256 - 256 % AllChars.Length)
                            cryptoProvider.GetBytes(bytes);
                        // 256 % 90 is 76, so bytes from 180 to 255 are redrawn and bytes from 0 to
                        // 179 map twice onto each char. For example, a byte of 95 gives
                        // AllChars[5], the digit '5'. A redraw refills the whole buffer.
                        password.AppendChar(AllChars[bytes[bi] % AllChars.Length]);
                    }

                    // The second pass overwrites one random position per group, which guarantees a
                    // digit, an upper-case letter, a lower-case letter and a symbol. Positions are
                    // removed from toFill as they are used, so no group overwrites another group's
                    // character.
                    var toFill = Enumerable.Range(0, len).ToList();
                    int offset = 0;
                    foreach (var i in CharsGroupSizes)
                    {
                        var chars = AllChars.Skip(offset).Take(i).ToArray();
                        var index = toFill[bytes[bi] % toFill.Count];
                        toFill.RemoveAt(bytes[bi] % toFill.Count);
                        ++bi;
                        // The same rejection rule applies per group size, giving limits of 250 for
                        // 10, 234 for 26 and 252 for 28.
                        while (bytes[bi] >= 256 - 256 % i)
                            cryptoProvider.GetBytes(bytes);
                        password.SetAt(index, chars[bytes[bi] % i]);
                        ++bi;
                        offset += i;
                    }
                }
            }
            finally
            {
                Array.Clear(bytes, 0, bytes.Length);
            }

            return password;
        }

        /// <summary>
        /// Computes SHA 256 hash of a secure string.
        /// </summary>
        public static SecureString ComputeSHA256Hash(SecureString input)
        {
            return ComputeSHA256Hash(input, false);
        }

        /// <summary>
        /// Computes SHA 256 hash of a secure string.
        /// </summary>
        public static SecureString ComputeSHA256HashLegacy(SecureString input)
        {
            return ComputeSHA256Hash(input, true);
        }

        /// <summary>
        /// With legacy set, the ANSI copy is read for input.Length bytes. Otherwise the UTF-16 copy
        /// is read for Length*2 bytes. The two variants therefore hash different bytes for the same
        /// text.
        /// </summary>
        private static unsafe SecureString ComputeSHA256Hash(SecureString input, bool legacy)
        {
            SecureString secureString = new SecureString();
            SHA256 sha = new SHA256Cng();

            int n = legacy ? input.Length : input.Length*2;
            var inputBytes = new byte[n];
            // SHA-256 yields 256/8 = 32 bytes. Its Base64 form is 44 characters ending in one '='
            // pad, and that text is what the returned SecureString holds.
            var computeHashBytes = new byte[sha.HashSize/8];
            var base64Chars = new char[computeHashBytes.Length*2];
            var pstr = IntPtr.Zero;
            try
            {
                fixed (byte* inputBytesA = inputBytes, computeHashBytesA = computeHashBytes)
                {
                    pstr = legacy
                        ? Marshal.SecureStringToGlobalAllocAnsi(input)
                        : Marshal.SecureStringToGlobalAllocUnicode(input);
                    // Copying exactly n bytes leaves out the terminating NUL that the marshaller
                    // appends.
                    Marshal.Copy(pstr, inputBytes, 0, inputBytes.Length);
                    computeHashBytes = sha.ComputeHash(inputBytes);
                    fixed (char* base64CharsA = base64Chars)
                    {
                        base64Chars = Convert.ToBase64String(computeHashBytes).ToCharArray();
                        secureString = ConvertToSecureString(base64Chars);
                    }
                }
            }
            finally
            {
                Array.Clear(inputBytes, 0, inputBytes.Length);
                Array.Clear(computeHashBytes, 0, computeHashBytes.Length);
                Array.Clear(base64Chars, 0, base64Chars.Length);
                if (pstr != IntPtr.Zero)
                {
                    // The free call must match the allocation kind that legacy selected above.
                    if (legacy)
                        Marshal.ZeroFreeGlobalAllocAnsi(pstr);
                    else
                        Marshal.ZeroFreeGlobalAllocUnicode(pstr);
                }
            }

            return secureString;
        }

        /// <summary>
        /// Converts a SecureString to RSA byte array.
        /// </summary>
        /// <param name="input">A secure string.</param>
        /// <param name="publicKey">An RSA parameter.</param>
        /// <returns>A RSA encrypted byte array.</returns>
        public static unsafe byte[] SecStringToRSA(SecureString input, RSAParameters publicKey)
        {
            if (input == null)
                return null;

            // UTF-16 needs two bytes per char. Encrypt with true uses OAEP padding, which caps the
            // input, for example at 256 - 42 = 214 bytes (107 chars) for a 2048-bit key. Longer
            // input makes Encrypt throw CryptographicException.
            var inputBytes = new byte[input.Length*2];
            var pstr = IntPtr.Zero;
            byte[] returnArr = null;
            try
            {
                fixed (byte* inputBytesA = inputBytes)
                {
                    pstr = Marshal.SecureStringToGlobalAllocUnicode(input);
                    Marshal.Copy(pstr, inputBytes, 0, inputBytes.Length);
                    // Only the given parameters are imported, and public ones are enough to
                    // encrypt. Decrypting in RSAToSecString needs a provider that holds the
                    // private key.
                    var asymmetric = new RSACryptoServiceProvider();
                    asymmetric.ImportParameters(publicKey);
                    returnArr = asymmetric.Encrypt(inputBytes, true);
                }
            }
            finally
            {
                Array.Clear(inputBytes, 0, inputBytes.Length);
                if (pstr != IntPtr.Zero)
                    Marshal.ZeroFreeGlobalAllocUnicode(pstr);
            }

            return returnArr;
        }

        /// <summary>
        /// Converts RSA byte array to a SecureString.
        /// </summary>
        /// <param name="input">A RSA encrypted byte array.</param>
        /// <param name="rsa">An RSA provider.</param>
        /// <returns>A secure string.</returns>
        public static SecureString RSAToSecString(byte[] input, RSACryptoServiceProvider rsa)
        {
            if (input == null)
                return null;

            var secureString = new SecureString();
            byte[] decryptedPassword = null; 
            char[] chars = null;
            try
            {
                // Decrypts with OAEP, the padding SecStringToRSA uses, and decodes the bytes as
                // UTF-16 to reverse that method's encoding. If Decrypt throws, the buffers are
                // still cleared and the exception reaches the caller.
                decryptedPassword = rsa.Decrypt(input, true);
                chars = Encoding.Unicode.GetChars(decryptedPassword);
                secureString = ConvertToSecureString(chars);
            }
            finally
            {
                if (decryptedPassword != null)
                    Array.Clear(decryptedPassword, 0, decryptedPassword.Length);
                if (chars != null)
                    Array.Clear(chars, 0, chars.Length);
            }
            
            return secureString;
        }

        /// <summary>
        /// Compares to secure strings for equality.
        /// </summary>
        /// <param name="s1">A secure string.</param>
        /// <param name="s2">Another secure string.</param>
        /// <returns>True if equal; false otherwise.</returns>
        public static unsafe bool SecureStringEqual(SecureString s1, SecureString s2)
        {
            // Same algorithm as IsEqualTo in SecureStringUtilities, but it also rejects a null
            // first argument. The scan ends at the first NUL in either BSTR.
            if (s1 == null) throw new ArgumentNullException("s1");
            if (s2 == null) throw new ArgumentNullException("s2");
            if (s1.Length != s2.Length) return false;
            IntPtr bstr1 = IntPtr.Zero;
            IntPtr bstr2 = IntPtr.Zero;
            bool eq = true;
            try
            {
                bstr1 = Marshal.SecureStringToBSTR(s1);
                bstr2 = Marshal.SecureStringToBSTR(s2);
                unsafe
                {
                    for (char* ptr1 = (char*)bstr1.ToPointer(),
                        ptr2 = (char*)bstr2.ToPointer();
                         *ptr1 != 0 && *ptr2 != 0;
                         ++ptr1, ++ptr2)
                    {
                        if (*ptr1 != *ptr2)
                        {
                            eq = false;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (bstr1 != IntPtr.Zero)
                    Marshal.ZeroFreeBSTR(bstr1);
                if (bstr2 != IntPtr.Zero)
                    Marshal.ZeroFreeBSTR(bstr2);
            }

            return eq;
        }

        public static unsafe bool SecurePasswordCheck(SecureString passwordToCheck)
        {
            // A null password fails. Any other password passes only if it has at least 8 chars and
            // holds a digit, an upper-case letter, a lower-case letter and one of the listed
            // symbols.
            if (passwordToCheck == null) return false;
            IntPtr passPtr = IntPtr.Zero;
            bool ok = false;
            try
            {
                passPtr = Marshal.SecureStringToBSTR(passwordToCheck);
                if (passPtr == IntPtr.Zero)
                {
                    ok = false;
                }
                else
                {
                    // strength criteria
                    bool containsNumber = false;
                    bool containsSpecial = false;
                    bool containsCapital = false;
                    bool containsLower = false;
                    int length = 0;
                    // The symbol list is searched with IndexOf rather than used as a pattern, so
                    // '[', ']' and the backslash count as symbols too.
                    const string specialChars = "[~!@#$%^&*()-+=\\[\\]{}\\\\|;'`<>./?]";
                    const int minLength = 8;
                    unsafe
                    {
                        for (char* ptr = (char*)passPtr.ToPointer(); *ptr != 0; ++ptr)
                        {
                            ++length;
                            // The checks form an else-if chain, so each char counts toward only
                            // one class. Non-ASCII letters satisfy IsUpper or IsLower. A space,
                            // underscore, comma or double quote matches no class and only adds to
                            // the length.
                            if (Char.IsDigit(*ptr))
                                containsNumber = true;
                            else if (Char.IsUpper(*ptr))
                                containsCapital = true;
                            else if (Char.IsLower(*ptr))
                                containsLower = true;
                            else if (specialChars.IndexOf(*ptr) >= 0)
                                containsSpecial = true;
                        }
                    }

                    ok = containsNumber && containsSpecial && containsCapital && containsLower && length >= minLength;
                }
            }
            finally
            {
                if (passPtr != IntPtr.Zero) Marshal.ZeroFreeBSTR(passPtr);
            }
            
            return ok;
        }

        /// <summary>
        /// Appends each char and seals the result read-only. The hash and RSA methods clear their
        /// source arrays afterwards.
        /// </summary>
        public static SecureString ConvertToSecureString(this char[] input)
        {
            var output = new SecureString();
            foreach (var c in input)
                output.AppendChar(c);
            output.MakeReadOnly();
            return output;
        }
    }
}
