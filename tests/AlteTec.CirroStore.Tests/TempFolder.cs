using System;
using System.IO;

namespace AlteTec.CirroStore.Tests
{
    /// <summary>
    /// A fresh folder made the working folder for one test, as the programs make their install
    /// folder theirs; disposing goes back and deletes it.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cs-test-" + Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
            Directory.SetCurrentDirectory(Path);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(Path, true);
        }
    }
}
