/*
 * Names the zlib compression levels, from 0 for none to 9 for best compression.
 */
namespace Ionic.Zlib
{
    public enum CompressionLevel
    {
        None = 0,
        BestSpeed = 1,
        Default = 6,
        BestCompression = 9
    }
}
