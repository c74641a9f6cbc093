/*
 * Reads a whole file into a byte array and undoes a repeating-key XOR using the UTF-8 bytes of a
 * fixed key string; ReadFile's result can be passed to Decrypt, which returns a new array of the
 * same length.
 */
using System;
using System.IO;
using System.Text;

namespace InstallDCCA
{
    class FileCrypt
    {
        private String key;

        public FileCrypt()
        {
            key = "Dms";
        }

        public byte[] Decrypt(byte[] src_array)
        {
            UTF8Encoding utf8Encoder = new UTF8Encoding();
            byte[] key_array = utf8Encoder.GetBytes(key);

            byte[] dst_array = new byte[src_array.Length];

            int nSrcIdx = 0, nKeyIdx = 0;
            for (; nSrcIdx < src_array.Length; nSrcIdx++)
            {
                // The key repeats: with a three-byte key, source index 4 uses key byte 1, and XOR
                // with the same byte restores the input.
                dst_array[nSrcIdx] = (byte)(src_array[nSrcIdx] ^ key_array[nKeyIdx++]);

                if (nKeyIdx == key_array.Length)
                {
                    nKeyIdx = 0;
                }
            }
            return dst_array;
        }

        public byte[] ReadFile(String filePath)
        {
            byte[] buffer = null;
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);

            try
            {
                int length = (int)fs.Length;
                buffer = new byte[length];
                fs.Read(buffer, 0, length);
            }
            finally
            {
                // Runs even if reading throws, so the file handle is released.
                fs.Close();
            }

            return buffer;
        }
    }
}
