// Stand-in for the converter SDK, which can't be had here. It renders nothing: Convert counts the
// slides of the .pptx at PresentationPath and writes a minimal uncompressed SWF that holds one empty
// frame for each slide. The conversion options are kept but not used.
namespace Ppt2SwfSdk.Converters
{
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class Ppt2SwfConverter
    {
        public Ppt2SwfConverter(object owner)
        {
        }

        public string PresentationPath { get; set; }
        public string OutputDirectory { get; set; }
        public bool ConvertSlideAnimation { get; set; }
        public bool ConvertSlideTransitions { get; set; }
        public bool ConvertToExe { get; set; }
        public bool EffectOnClick { get; set; }
        public bool GenerateXml { get; set; }

        public void Convert(string outputFilename)
        {
            int slides;
            using (ZipArchive presentation = new ZipArchive(File.OpenRead(PresentationPath)))
                slides = presentation.Entries.Count(entry => Regex.IsMatch(entry.FullName, @"^ppt/slides/slide\d+\.xml$"));

            using (BinaryWriter swf = new BinaryWriter(File.Create(Path.Combine(OutputDirectory, Path.GetFileName(outputFilename)))))
            {
                swf.Write(new[] { (byte)'F', (byte)'W', (byte)'S', (byte)10 });
                swf.Write((uint)(15 + 2 * slides)); // 13 bytes of header, a ShowFrame tag a slide, the End tag
                swf.Write((byte)0);                 // empty frame rectangle: 0 bits a coordinate
                swf.Write((ushort)(12 << 8));       // frame rate, 8.8 fixed point
                swf.Write((ushort)slides);          // frame count
                for (int i = 0; i < slides; i++)
                    swf.Write((ushort)(1 << 6));    // ShowFrame: tag code 1, length 0
                swf.Write((ushort)0);               // End
            }
        }
    }
}
