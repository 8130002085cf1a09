/*
 * Checks the shared ConfigurationManager instance: the default configuration, values put through
 * the indexer, temporary properties laid over the current ones, and temporary properties read from
 * a file. Every test first sets Current to null to start from the default, because all tests use
 * the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using sytavel.Config;
using sytavel.ProcessBridge;
using Xunit;

namespace sytavel.Tests
{
    public class ConfigurationTests
    {
        private readonly ConfigurationManager manager = ConfigurationManager.Instance;

        [Fact]
        public async Task CurrentKeepsWhatTheIndexerPuts()
        {
            manager.Current = null;
            Configuration current = manager.Current;
            Assert.Equal("Default", current.FullName());
            Assert.Null(current["missing"]);
            current["colour"] = "grün";
            Assert.Equal("grün", manager.Current["colour"]);
            IDictionary<String, String> properties = await current.GetProperties();
            Assert.Equal("grün", properties["colour"]);
        }

        [Fact]
        public void SettingCurrentAndNullGoesBackToDefault()
        {
            manager.Current = null;
            // The temporary configuration becomes current. Setting null returns to the default,
            // and assigning the kept object makes it current again with its value.
            Configuration temporary = manager.SetTemporaryProperties(new Dictionary<String, String> { { "a", "1" } });
            manager.Current = null;
            Assert.Equal("Default", manager.Current.ToString());
            manager.Current = temporary;
            Assert.Equal("Temporary", manager.Current.FullName());
            Assert.Equal("1", manager.Current["a"]);
            manager.Current = null;
        }

        [Fact]
        public async Task TemporaryPropertiesOverlayTheCurrentOnes()
        {
            manager.Current = null;
            manager.Current["base"] = "kept";
            manager.Current["size"] = "small";
            // The overlay keeps "base" from the current configuration and replaces "size". The
            // quote and newline check that special characters come back unchanged.
            Configuration temporary = manager.SetTemporaryProperties(new Dictionary<String, String> { { "size", "big" }, { "quote", "say \"hi\"\n" } });
            Assert.Equal("Temporary", manager.Current.FullName());
            Assert.Equal(new Dictionary<String, String> { { "base", "kept" }, { "size", "big" }, { "quote", "say \"hi\"\n" } }, await temporary.GetProperties());
            manager.Current = null;
            // After the reset, the default still holds its own "size", so the overlay didn't
            // change it.
            Assert.Equal("small", manager.Current["size"]);
        }

        [Fact]
        public void TemporaryPropertiesFromUriReadTheFile()
        {
            manager.Current = null;
            String file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".properties");
            File.WriteAllText(file, "server=report.example\nport=9000\n");
            try
            {
                Configuration temporary = manager.SetTemporaryPropertiesFromUri(new Uri(file));
                Assert.Equal("Temporary", temporary.FullName());
                Assert.Equal("report.example", manager.Current["server"]);
                Assert.Equal("9000", temporary["port"]);
            }
            finally
            {
                File.Delete(file);
                manager.Current = null;
            }
            // Once the file is deleted, reading it again is expected to fail with
            // ProcessException.
            Assert.Throws<ProcessException>(() => manager.SetTemporaryPropertiesFromUri(new Uri(file)).FullName());
        }
    }
}
