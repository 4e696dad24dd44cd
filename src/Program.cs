/*
 * Converts a PowerPoint presentation to an SWF file with the Ppt2Swf SDK converter, driven by
 * command-line flags or by a console prompt. Main shows usage when there are no arguments;
 * otherwise it drops duplicate arguments, lets parseArguments fill the static Options class, and
 * then calls processPpt, which reads those options to set up and run the converter. Options is the
 * only shared state, so parsing must finish before conversion starts. Any exception from either
 * step is caught in Main and printed as a failure line.
 */
namespace Ppt2SwfSampleCSharpConsole
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Diagnostics;
    using System.Collections.Generic;

    using Ppt2SwfSdk.Converters;
    
    static class Program
    {
        static readonly string[] helpStrings = new[]
        {
            "Ppt2Swf SDK Console Sample",
            "\nUsage: " + Assembly.GetExecutingAssembly().GetName().Name + " [-e] {[-i] | input-file output-file}",
            "\nOptions: ",
            "\t-i - interactive mode (doesn't imply arguments usage)",
            "\t-e - open Explorer window after convertion",
            "\n\tNote: all unknown options will be ignored"
        };

        /// <summary>
        /// Written only by parseArguments and read by processPpt; the field initializers are the
        /// values used when a flag is absent.
        /// </summary>
        static class Options
        {
            public static bool InteractiveMode = false;
            public static bool OpenExplorerWindow = false;
            public static string InputFilename = String.Empty;
            public static string OutputFilename = String.Empty;
        }

        private static void showHelp()
        {
            foreach (string line in helpStrings)
                Console.WriteLine(line);
        }

        /// <summary>
        /// Keeps the first occurrence of each argument in its original order, so "in.ppt in.ppt"
        /// shrinks to one entry and parsing then reports the output name as missing.
        /// </summary>
        private static List<string> getDistinctArguments(string[] args)
        {
            List<string> arguments = new List<string>();
            foreach (string arg in args)
                if (!arguments.Contains(arg))
                    arguments.Add(arg);
            return arguments;
        }

        /// <summary>
        /// Flags are removed from the list as they are handled, so whatever remains is treated as
        /// positional file names; in interactive mode those leftovers are not read.
        /// </summary>
        private static void parseArguments(List<string> arguments)
        {
            if (arguments.Contains("-e"))
            {
                Options.OpenExplorerWindow = true;
                arguments.Remove("-e");
            }

            if (arguments.Contains("-i"))
            {
                Options.InteractiveMode = true;
                arguments.Remove("-i");
                
                // Keeps asking until the typed path names an existing file, or input ends. The SWF
                // goes beside the presentation, under its name.
                do
                {
                    Console.Write("PowerPoint presentation filename: ");
                    Options.InputFilename = Console.ReadLine();
                    if (Options.InputFilename == null)
                        throw new ArgumentException("Input file name is not specified");
                }
                while (!File.Exists(Options.InputFilename));
                Options.OutputFilename = Path.ChangeExtension(Options.InputFilename, ".swf");
            }
            else
            {
                arguments.Remove("-i");

                if (arguments.Count == 0)
                    throw new ArgumentException("Input file name is not specified");

                if (arguments.Count == 1)
                    throw new ArgumentException("Output file name is not specified");

                // Arguments after the second are ignored, so "in.ppt out.swf -x" uses in.ppt and
                // out.swf.
                Options.InputFilename = arguments[0];
                Options.OutputFilename = arguments[1];
                
                if (!File.Exists(Options.InputFilename))
                    throw new ArgumentException("PowerPoint presentation file not found");

                // GetFullPath resolves a bare name against the current directory, so "out.swf"
                // checks that the working directory exists.
                if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(Options.OutputFilename))))
                    throw new ArgumentException("SWF output directory does not exist");
            }
        }

        private static void processPpt()
        {
            Ppt2SwfConverter converter = new Ppt2SwfConverter(null);
            
            converter.PresentationPath = Options.InputFilename;
            // The directory comes from the output path exactly as typed, not from its full form.
            converter.OutputDirectory = Path.GetDirectoryName(Options.OutputFilename);
            converter.ConvertSlideAnimation = true;
            converter.ConvertSlideTransitions = true;
            converter.ConvertToExe = false;
            converter.EffectOnClick = true;
            converter.GenerateXml = true;

            Console.WriteLine("Presentation " + Path.GetFileName(Options.InputFilename) + " is now being converted. Please wait...");
            converter.Convert(Options.OutputFilename);

            // The full SWF path is handed to Process.Start only after Convert returns.
            if (Options.OpenExplorerWindow)
                Process.Start(Path.GetFullPath(Options.OutputFilename));

            Console.WriteLine("Convertion successful");
        }

        static void Main(string[] args)
        {
            // With no arguments at all, the usage text is printed and nothing is converted.
            if (args.Length == 0)
            {
                showHelp();

                return;
            }

            // Argument errors and converter exceptions both end here as a single message instead
            // of an unhandled crash.
            try
            {
                parseArguments(getDistinctArguments(args));
                processPpt();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Convertion FAILED: {0}", ex.Message);
            }
        }
    }
}
