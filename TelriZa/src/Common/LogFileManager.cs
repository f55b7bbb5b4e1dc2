/*
 * Keeps per-session log files in a platform-dependent "logs" folder. Each instance names its
 * current file after the tick count at construction. It can read that file, or another one, back
 * with only the newest bytes kept, and it can delete every file except the current one. The folder
 * path is worked out again on each call.
 */
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace TelriZa.Common
{
    public class LogFileManager : ILogFileManager
    {
        private string logFileName;

        public string LogFileName
        {
            get
            {
                return Path.Combine(this.GetLogFolder(), this.logFileName);
            }
        }

        /// <summary>
        /// 1024 * 7 * 1024 = 7,340,032 bytes, the most either read method returns.
        /// </summary>
        private int maxFileLength = 1024 * 7 * 1024;

        public LogFileManager()
        {
            // The name has no extension and differs between instances created at different ticks.
            this.logFileName = DateTime.Now.Ticks.ToString();
        }

        public byte[] ReadLogFile()
        {
            byte[] file = null;
            string logFolder = this.GetLogFolder();
            if (Directory.Exists(logFolder))
            {
                // GetFiles returns full paths, so only a match against the combined LogFileName
                // counts; the result is null if the folder or file is missing.
                var files = Directory.GetFiles(logFolder).Where(i => i == this.LogFileName);
                if (files != null && files.Count() > 0)
                {
                    file = File.ReadAllBytes(files.FirstOrDefault());
                    if (file.Length > this.maxFileLength)
                    {
                        // A 10,000,000-byte file skips 2,659,968 bytes, keeping the tail end.
                        var skipLength = file.Length - this.maxFileLength;
                        file = file.Skip(skipLength).ToArray();
                    }
                }
            }
            return file;
        }

        public byte[] ReadPreviousLogFile()
        {
            byte[] file = null;
            string logFolder = this.GetLogFolder();
            if (Directory.Exists(logFolder))
            {
                // With several older files, the one picked depends on the order GetFiles returns
                // them in.
                var files = Directory.GetFiles(logFolder).Where(i => i != this.LogFileName);
                if (files != null && files.Count() > 0)
                {
                    file = File.ReadAllBytes(files.FirstOrDefault());
                    if (file.Length > this.maxFileLength)
                    {
                        var skipLength = file.Length - this.maxFileLength;
                        file = file.Skip(skipLength).ToArray();
                    }
                }
            }
            return file;
        }

        public void DeleteLogFile()
        {
            string logFolder = this.GetLogFolder();
            if (Directory.Exists(logFolder))
            {
                // Every file in the folder except the current session's file is removed.
                var deleteFiles = Directory.GetFiles(logFolder).Where(i => i != this.LogFileName);
                foreach (var file in deleteFiles)
                {
                    File.Delete(file);
                }
            }
        }

        private string GetLogFolder()
        {
            string logFolder = string.Empty;
            // On other platforms logFolder stays empty, so the result is the relative path "logs".
            if (Device.RuntimePlatform == Device.iOS)
            {
                logFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "..", "Library");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                logFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }


            return Path.Combine(logFolder, "logs");
        }
    }
}
