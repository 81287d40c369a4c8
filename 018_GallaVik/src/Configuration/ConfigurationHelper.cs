/*
 * Gives the program's working paths from the configuration read from appsettings.json. A value
 * may hold environment variables written as %NAME%; a relative value is taken under the user's
 * temporary folder. The values are read on every call, so an edited file takes effect at once.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.IO;

namespace GallaVik.Configuration
{
    public class ConfigurationHelper
    {
        private const string TempDirKey = "Paths:ApplicationTempDir";
        private const string RecorderFileKey = "Paths:RecorderFile";

        private readonly IConfigurationRoot _configuration;

        public ConfigurationHelper(IConfigurationRoot configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// The program's working folder, created if missing. The path ends in a separator, as the
        /// callers append file names to it.
        /// </summary>
        public string GetApplicationTempDir()
        {
            string folder = Path.Combine(Path.GetTempPath(), Expand(TempDirKey));
            Directory.CreateDirectory(folder);

            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()) && !folder.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                folder += Path.DirectorySeparatorChar;
            }

            return folder;
        }

        /// <summary>
        /// The file the data recorder writes a recording to before the user saves it.
        /// </summary>
        public string GetRecorderFilePath()
        {
            return Path.Combine(GetApplicationTempDir(), Expand(RecorderFileKey));
        }

        private string Expand(string key)
        {
            return Environment.ExpandEnvironmentVariables(_configuration[key] ?? string.Empty);
        }
    }
}
