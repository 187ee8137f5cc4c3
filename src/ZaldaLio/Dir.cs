/*
 * Builds the game's folder paths as static strings and creates some of those folders on disk. init
 * must run first to set data-side roots under Application.dataPath and user roots under Documents;
 * Update then appends the campaign ID to them. CheckFiles and FirstFileFree probe names in a
 * folder using a two-digit suffix scheme.
 */
using System;
using System.IO;
using UnityEngine;

namespace ZaldaLio
{
    public static class Dir
    {
        public static string BASE;
        public static string CHARS;
        public static string DOCS;
        public static string SAVES;
        public static string CAMPAIGN;

        public static string GAMEDATA;
        public static string SCENARIO;
        public static string CAMPAIGNS;
        public static string MAPPARAMS;
        public static string POWERS;
        public static string PARTICLES;

        public static void init()
        {
			string personal = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            BASE = Application.dataPath+"/";

            GAMEDATA = BASE+"Gamedata/";
            MAPPARAMS = GAMEDATA+"MapParameters/";
            CAMPAIGNS = GAMEDATA+"Campaigns/";
            if(!Directory.Exists(CAMPAIGNS))
            {
                Directory.CreateDirectory(CAMPAIGNS);
            }

            DOCS = personal+"/ZaldaLio/";
            if(!Directory.Exists(DOCS))
            {
                Directory.CreateDirectory(DOCS);
            }

            CHARS  = DOCS+"Characters/";
            if(!Directory.Exists(CHARS))
            {
                Directory.CreateDirectory(CHARS);
            }

            // These are only computed; no folder is created here for them or for MapParameters.
            POWERS  = GAMEDATA+"Powers/";
            PARTICLES   = GAMEDATA+"Particles/";
        }

        public static void Update()
        {
            // Before init, CAMPAIGNS and DOCS are null and concatenate as empty strings, which
            // gives relative paths.
            if(GD.campaign != null)
            {
                CAMPAIGN    = CAMPAIGNS+GD.campaign.ID+"/";
                SAVES       = DOCS+"Savegames/"+GD.campaign.ID+"/";
                if(!Directory.Exists(SAVES))
                {
                    Directory.CreateDirectory(SAVES);
                }
            }
        }

        /// <summary>
        /// True if the plain name or its first numbered copy exists: Name "Hero" and ext "sav"
        /// check Hero.sav, then Hero01.sav, in dir.
        /// </summary>
        public static bool CheckFiles(string dir, string Name, string ext)
        {
            if(File.Exists(dir+Name+"."+ext))
        	{
                return true;
            }
            if(File.Exists(dir+Name+"01."+ext))
        	{
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first unused suffix from 01 to 99 as a name without dir or extension: with
        /// Hero01 and Hero02 present it gives "Hero03"; with all 99 taken it gives the bare Name.
        /// </summary>
        public static string FirstFileFree(string dir, string Name, string ext)
        {
            string szNum;
            for(int i = 1; i <= 99; i++)
            {
                if(i < 10)
                {
                    szNum="0"+i.ToString();
                }
                else
                {
                    szNum=i.ToString();
                }

                if(!File.Exists(dir+Name+szNum+"."+ext))
            	{
                    return Name+szNum;
                }
            }
            return Name;
        }

        public static void SavegamesTransfer()
        {

        }
    }
}
