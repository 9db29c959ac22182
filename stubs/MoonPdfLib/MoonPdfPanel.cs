// Stand-in for MoonPdfLib, which no registry here serves: only the members that patientcount calls.
// The PDF renderer is not rebuilt: the panel keeps the source it is given and shows its size in bytes.
using System.Windows;
using System.Windows.Controls;
using MoonPdfLib.MuPdf;

namespace MoonPdfLib.MuPdf
{
    public interface IPdfSource { }

    public class MemorySource : IPdfSource
    {
        public MemorySource(byte[] bytes) { Bytes = bytes; }
        public byte[] Bytes { get; }
    }
}

namespace MoonPdfLib
{
    public class MoonPdfPanel : ContentControl
    {
        public IPdfSource Source { get; private set; }

        public void Open(IPdfSource source)
        {
            Source = source;
            Content = new TextBlock
            {
                Text = $"PDF document, {(source as MemorySource)?.Bytes.Length ?? 0} bytes",
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
        }
    }
}
