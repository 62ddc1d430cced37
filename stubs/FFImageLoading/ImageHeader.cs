// Small replacement for the FFImageLoading library (not served by the registry).
using System.IO;
using FFImageLoading.Work;

namespace FFImageLoading
{
    /// <summary>
    /// Reads a picture's width and height from the header of a PNG or JPEG file.
    /// </summary>
    internal static class ImageHeader
    {
        /// <summary>
        /// The size stored in the file, or null when it is neither a PNG nor a JPEG with a frame
        /// header.
        /// </summary>
        public static ImageInformation Read(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                var signature = new byte[8];
                var count = stream.Read(signature, 0, 8);
                if (count == 8 && signature[0] == 0x89 && signature[1] == 'P' && signature[2] == 'N' && signature[3] == 'G')
                {
                    // The IHDR chunk comes first: length and type, then width and height.
                    stream.Position = 16;
                    var width = ReadBigEndian(stream, 4);
                    return new ImageInformation(width, ReadBigEndian(stream, 4));
                }
                if (count >= 2 && signature[0] == 0xFF && signature[1] == 0xD8)
                {
                    stream.Position = 2;
                    return ReadJpegFrame(stream);
                }
                return null;
            }
        }

        // Walks the JPEG segments to the first frame header (SOF), which holds height then width.
        private static ImageInformation ReadJpegFrame(Stream stream)
        {
            while (stream.ReadByte() == 0xFF)
            {
                var marker = stream.ReadByte();
                while (marker == 0xFF)
                {
                    marker = stream.ReadByte();
                }
                if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD8))
                {
                    // Standalone markers carry no length.
                    continue;
                }
                if (marker < 0 || marker == 0xD9 || marker == 0xDA)
                {
                    // End of file or image data reached without a frame header.
                    return null;
                }

                var length = ReadBigEndian(stream, 2);
                // C4 (Huffman tables), C8 (reserved) and CC (arithmetic coding) share the SOF range.
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    stream.ReadByte();
                    var height = ReadBigEndian(stream, 2);
                    return new ImageInformation(ReadBigEndian(stream, 2), height);
                }
                stream.Seek(length - 2, SeekOrigin.Current);
            }
            return null;
        }

        private static int ReadBigEndian(Stream stream, int size)
        {
            var value = 0;
            for (var i = 0; i < size; i++)
            {
                var b = stream.ReadByte();
                if (b < 0)
                {
                    throw new EndOfStreamException();
                }
                value = (value << 8) | b;
            }
            return value;
        }
    }
}
