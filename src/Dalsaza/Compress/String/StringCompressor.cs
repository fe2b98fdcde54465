/*
 * Converts a string to Base64 text holding a 4-byte original byte length followed by its
 * GZip-compressed UTF-8 bytes, and converts such text back. The length prefix lets decompression
 * size its buffer before reading.
 */
using System;
using UnityEngine;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Dalsaza.Compress.String
{
    static class StringCompressor
    {
        public static string CompressString(string text)
        {
            byte[] buffer = UTF8Encoding.UTF8.GetBytes(text);
            var memoryStream = new MemoryStream();
            // leaveOpen is true, so disposing the GZipStream writes out the compressed data
            // without closing memoryStream, which is still read afterwards.
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }
            memoryStream.Position = 0;
            var compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);
            var gZipBuffer = new byte[compressedData.Length + 4];
            Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
            // The first 4 bytes carry the uncompressed byte count in BitConverter's machine byte
            // order. For "abc" that count is 3.
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
            return Convert.ToBase64String(gZipBuffer);
        }
        public static string DecompressString(string compressedText)
        {
            byte[] gZipBuffer = Convert.FromBase64String(compressedText);
            using (var memoryStream = new MemoryStream())
            {
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);
                var buffer = new byte[dataLength];
                memoryStream.Position = 0;
                using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    int offset = 0;
                    int read;
                    // Read can return fewer bytes than asked for, so it loops until the buffer is
                    // full or the stream ends.
                    while (offset < buffer.Length && (read = gZipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                    {
                        offset += read;
                    }
                }
                return UTF8Encoding.UTF8.GetString(buffer);
            }
        }
    }
}
