/*
 * Builds an interior style from a GAMEDATA text file, where "**Key" header lines set the current
 * mode and the lines after them give values. Each "**InteriorType" header passes the same reader
 * to a new InteriorType, which reads up to its own end marker; this loop then resumes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZaldaLio {
	public class InteriorStyle {			
		
		public int BaseScale;
		public int YScale;
		
		// style name
		public string Name;
		public string ID;
		
		public bool AdjustRnd;
		
		public List<InteriorType> Types;

		
		public InteriorStyle(string filename) {
			
			Types = new List<InteriorType>();
			
			StreamReader file = new StreamReader(Dir.GAMEDATA + filename);
			
			string line;
			string mode = string.Empty;			
			bool eof = false;
			
			Name = filename.Replace(".inter", string.Empty);
			
			while(!eof) {
				
				line = file.ReadLine();				
				if (line == null) {
					eof = true;
					break;
				}
				
				if (line.Count() > 0 && line.Contains("**")) {
					mode = line.Replace("**", string.Empty);
				}
				// Header lines are not treated as values, except the InteriorType header itself,
				// which must reach the block below.
				if (!line.Contains("**") || mode == "InteriorType") {
					
					if (mode == "ID")							ID = line;			
					
					if (mode == "BaseScale")			BaseScale = mt.GetInt(line);
					if (mode == "AdjustRnd")			AdjustRnd = mt.GetBool(line);
					if (mode == "YScale")					YScale = mt.GetInt(line);
						
					if (mode=="InteriorType") {
						
						InteriorType add = new InteriorType();
						// Scales are copied as defaults when the type is created, so they apply
						// only if their sections come earlier in the file; Read may override them.
						add.Scale = BaseScale;
						add.YScale = YScale;
						add.Read(file);
						Types.Add(add);
						mode = string.Empty;
						
							
							
					}
				}
				
				if (mode == "EndInteriorStyle" || mode == "End")
					eof = true;
					
			}

			file.Close();			
			
		}
	
	}
}
