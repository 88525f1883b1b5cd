/*
 * Computes a hexadecimal digest of a command-line string or file using one of six hash algorithms,
 * then prints it. Arguments are positional: args[0] selects the algorithm, args[1] selects the
 * mode (/string or /file), args[2] holds the text or path, and an optional args[3] of /original
 * keeps the uppercase hex. Any exception, including missing arguments, falls to the outer catch,
 * which either prints help for /help or prints the exception and exits with code 2. A directory
 * path exits with code 1, and success exits with code 0.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace checksum
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Every switch case that does not throw assigns this, which satisfies definite
                // assignment for the print further down.
                string checksum;
                // If fewer than two arguments are given, reading args[1] throws
                // IndexOutOfRangeException, which goes to the outer catch; this is how a lone
                // "/help" reaches the help text. ToLower makes the mode and algorithm names
                // case-insensitive.
                if (args[1].ToLower() == "/string")
                {
                    switch (args[0].ToLower())
                    {
                        case "md5":
                            using (MD5 md5 = MD5.Create())
                            {
                                // The text is hashed as UTF-8, so non-ASCII characters contribute
                                // multibyte sequences. BitConverter emits uppercase byte pairs
                                // joined by dashes, so bytes 0x0A, 0xFF become "0A-FF" and then
                                // "0AFF". That gives two hex characters per byte, for example 32
                                // characters for MD5.
                                checksum = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(args[2]))).Replace("-", string.Empty);
                            }
                            break;
                        case "sha1":
                            using (SHA1 sha1 = SHA1.Create())
                            {
                                checksum = BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(args[2]))).Replace("-", string.Empty);
                            }
                            break;
                        case "sha256":
                            using (SHA256 sha256 = SHA256.Create())
                            {
                                checksum = BitConverter.ToString(sha256.ComputeHash(Encoding.UTF8.GetBytes(args[2]))).Replace("-", string.Empty);
                            }
                            break;
                        case "sha384":
                            using (SHA384 sha384 = SHA384.Create())
                            {
                                checksum = BitConverter.ToString(sha384.ComputeHash(Encoding.UTF8.GetBytes(args[2]))).Replace("-", string.Empty);
                            }
                            break;
                        case "sha512":
                            using (SHA512 sha512 = SHA512.Create())
                            {
                                checksum = BitConverter.ToString(sha512.ComputeHash(Encoding.UTF8.GetBytes(args[2]))).Replace("-", string.Empty);
                            }
                            break;
                        case "ripemd160":
                            using (RIPEMD160 ripemd160 = RIPEMD160.Create())
                            {
                                checksum = BitConverter.ToString(ripemd160.ComputeHash(Encoding.UTF8.GetBytes(args[2]))).Replace("-", string.Empty);
                            }
                            break;
                        default:
                            throw new ArgumentException("unknown algorithm: " + args[0]);
                    }
                }
                else if (args[1].ToLower() == "/file")
                {
                    // This check runs before the algorithm is validated, so a directory path exits
                    // with code 1 even if the algorithm name is unknown. Opening a directory with
                    // File.OpenRead would instead throw and end with code 2.
                    if (Directory.Exists(args[2]))
                    {
                        Console.WriteLine("path is directory - unable to calculate");
                        Environment.Exit(1);
                    }
                    switch (args[0].ToLower())
                    {
                        case "md5":
                            using (MD5 md5 = MD5.Create())
                            {
                                // ComputeHash reads the stream to its end. The using block closes
                                // the file before anything is printed.
                                using (FileStream md5_fstream = File.OpenRead(args[2]))
                                {
                                    checksum = BitConverter.ToString(md5.ComputeHash(md5_fstream)).Replace("-", "");
                                }
                            }
                            break;
                        case "sha1":
                            using (SHA1 sha1 = SHA1.Create())
                            {
                                using (FileStream fs = File.OpenRead(args[2]))
                                {
                                    checksum = BitConverter.ToString(sha1.ComputeHash(fs)).Replace("-", "");
                                }
                            }
                            break;
                        case "sha256":
                            using (SHA256 sha256 = SHA256.Create())
                            {
                                using (FileStream fs = File.OpenRead(args[2]))
                                {
                                    checksum = BitConverter.ToString(sha256.ComputeHash(fs)).Replace("-", "");
                                }
                            }
                            break;
                        case "sha384":
                            using (SHA384 sha384 = SHA384.Create())
                            {
                                using (FileStream fs = File.OpenRead(args[2]))
                                {
                                    checksum = BitConverter.ToString(sha384.ComputeHash(fs)).Replace("-", "");
                                }
                            }
                            break;
                        case "sha512":
                            using (SHA512 sha512 = SHA512.Create())
                            {
                                using (FileStream fs = File.OpenRead(args[2]))
                                {
                                    checksum = BitConverter.ToString(sha512.ComputeHash(fs)).Replace("-", "");
                                }
                            }
                            break;
                        case "ripemd160":
                            using (RIPEMD160 ripemd160 = RIPEMD160.Create())
                            {
                                using (FileStream fs = File.OpenRead(args[2]))
                                {
                                    checksum = BitConverter.ToString(ripemd160.ComputeHash(fs)).Replace("-", "");
                                }
                            }
                            break;
                        default:
                            throw new ArgumentException("unknown algorithm: " + args[0]);
                    }
                }
                else
                {
                    // Any mode other than /string or /file ends up here, and therefore at exit
                    // code 2.
                    throw new ArgumentException("unknown mode: " + args[1]);
                }
                try
                {
                    // If there is no fourth argument, indexing args[3] throws
                    // IndexOutOfRangeException, which the catch below turns into lowercase output.
                    if (args[3].ToLower() == "/original")
                    {
                        Console.WriteLine(checksum);
                    }
                    else
                    {
                        // Converting non-boolean text throws FormatException, which sends control
                        // to the catch for the lowercase print; the result is never used.
                        bool throwexc = Convert.ToBoolean("not boolean");
                    }
                }
                catch
                {
                    // No fourth argument, or one other than "/original": the digest is printed in
                    // lowercase.
                    Console.WriteLine(checksum.ToLower());
                }
                // This is reached only after the digest has been printed in one of the two cases.
                Environment.Exit(0);
            }
            catch (Exception e)
            {
                // This inner try guards the args[0] read when no arguments were given at all; in
                // that case the help check is skipped and the exception is printed.
                try
				{
                    // The help check runs only after a failure. "/help" alone fails at args[1],
                    // and "/help" followed by a mode fails as an unknown algorithm, so both paths
                    // arrive here.
                    if (args[0].ToLower() == "/help")
                    {
                        Console.WriteLine("checksum.exe <MD5/SHA1/SHA256/SHA384/SHA512/RIPEMD160> /string|/file \"String | File\" (/original)\nexample: checksum.exe SHA256 /string \"Hello, world!\"\n\n/original switch means, the case of checksum will NOT be modified.\nif errorlevel 0 returned, all succeed, if 1, specific file path is directory, if 2, unexpected error has occured.");
                        // Exiting here skips the exception dump below, so the help text is the
                        // only output, with exit code 2.
                        Environment.Exit(2);
                    }
                }
                catch
				{
				}
                // Printing the exception object writes its type, message and stack trace.
                Console.WriteLine(e + "\n\n");
                Console.WriteLine("unexpected error has occured\nsee 'checksum.exe /help'");
                Environment.Exit(2);
            }
        }
    }
}
