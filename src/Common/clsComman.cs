using System.Configuration;
using System.IO;

namespace Common
{
    /// <summary>
    /// Media locations from appSettings: MediaURL is the public base URL of the media root (ending
    /// in "/"), MediaPath the physical media root whose subfolders hold the images.
    /// </summary>
    public class clsComman
    {
        public string GetURL()
        {
            return ConfigurationManager.AppSettings["MediaURL"];
        }

        public string GetFilePath(string vFolderName)
        {
            return Path.Combine(ConfigurationManager.AppSettings["MediaPath"], vFolderName);
        }
    }
}
