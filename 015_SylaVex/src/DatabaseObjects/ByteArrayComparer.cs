/*
 * Compares byte arrays by content, using FlatArrayCompare for equality and a byte sum as the hash.
 */
using System;
using System.Collections.Generic;
using SylaVex.Utils;

namespace SylaVex.DatabaseObjects
{
    public class ByteArrayComparer : IEqualityComparer<byte[]>
    {
        public bool Equals(byte[] left, byte[] right)
        {
            return Utils.Utils.FlatArrayCompare(left, right);
        }

        public int GetHashCode(byte[] key)
        {
            // A null key throws. Otherwise the hash is the plain byte sum, so {1,2} and {2,1} both
            // hash to 3.
            if (key == null)
                throw new ArgumentNullException("key");
            int sum = 0;
            foreach (byte cur in key)
                sum += cur;
            return sum;
        }
    }
}
