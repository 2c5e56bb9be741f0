/*
 * Command-line front end: with exactly two arguments, compress or decompress, it prints the
 * converted second argument and returns 0; any other argument shape prints usage to standard error
 * and returns 1.
 */
using System;

namespace CompressString
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "compress")
            {
                Console.WriteLine(StringCompressor.CompressString(args[1]));
            }
            else if (args.Length == 2 && args[0] == "decompress")
            {
                Console.WriteLine(StringCompressor.DecompressString(args[1]));
            }
            else
            {
                Console.Error.WriteLine("usage: CompressString compress TEXT | decompress BASE64");
                return 1;
            }
            return 0;
        }
    }
}
