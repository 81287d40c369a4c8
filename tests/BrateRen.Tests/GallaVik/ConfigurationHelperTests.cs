/*
 * Tests of GallaVik.Configuration.ConfigurationHelper on the appsettings.json that ships with the
 * program and on values holding environment placeholders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GallaVik.Configuration;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace BrateRen.Tests.GallaVik
{
    public class ConfigurationHelperTests
    {
        private static ConfigurationHelper Shipped()
        {
            return new ConfigurationHelper(new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: false)
                .Build());
        }

        [Fact]
        public void TempDirExistsUnderTheTempFolderAndEndsWithASeparator()
        {
            string folder = Shipped().GetApplicationTempDir();

            Assert.True(Directory.Exists(folder));
            Assert.EndsWith(Path.DirectorySeparatorChar.ToString(), folder);
            Assert.StartsWith(Path.GetTempPath(), folder);
        }

        [Fact]
        public void RecorderFileIsADatFileInTheTempDir()
        {
            var helper = Shipped();
            string file = helper.GetRecorderFilePath();

            Assert.Equal(helper.GetApplicationTempDir(), Path.GetDirectoryName(file) + Path.DirectorySeparatorChar);
            Assert.Equal(".dat", Path.GetExtension(file));
        }

        [Fact]
        public void EnvironmentPlaceholdersAreExpanded()
        {
            string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BRATEREN_TEST_DIR", target);
            try
            {
                var helper = new ConfigurationHelper(new ConfigurationBuilder()
                    .AddInMemoryCollection(new Dictionary<string, string> { { "Paths:ApplicationTempDir", "%BRATEREN_TEST_DIR%" } })
                    .Build());

                Assert.Equal(target + Path.DirectorySeparatorChar, helper.GetApplicationTempDir());
                Assert.True(Directory.Exists(target));
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRATEREN_TEST_DIR", null);
                Directory.Delete(target);
            }
        }
    }
}
