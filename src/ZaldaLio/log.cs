/*
 * Appends timestamped messages to a log file; init truncates the file, and each write reopens it
 * for appending, writes a blank line and the message, then closes it.
 */
using System;
using System.IO;
using UnityEngine;

namespace ZaldaLio
{
	static class log
	{
		public static StreamWriter sw;
        public static string       FileName;

        public static void init(string name = "game.log")
        {
            FileName = name;
            sw       = new StreamWriter(FileName);
			sw.Close();
        }

        public static void write(string logMessage)
        {
            if(FileName == null)
            {
                init();
            }

			sw             = File.AppendText(FileName);

			sw.Write("\r\n");
			sw.WriteLine("{0}  :  {1}", DateTime.Now.ToLongTimeString(), logMessage);
			sw.Close();
        }
	}
}
