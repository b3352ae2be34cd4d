// Stand-in for ExifLib (package not served): reads a JPEG's pixel size from its SOF marker and the
// orientation from the EXIF block (APP1 "Exif", TIFF IFD0 tag 0x0112, either byte order).
using System;
using System.IO;

namespace ExifLib
{
    /// <summary>
    /// EXIF orientation values (tag 0x0112); others arrive as plain numbers.
    /// </summary>
    public enum ExifOrientation
    {
        TopLeft = 1,
        BottomRight = 3,
        TopRight = 6,
        BottomLeft = 8
    }

    public class JpegInfo
    {
        /// <summary>
        /// Pixel size from the frame header; 0 when the stream is no JPEG.
        /// </summary>
        public int Width { get; internal set; }
        public int Height { get; internal set; }

        /// <summary>
        /// TopLeft (upright) when the image carries no orientation.
        /// </summary>
        public ExifOrientation Orientation { get; internal set; } = ExifOrientation.TopLeft;
    }

    public static class ExifReader
    {
        private const int OrientationTag = 0x0112;

        public static JpegInfo ReadJpeg(Stream stream)
        {
            var info = new JpegInfo();
            var reader = new BinaryReader(stream);
            try
            {
                if (reader.ReadByte() != 0xFF || reader.ReadByte() != 0xD8)
                {
                    return info;
                }
                while (true)
                {
                    // Markers start with 0xFF, possibly repeated as fill.
                    if (reader.ReadByte() != 0xFF)
                    {
                        return info;
                    }
                    byte marker = reader.ReadByte();
                    while (marker == 0xFF)
                    {
                        marker = reader.ReadByte();
                    }
                    if (marker == 0xD9 || marker == 0xDA)
                    {
                        // End of image, or the compressed data starts: no headers follow.
                        return info;
                    }
                    if ((marker >= 0xD0 && marker <= 0xD7) || marker == 0x01)
                    {
                        continue;
                    }

                    int length = (reader.ReadByte() << 8) | reader.ReadByte();
                    if (length < 2)
                    {
                        return info;
                    }
                    byte[] segment = reader.ReadBytes(length - 2);
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC && segment.Length >= 5)
                    {
                        // Frame header: precision, height, width.
                        info.Height = (segment[1] << 8) | segment[2];
                        info.Width = (segment[3] << 8) | segment[4];
                    }
                    else if (marker == 0xE1)
                    {
                        ReadExifOrientation(segment, info);
                    }
                }
            }
            catch (EndOfStreamException)
            {
                return info;
            }
        }

        private static void ReadExifOrientation(byte[] segment, JpegInfo info)
        {
            // "Exif\0\0", then a TIFF header: byte order, 42, offset of IFD0.
            if (segment.Length < 14 || segment[0] != 'E' || segment[1] != 'x' || segment[2] != 'i' || segment[3] != 'f')
            {
                return;
            }
            const int tiff = 6;
            bool bigEndian = segment[tiff] == 'M' && segment[tiff + 1] == 'M';
            if (!bigEndian && !(segment[tiff] == 'I' && segment[tiff + 1] == 'I'))
            {
                return;
            }
            Func<int, int> read16 = at => bigEndian ? (segment[at] << 8) | segment[at + 1] : segment[at] | (segment[at + 1] << 8);
            Func<int, long> read32 = at => bigEndian ? ((long)read16(at) << 16) | (uint)read16(at + 2) : (uint)read16(at) | ((long)read16(at + 2) << 16);

            long ifd = tiff + read32(tiff + 4);
            if (read16(tiff + 2) != 42 || ifd + 2 > segment.Length)
            {
                return;
            }
            int entries = read16((int)ifd);
            for (int i = 0; i < entries; i++)
            {
                int entry = (int)ifd + 2 + i * 12;
                if (entry + 12 > segment.Length)
                {
                    return;
                }
                if (read16(entry) == OrientationTag)
                {
                    // A SHORT value sits in the first two bytes of the value field.
                    info.Orientation = (ExifOrientation)read16(entry + 8);
                    return;
                }
            }
        }
    }
}
