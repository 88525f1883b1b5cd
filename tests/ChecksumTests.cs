/*
 * Runs the built checksum.exe as a separate mono process and checks its trimmed standard output
 * and exit code. Run is the only way the tests reach the program, and AbcFile supplies temporary
 * files holding "abc" for /file cases. Expected results are the published digests of "abc",
 * lowercase by default and uppercase under /ORIGINAL, with exit code 1 for a directory and 2 for
 * help or errors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace checksum.Tests
{
    // Runs the built checksum.exe under mono, as users run it, and reads its output and exit code.
    public class ChecksumTests
    {
        // Published digests of "abc".
        static readonly Dictionary<string, string> Abc = new Dictionary<string, string>
        {
            ["MD5"] = "900150983cd24fb0d6963f7d28e17f72",
            ["SHA1"] = "a9993e364706816aba3e25717850c26c9cd0d89d",
            ["SHA256"] = "ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad",
            ["SHA384"] = "cb00753f45a35e8bb5a03d699ac65007272c32ab0eded1631a8b605a43ff5bed8086072ba1e7cc2358baeca134c825a7",
            ["SHA512"] = "ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f",
            ["RIPEMD160"] = "8eb208f7e05d987a9b044a8e98c6b087f15a0bfc",
        };

        static (string Output, int ExitCode) Run(params string[] args)
        {
            // Only standard output is captured, and checksum.exe is looked for in the test
            // assembly's output directory.
            var start = new ProcessStartInfo("mono") { RedirectStandardOutput = true };
            // ArgumentList passes each argument on its own, so a temp path with spaces still
            // arrives as one argument.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "checksum.exe"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            using (Process process = Process.Start(start))
            {
                // Reading to the end before WaitForExit keeps a full output pipe from blocking
                // both processes.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Trim drops the trailing newline, so expectations omit it while inner "\n"
                // separators stay.
                return (output.Trim(), process.ExitCode);
            }
        }

        static string AbcFile()
        {
            string path = Path.GetTempFileName();
            // WriteAllText without an encoding writes UTF-8 with no byte order mark, so the file
            // holds exactly the three bytes hashed in string mode.
            File.WriteAllText(path, "abc");
            return path;
        }

        [Theory]
        [InlineData("MD5")]
        [InlineData("sha1")]
        [InlineData("Sha256")]
        [InlineData("SHA384")]
        [InlineData("sha512")]
        [InlineData("RipeMD160")]
        public void StringDigestIsLowercaseHex(string algorithm)
        {
            // Keys are uppercase, so "RipeMD160" looks up "RIPEMD160" while the program receives
            // the mixed-case spelling.
            Assert.Equal((Abc[algorithm.ToUpperInvariant()], 0), Run(algorithm, "/string", "abc"));
        }

        [Theory]
        [InlineData("MD5")]
        [InlineData("SHA1")]
        [InlineData("SHA256")]
        [InlineData("SHA384")]
        [InlineData("SHA512")]
        [InlineData("RIPEMD160")]
        public void FileDigestIsLowercaseHex(string algorithm)
        {
            string file = AbcFile();
            Assert.Equal((Abc[algorithm], 0), Run(algorithm, "/file", file));
        }

        [Theory]
        [InlineData("/string")]
        [InlineData("/file")]
        public void OriginalKeepsUppercaseAndAnyOtherSwitchLowercases(string mode)
        {
            // In /file mode one temp file serves all six algorithms.
            string value = mode == "/file" ? AbcFile() : "abc";
            foreach (KeyValuePair<string, string> digest in Abc)
            {
                // For MD5 this expects "900150983CD24FB0D6963F7D28E17F72".
                Assert.Equal((digest.Value.ToUpperInvariant(), 0), Run(digest.Key, mode, value, "/ORIGINAL"));
                Assert.Equal((digest.Value, 0), Run(digest.Key, mode, value, "/other"));
            }
        }

        [Fact]
        public void DirectoryExitsWithOne()
        {
            Assert.Equal(("path is directory - unable to calculate", 1), Run("MD5", "/file", Path.GetTempPath()));
        }

        [Fact]
        public void HelpPrintsUsageAndExitsWithTwo()
        {
            (string output, int exitCode) = Run("/help");
            Assert.StartsWith("checksum.exe <MD5/SHA1/SHA256/SHA384/SHA512/RIPEMD160> /string|/file", output);
            Assert.Contains("if 2, unexpected error has occured.", output);
            Assert.Equal(2, exitCode);
        }

        /// <summary>
        /// The first value is the expected output prefix and the rest are the arguments; the first
        /// case passes no arguments at all.
        /// </summary>
        [Theory]
        [InlineData("System.IndexOutOfRangeException")]
        [InlineData("System.IO.FileNotFoundException", "SHA1", "/file", "no such file")]
        [InlineData("System.ArgumentException: unknown algorithm: CRC32", "CRC32", "/string", "abc")]
        [InlineData("System.ArgumentException: unknown mode: /text", "MD5", "/text", "abc")]
        public void ErrorPrintsExceptionAndExitsWithTwo(string exception, params string[] args)
        {
            (string output, int exitCode) = Run(args);
            Assert.StartsWith(exception, output);
            Assert.EndsWith("unexpected error has occured\nsee 'checksum.exe /help'", output);
            Assert.Equal(2, exitCode);
        }
    }
}
