/*
 * Keeps one player's profile in memory and stores it in Dir.DOCS as a line-based text file, where
 * a line starting with '*' names a section and the lines after it hold that section's value. Load
 * picks a file, sets fields section by section, and calls Create when no file exists; Create
 * generates a new ID and saves at once. Save writes the listed fields back, including every
 * TutoList entry under one section. A separate private pair gathers Unity application, device and
 * graphics details into a report file, sends it with FileTransfer and then deletes it.
 */
using UnityEngine;
using System.Linq;
using System.IO;
using System.Text;

namespace ZaldaLio
{
    public class UserProfile
    {
        public string UserID = string.Empty;
        public string Name = string.Empty;
        public string Email = string.Empty;
        public float GameTime;
        public int Feedbacks;
        public int BugReports;
        public int GraphicsQuality;
        public string LastParty;
        public string LastCampaign;
        public bool TutorialDone;
        /// <summary>
        /// The string "null" means no value. Save omits the section in that case, and Load keeps
        /// the default when the section is absent.
        /// </summary>
        public string Powerplayer = "null";
        /// <summary>
        /// Saved one entry per line after "*TutoList". Load adds only strings that are not already
        /// present, so each appears at most once.
        /// </summary>
        public BetterList<string> TutoList = new BetterList<string>();
       
        /// <summary>
        /// Starts at -1 and Save never writes it, so every new instance starts from -1 again.
        /// </summary>
        public int FastTutoStep = -1;

        public UserProfile() { }
     
        public void Create()
        {
            // A random number between 100000000 and 999999999 with an "X" prefix, for example
            // X123456789.
            int rnd = mt.rnd(100000000, 999999999);
            UserID = "X" + rnd;
            // Load skips empty lines, so a value line needs some text to be read back. A single
            // space survives the round trip.
            Name = " ";
            Email = " ";
            GameTime = 0;
            Feedbacks = 0;
            BugReports = 0;
            // Records the current Unity quality level; Load later applies the stored level with
            // SetQualityLevel.
            GraphicsQuality = QualitySettings.GetQualityLevel();
            Save();
        }

        public void Save()
        {
            // Overwrites Profile.data every time. Load looks for Profile.data first and reads an
            // old Profile.txt only when no Profile.data exists.
            StreamWriter sw = new StreamWriter(Dir.DOCS + "Profile.data");
            sw.WriteLine("*UserID");
            sw.WriteLine(UserID);
            sw.WriteLine("*Name");
            sw.WriteLine(Name);
            sw.WriteLine("*Email");
            sw.WriteLine(Email);
            sw.WriteLine("*GameTime");
            sw.WriteLine(mt.GetString(GameTime));
            sw.WriteLine("*Feedbacks");
            sw.WriteLine(Feedbacks);
            sw.WriteLine("*GraphicsQuality");
            sw.WriteLine(GraphicsQuality);
            sw.WriteLine("*BugReports");
            sw.WriteLine(BugReports);
            if (Powerplayer != "null")
            {
                sw.WriteLine("*Powerplayer");
                sw.WriteLine(Powerplayer);
            }
            if (LastCampaign != null)
            {
                sw.WriteLine("*LastCampaign");
                sw.WriteLine(LastCampaign);
            }
            if (LastParty != null)
            {
                sw.WriteLine("*LastParty");
                sw.WriteLine(LastParty);
            }
            // TutoList comes last before the end marker. Load treats every non-empty line after it
            // as an entry until the next '*' line, so an entry must not start with '*'.
            sw.WriteLine("*TutorialDone");
            sw.WriteLine(mt.GetBoolString(TutorialDone));
            sw.WriteLine("*TutoList");
            foreach (string str in TutoList)
                sw.WriteLine(str);
            // This marker switches Load to a section it has no case for, so any lines after it are
            // ignored.
            sw.WriteLine("*EndUserProfile");
            sw.Close();
        }

        public void Load()
        {
            string path = null;
            // Profile.txt is read only when Profile.data is missing, and later saves always write
            // Profile.data.
            if (File.Exists(Dir.DOCS + "Profile.data")) path = Dir.DOCS + "Profile.data";
            else path = Dir.DOCS + "Profile.txt";
            string line;
            string section = string.Empty;
            if (File.Exists(path))
            {
                StreamReader sr = new StreamReader(path);
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    // Blank lines are skipped in any section and never clear a value.
                    if (line.Count() == 0) continue;
                    // Replace removes every '*' in the line, not just the leading one.
                    if (line[0] == '*') section = line.Replace("*", string.Empty);
                    else
                    {
                        // Each value line is matched against the current section. When a section
                        // has several lines, scalar fields keep the last one while TutoList
                        // collects them all.
                        if (section == "UserID") UserID = line;
                        if (section == "Name") Name = line;
                        if (section == "Email") Email = line;
                        if (section == "GameTime") GameTime = mt.GetNum(line);
                        // Counts are parsed as numbers and rounded, so "2.6" becomes 3.
                        if (section == "Feedbacks") Feedbacks = Mathf.RoundToInt(mt.GetNum(line));
                        if (section == "LastCampaign") LastCampaign = line;
                        if (section == "LastParty") LastParty = line;
                        if (section == "BugReports") BugReports = Mathf.RoundToInt(mt.GetNum(line));
                        if (section == "GraphicsQuality")
                        {
                            GraphicsQuality = Mathf.RoundToInt(mt.GetNum(line));
                            // The quality level takes effect immediately during loading, not just
                            // in the field.
                            QualitySettings.SetQualityLevel(GraphicsQuality);
                        }
                        if (section == "TutorialDone") TutorialDone = mt.GetBool(line);
                        if (section == "Powerplayer") Powerplayer = line;
                        if (section == "TutoList")
                            if (!TutoList.Contains(line)) TutoList.Add(line);
                    }
                }
                sr.Close();
            }
            else
            {
                // With neither file present, Create resets the ID and counters and writes
                // Profile.data.
                Create();
            }
        }
        
        /// <summary>
        /// Writes the report to a temporary file, sends it, and deletes the file right after
        /// SendFile returns.
        /// </summary>
        private void SendSpecs()
        {
            StreamWriter sw = new StreamWriter(Dir.DOCS + "Specs.txt");
            sw.Write(getSystemInfo());
            sw.Close();
            FileTransfer.Instance.SendFile(Dir.DOCS + "Specs.txt", string.Empty, false, string.Empty, false);
            File.Delete(Dir.DOCS + "Specs.txt");
        }

        private string getSystemInfo()
        {
            StringBuilder info = new StringBuilder();

            info.Append("\t\t\t******Application Information******\n\n");
            info.AppendFormat("Platform: {0} Language: {1}\n", Application.platform, Application.systemLanguage);
            info.AppendFormat("Screen:({0},{1}) DPI:{2} Target:{3}fps\n", Screen.width, Screen.height, Screen.dpi, Application.targetFrameRate);
            // Looks up the display name of the current quality level by its index in
            // QualitySettings.names.
            info.AppendFormat("Quality: {0}\n", QualitySettings.names[QualitySettings.GetQualityLevel()]);
            info.AppendLine();
            info.AppendFormat("Data Path: {0}\n", Application.dataPath);
            info.AppendFormat("Cache Path: {0}\n", Application.temporaryCachePath);
            info.AppendFormat("Persistent Path: {0}\n", Application.persistentDataPath);
            info.AppendFormat("Streaming Path: {0}\n", Application.streamingAssetsPath);
            info.AppendLine();


            info.Append("\t\t\t******Device Information******\n\n");
            info.AppendFormat("Device Model: {0}\n", SystemInfo.deviceModel);
            info.AppendFormat("Device Name: {0}\n", SystemInfo.deviceName);
            info.AppendFormat("Device Type: {0}\n", SystemInfo.deviceType);
            info.AppendFormat("Operating System: {0}\n", SystemInfo.operatingSystem);
            info.AppendFormat("Processor Count: {0}\n", SystemInfo.processorCount);
            info.AppendFormat("Processor Type: {0}\n", SystemInfo.processorType);
            info.AppendFormat("System Memory: {0}\n", SystemInfo.systemMemorySize);
            info.AppendLine();

            info.Append("\t\t\t******Graphics Information******\n\n");
            info.AppendFormat("Graphics Device ID: {0}\n", SystemInfo.graphicsDeviceID);
            info.AppendFormat("Graphics Device Name: {0}\n", SystemInfo.graphicsDeviceName);
            info.AppendFormat("Graphics Device Vendor: {0}\n", SystemInfo.graphicsDeviceVendor);
            info.AppendFormat("Graphics Device Version: {0}\n", SystemInfo.graphicsDeviceVersion);
            info.AppendFormat("Render Target Count: {0}\n", SystemInfo.supportedRenderTargetCount);
            info.AppendFormat("npot Support: {0}\n", SystemInfo.npotSupport);
            info.AppendLine();

            info.Append("\t\t\t******Supported Hardware******\n\n");
            info.AppendFormat("Supports 3D Textures: {0}\n", SystemInfo.supports3DTextures);
            info.AppendFormat("Supports Accelerometer: {0}\n", SystemInfo.supportsAccelerometer);
            info.AppendFormat("Supports Compute Shaders: {0}\n", SystemInfo.supportsComputeShaders);
            info.AppendFormat("Supports Gyroscope: {0}\n", SystemInfo.supportsGyroscope);
            info.AppendFormat("Supports Image Effects: {0}\n", SystemInfo.supportsImageEffects);
            info.AppendFormat("Supports Instancing: {0}\n", SystemInfo.supportsInstancing);
            info.AppendFormat("Supports Location Service: {0}\n", SystemInfo.supportsLocationService);
            info.AppendFormat("Supports Render Textures: {0}\n", SystemInfo.supportsRenderTextures);
            info.AppendFormat("Supports Render To CubeMap: {0}\n", SystemInfo.supportsRenderToCubemap);
            info.AppendFormat("Supports Shadows: {0}\n", SystemInfo.supportsShadows);
            info.AppendFormat("Supports Stencil: {0}\n", SystemInfo.supportsStencil);
            info.AppendFormat("Supports Vibration: {0}\n", SystemInfo.supportsVibration);
            return info.ToString();
        }
    }
}
