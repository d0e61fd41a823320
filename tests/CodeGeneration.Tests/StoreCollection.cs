using System;
using System.IO;
using Xunit;

namespace CodeGeneration.Tests
{
    /// <summary>
    /// Tests that use the local store run one after another, with the store's folder in a temporary directory.
    /// </summary>
    [CollectionDefinition(Name)]
    public class StoreCollection : ICollectionFixture<StoreCollection.TempAppData>
    {
        public const string Name = "Local store";

        public class TempAppData : IDisposable
        {
            readonly string dir = Path.Combine(Path.GetTempPath(), "CodeGenerationTests", Guid.NewGuid().ToString("N"));

            public TempAppData()
            {
                Directory.CreateDirectory(dir);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            }

            public void Dispose()
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
