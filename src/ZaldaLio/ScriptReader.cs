/*
 * Text helpers for reading script lines and text blocks. They split a line into space-separated
 * words and pick words by position. They also pull out the text in parentheses, after '#' or from
 * '*', and copy multi-line text between a stream and a string ended by an "*EndText" line. All
 * methods are static and keep no state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;

namespace ZaldaLio
{
    public static class sr
    {
        // #############################################################
        // # COUNTING AND TAKING WORDS FROM A LINE #####################
        // #############################################################

        public static List<string> WordsFromLine(string line)
        {
            // Splits only on the space character, so tabs stay inside words; runs of spaces add no
            // empty words. Example: "  go  north " gives "go" and "north".
            List<string> list = new List<string>(); string word = string.Empty;
            foreach (char c in line)
            {
                if (c != ' ') { word += c; }
                else { if (word != string.Empty) { list.Add(word); word = string.Empty; } }
            }
            if (word != " " && word != string.Empty) { list.Add(word); word = string.Empty; }
            return list;
        }

        public static string FirstWord(string line)
        {
            List<string> list = WordsFromLine(line);
            // Throws on an empty or all-space line, since the list is then empty; LastWord does
            // the same.
            return list[0];
        }

        public static string LastWord(string line)
        {
            List<string> list = WordsFromLine(line);
            int c = list.Count;
            return list[c-1];
        }

        public static string Word(string line, int w)
        {
        	List<string> list = WordsFromLine(line);
            // w counts from 1; a w beyond the word count gives null.
            if (w <= list.Count) { return list[w-1]; }
            return null;
        }

        public static List<string> GetGroups(string line)
        {
            List<string> list = new List<string>(); string word = string.Empty;
            foreach (char c in line)
            {
                // Each entry is the whole prefix before a '.', and text after the last dot is not
                // added. Example: "a.b.c" gives "a" and "a.b".
                if (c == '.') { list.Add(word); word += c; }
                else { word += c; }
            }
            return list;
        }

        public static int CountW(string line)
        {
            List<string> list = WordsFromLine(line);
            return list.Count;
        }


        // #############################################################
        // # CONVERTING A TEXT INTO A LIST OF LINES #####################
        // #############################################################

        public static List<string> GetLines(string txt)
        {
            // Splits on both '\r' and '\n' with empty entries removed, so either line ending works
            // and blank lines vanish.
            string[] lines = txt.Split("\r\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            List<string> retlines = new List<string>();
            foreach (string s in lines) { retlines.Add(s); }
            return retlines;
        }


        // #############################################################
        // # PARSING AND READING VARIOUS VALUES FROM EACH LINE #########
        // #############################################################

        public static bool Char1(string line, char c) { if (line.ToCharArray().First() == c) { return true; } return false; }

        public static bool CondOnly(string line) { if (line.Contains("#")) { return false; } return true; }

        public static float GetNumFromWord(string line, int p)
        {
            string[] words = line.Split('-','_','/') as string[];
            // p counts from 1 over the parts split at '-', '_' and '/'; p 0 or out of range falls
            // back to the first part. Example: "x-12-5" with p 2 passes "12" to mt.GetNum.
            if (p > 0 && words.Count() >= p) { return mt.GetNum(words[p-1]); }
            return mt.GetNum(words[0]);
        }

        public static int GetIntFromWord(string line, int p) { return (int)GetNumFromWord(line, p); }

        // #############################################################
        // # READING OR WRITTING TEXT IN BETWEEN *Text y *EndText ######
        // #############################################################

        public static string GetTextFromFile(StreamReader file)
        {
            // Reads until "*EndText", "*ScriptEnd" or end of stream. The end line is consumed but
            // not included, and lines are joined with "\r\n".
            string line; string t = string.Empty; bool done = false;
            while (!done)
            {
                line = file.ReadLine();
                if (line == null || line == "*EndText" || line == "*ScriptEnd") { done = true; }
                else { if (t != string.Empty) { t += "\r\n"; } t += line; }
            }
            return t;
        }

        
        public static void WriteTextToFile(StreamWriter file, string script)
        {

            List<string> lines = GetLines(script);
            // The leading empty line reads back as nothing in GetTextFromFile, and blank lines are
            // dropped by GetLines.
            file.WriteLine(); foreach (string s in lines) { file.WriteLine(s); } file.WriteLine("*EndText");
        }

        



        /// <summary>
        /// Collects every character up to the first ')', skipping '(' but keeping anything before
        /// it, and gives null with no ')'. Example: "if(a&gt;1)" gives "ifa&gt;1".
        /// </summary>
        public static string GetCond(string line)
        {
            bool cond = false;
            char[] chars = line.ToCharArray(); string ret = string.Empty;
            foreach (char c in chars)
            {
                if (c == '(') { cond = true; }
                else if (c == ')') { return ret; }
                else { ret += c; }
            }
            return null;
        }

        /// <summary>
        /// Returns the text from the first '#' to the end of the line, '#' included, or null if
        /// there is none.
        /// </summary>
        public static string GetAction(string line)
        {
            bool act = false;
            char[] chars = line.ToCharArray(); string ret = string.Empty;
            foreach (char c in chars)
            {
                if (c == '#') { act = true; ret += c; }
                else if (act) { ret += c; }
            }
            if (act) { return ret; }
            return null;
        }

        /// <summary>
        /// Returns the text from the first '*' up to and including the next space, or to the end of
        /// the line; gives null without a '*'.
        /// </summary>
        public static string GetLabel(string line)
        {
            bool act = false;
            char[] chars = line.ToCharArray(); string ret = string.Empty;
            foreach (char c in chars)
            {
                if (c == '*') { act = true; ret += c; }
                else { if (act) { ret += c; } if (act && c == ' ') { return ret; } }
            }
            if (act) { return ret; }
            return null;
        }
    }
}
