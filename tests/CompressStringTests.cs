/*
 * Runs the compressor's Main end to end while capturing standard output, and checks the round trip
 * and the usage exit code.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CompressString.Tests
{
    public class CompressStringTests
    {
        /// <summary>
        /// Console.SetOut replaces global state, which is why test parallelization is disabled for
        /// the assembly.
        /// </summary>
        private static string Run(params string[] args)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Assert.Equal(0, Program.Main(args));
            return output.ToString().TrimEnd();
        }

        [Fact]
        public void Main_CompressesAndDecompresses()
        {
            string compressed = Run("compress", "Grüße");

            byte[] data = Convert.FromBase64String(compressed);
            // The first four bytes hold the UTF-8 byte count, little-endian: G, r and e take one
            // byte each and ü and ß take two, so the count is 7.
            Assert.Equal(Encoding.UTF8.GetByteCount("Grüße"), BinaryPrimitives.ReadInt32LittleEndian(data));
            Assert.Equal("Grüße", Run("decompress", compressed));
            Assert.Equal(1, Program.Main(new[] { "compress" }));
        }
    }
}
