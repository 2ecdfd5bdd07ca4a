using System;
using System.IO;
using Xunit;

// Testy sdílejí proměnné prostředí (DMT_LOCAL ...) a okna WinForms: běží po jednom.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Dočasná složka testu; lokální složka DmtPath míří do ní.</summary>
    public sealed class TempDir : IDisposable
    {
        public readonly string Path;
        public TempDir()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cyradex-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            Environment.SetEnvironmentVariable("DMT_LOCAL", Path);
        }
        public string File(string name) => System.IO.Path.Combine(Path, name);
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DMT_LOCAL", null);
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
