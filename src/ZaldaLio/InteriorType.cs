/*
 * Describes one kind of placeable interior piece read from a style file, with lookups that search
 * every loaded style for a type by name or ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZaldaLio {
	public class InteriorType {		
		
		public string ID;
		public string Name;
		
		public List<string> GameObjects = new List<string>();

		public bool RandomSide;
		public int Scale;
		public int YScale;
		
		//0 floor
		//1 wall
		//2 pillar (tree)
		public int PosType; 

		/// <summary>
		/// Returns the first type, in GD.IntStyles order, whose Name or ID equals ss; returns null
		/// when nothing matches.
		/// </summary>
		public static InteriorType GetInteriorType (string ss) {
			foreach(InteriorStyle ist in GD.IntStyles) {
				foreach(InteriorType it in ist.Types) {
					if (it.Name == ss || it.ID == ss) {
						return it;
					}
				}
			}			
			return null;
		}
		
		/// <summary>
		/// Same search as GetInteriorType, but returns the style that owns the matching type.
		/// </summary>
		public static InteriorStyle GetInteriorStyle (string ss) {
			foreach(InteriorStyle ist in GD.IntStyles) {
				foreach(InteriorType it in ist.Types) {
					if (it.Name == ss || it.ID == ss) {
						return ist;
					}
				}
			}			
			return null;
		}
		
	
		/// <summary>
		/// Read the specified file.
		/// </summary>
		/// <param name='file'>
		/// File.
		/// </param>
		public void Read(StreamReader file) {
			
			string line;
			string mode = string.Empty;			
			bool eof = false;
			
			while(!eof) {
				
				line = file.ReadLine();				
				if (line == null) {
					eof = true;
					break;
				}
				
				// Any line starting with '*' is a header; all asterisks are stripped, so "**Scale"
				// and "*Scale" both select Scale.
				if (line.Count() > 0 && line[0] == '*') {
					mode = line.Replace("*", string.Empty);
				}
				else {
					

					if (mode == "Name")						Name = line;
					if (mode == "ID")						ID = line;
					if (mode == "RandomSide")				RandomSide = mt.GetBool(line);
					if (mode == "PosType")					PosType = mt.GetInt(line);
					if (mode == "Scale")					Scale = mt.GetInt(line);
					if (mode == "YScale")					YScale = mt.GetInt(line);
						
					// Each value line under GameObjects is appended, so a type can list several
					// resource names.
					if (mode == "GameObjects")				GameObjects.Add(line);
					

				}
				
				// The end header is consumed here, so the calling style reader continues from the
				// line after it.
				if (mode == "EndInteriorType" || mode == "End")
					eof = true;
					
			}			
			
		}

	}	
}
