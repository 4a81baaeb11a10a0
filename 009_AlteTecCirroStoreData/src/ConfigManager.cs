/*
 * Maps the global settings and each named profile to XML files under Constants.ConfigurationPath,
 * one file per object, through one generic Read and Write pair around XmlSerializer. A missing
 * file is not an error: Read gives null, and each public reader swaps in a freshly constructed
 * object, so callers get the constructor defaults. Write creates the folder first and overwrites
 * the whole file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.Data
{
    /// <summary>
    /// Reads and writes config/global.config and config/&lt;profile&gt;.profile as XML.
    /// </summary>
    public static class ConfigManager
    {
        private const string ProfileExtension = ".profile";

        public static GlobalConfig ReadGlobalConfig()
        {
            return Read<GlobalConfig>(Path.Combine(Constants.ConfigurationPath, Constants.GlobalConfigName + ".config")) ?? new GlobalConfig();
        }

        public static void WriteGlobalConfig(GlobalConfig config)
        {
            Write(config, Path.Combine(Constants.ConfigurationPath, Constants.GlobalConfigName + ".config"));
        }

        public static List<string> GetSavedProfiles()
        {
            if (!Directory.Exists(Constants.ConfigurationPath))
                return new List<string>();
            // Names come back without folder or extension; a file Home.profile gives Home, the
            // form ReadProfileConfig takes.
            return Directory.GetFiles(Constants.ConfigurationPath, "*" + ProfileExtension)
                .Select(Path.GetFileNameWithoutExtension).ToList();
        }

        /// <summary>
        /// A profile with no file comes back as a new profile of that name.
        /// </summary>
        public static ProfileConfig ReadProfileConfig(string name)
        {
            return Read<ProfileConfig>(Path.Combine(Constants.ConfigurationPath, name + ProfileExtension)) ?? new ProfileConfig { Name = name };
        }

        public static void WriteProfileConfig(ProfileConfig config)
        {
            // The file name comes from config.Name, so writing a renamed profile makes a new file
            // and leaves the old one in place.
            Write(config, Path.Combine(Constants.ConfigurationPath, config.Name + ProfileExtension));
        }

        private static T Read<T>(string file) where T : class
        {
            if (!File.Exists(file))
                return null;
            using (var stream = File.OpenRead(file))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        private static void Write<T>(T config, string file)
        {
            Directory.CreateDirectory(Constants.ConfigurationPath);
            using (var stream = File.Create(file))
                new XmlSerializer(typeof(T)).Serialize(stream, config);
        }
    }
}
