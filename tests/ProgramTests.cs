/*
 * Runs the built console program under Mono as a child process in a fresh temp folder holding a
 * two-slide .pptx, feeds it standard input and checks its printed messages and which .swf files it
 * leaves behind. xUnit makes a new instance for each test, so the constructor and Dispose give
 * every test its own folder.
 */
namespace Ppt2SwfSampleCSharpConsole.Tests
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Diagnostics;
    using System.Text.RegularExpressions;

    using Xunit;

    // Program keeps its options in static fields, so each test starts the built exe under Mono, as a
    // user does, in a fresh folder that holds a presentation of two slides.
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path keeps repeated or parallel runs from sharing files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ProgramTests()
        {
            Directory.CreateDirectory(folder);
            // The entries stay empty, since the converter only counts names matching
            // ppt/slides/slideN.xml, so these two make a two-slide deck.
            using (ZipArchive deck = new ZipArchive(File.Create(Path.Combine(folder, "deck.pptx")), ZipArchiveMode.Create))
            {
                deck.CreateEntry("ppt/slides/slide1.xml");
                deck.CreateEntry("ppt/slides/slide2.xml");
            }
        }

        public void Dispose()
        {
            // Recursive, so whatever the program wrote is removed with the folder.
            Directory.Delete(folder, true);
        }

        private string run(string arguments, string input = "")
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ppt2SwfSampleCSharpConsole.exe");
            // Only the exe path is quoted, to survive spaces, so the arguments string splits on
            // spaces as a shell would.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process program = Process.Start(start))
            {
                program.StandardInput.Write(input);
                // Closing stdin ends the input, so the program is not left waiting for lines the
                // test never sends.
                program.StandardInput.Close();
                // Output is read to the end before WaitForExit, so a full pipe cannot stall the
                // child.
                string output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void NoArgumentsShowsUsage()
        {
            Assert.Contains("Usage: Ppt2SwfSampleCSharpConsole [-e] {[-i] | input-file output-file}", run(""));
        }

        [Fact]
        public void ConvertsToBareOutputName()
        {
            Assert.Contains("Convertion successful", run("deck.pptx deck.swf"));
            Assert.True(File.Exists(Path.Combine(folder, "deck.swf")));
        }

        [Fact]
        public void FlagBetweenPathsIsTakenOut()
        {
            run("deck.pptx -e out.swf");
            Assert.True(File.Exists(Path.Combine(folder, "out.swf")));
        }

        [Fact]
        public void InteractiveModeAsksUntilFileExistsAndWritesSwfBesideIt()
        {
            // Three lines, a missing file, an empty line, then deck.pptx, should draw three
            // prompts before conversion succeeds.
            string output = run("-i", "missing.pptx\n\ndeck.pptx\n");
            Assert.Equal(3, Regex.Matches(output, "PowerPoint presentation filename: ").Count);
            Assert.Contains("Convertion successful", output);
            Assert.True(File.Exists(Path.Combine(folder, "deck.swf")));
        }

        /// <summary>
        /// Each case pairs a command line with the failure message it must print, including an
        /// output name equal to the input.
        /// </summary>
        [Theory]
        [InlineData("-e", "Input file name is not specified")]
        [InlineData("deck.pptx", "Output file name is not specified")]
        [InlineData("deck.pptx deck.pptx", "Output file name is not specified")]
        [InlineData("missing.pptx out.swf", "PowerPoint presentation file not found")]
        [InlineData("deck.pptx missing/out.swf", "SWF output directory does not exist")]
        public void ArgumentErrorsAreReported(string arguments, string message)
        {
            Assert.Contains("Convertion FAILED: " + message, run(arguments));
        }
    }
}
