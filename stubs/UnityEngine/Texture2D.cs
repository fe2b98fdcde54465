// Stand-in for the engine's UnityEngine.Texture2D and TextureFormat (not the engine's code): a picture's size only.
// LoadImage takes the size from a PNG's header; EncodeToPNG writes a valid, fully transparent PNG of that size.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5, RGBAHalf = 17 }

    public class Texture2D : Object
    {
        [SerializeField] int m_Width, m_Height;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture dimensions must not be negative.");
            m_Width = width;
            m_Height = height;
        }

        public int width => m_Width;
        public int height => m_Height;

        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        /// <summary>Takes the size of a PNG; false (and the size kept) for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            // Signature, then the first chunk: length (4), "IHDR", width (4), height (4).
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < Signature.Length; i++) if (data[i] != Signature[i]) return false;
            if (Encoding.ASCII.GetString(data, 12, 4) != "IHDR") return false;
            int w = BigEndian(data, 16), h = BigEndian(data, 20);
            if (w <= 0 || h <= 0) return false;
            m_Width = w;
            m_Height = h;
            return true;
        }

        static int BigEndian(byte[] d, int at) => (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];

        /// <summary>An 8-bit RGBA PNG of this size, every pixel transparent.</summary>
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);

            var header = new byte[13];
            PutBigEndian(header, 0, m_Width);
            PutBigEndian(header, 4, m_Height);
            header[8] = 8;  // bits per channel
            header[9] = 6;  // colour type RGBA
            WriteChunk(png, "IHDR", header);

            // Each row is a filter byte (0, none) followed by its pixels.
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + 4 * m_Width];
                for (int y = 0; y < m_Height; y++) z.Write(row, 0, row.Length);
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutBigEndian(byte[] d, int at, int v)
        {
            d[at] = (byte)(v >> 24); d[at + 1] = (byte)(v >> 16); d[at + 2] = (byte)(v >> 8); d[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            PutBigEndian(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc(head, 4, 4, 0xFFFFFFFFu);
            crc = Crc(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            PutBigEndian(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        static uint[] crcTable;

        static uint Crc(byte[] d, int start, int count, uint crc)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ d[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
