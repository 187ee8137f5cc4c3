/*
 * Reads and writes a line-based text format in which a line starting with '*' names the current
 * section, the lines after it are that section's values, and an end marker stops the read.
 * TerrainStyle opens a .terstyle file under Dir.MAPPARAMS. For each value line in a list section
 * it passes the same StreamReader to the TerrainLayer, VegLayer or VegObjLayer constructor. That
 * constructor consumes lines up to its own end marker and then returns, so the outer loop carries
 * on from there. Save writes the sections in the same order, and each layer writes its own block.
 * VegSpot is a separate one-line record with a marker cube and a seeded placement routine.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;

namespace ZaldaLio
{
	
	//Classes
	
    public class TerrainStyle
    {
        
        public string exName;
		
		//Name		
		public string Name = string.Empty;
		
		//Cavern		
		public bool Cavern;
		
		//VegDensity		
		public float VegDensity = 1;
		
		//TerLayers		
		public List<TerrainLayer> TerLayers = new List<TerrainLayer> {};
		
		//VegLayers		
		public List<VegLayer> VegLayers = new List<VegLayer> {};
		
		//VegObjLayers		
		public List<VegObjLayer> VegObjLayers = new List<VegObjLayer> {};
		
		//VegSpots		
		public List<VegLayer> VegSpots = new List<VegLayer> {};
		
		public TerrainStyle( bool cave )
		{

			Cavern = cave;

		}
		

		/// <summary>
		/// Name is the file name without ".terstyle", so "Desert.terstyle" gives "Desert". The file
		/// is opened at Dir.MAPPARAMS + mp + "/" + filename.
		/// </summary>
		public TerrainStyle( string filename, string mp )
		{
			
			Name = string.Empty;
			VegDensity = 1;
			TerLayers = new List<TerrainLayer> {};
			VegLayers = new List<VegLayer> {};
			VegObjLayers = new List<VegObjLayer> {};
			VegSpots = new List<VegLayer> {};

			Name = filename.Replace( ".terstyle", string.Empty);
			
			StreamReader file = new StreamReader( Dir.MAPPARAMS + mp + "/" + filename ); 
			string line;
			string error = string.Empty;
			int i = 0;	
			
			bool ende = false;
			while( !ende )
			{
				line = file.ReadLine();
				//End File ?
				if ( line == null ) {ende = true; break;}
				
				// A '*' line switches the current section, and every following line is handled by
				// that section until the next '*' line.
				if( line.Count() > 0 && line[ 0 ] == '*' )
				{
					error = line.Replace( "*", string.Empty );
					i = 0;
				}
				else
				{
					
					//Cavern	
					if( error == "Cavern" )
					{
						Cavern = mt.GetBool( line );
					}
					
					//VegDensity	
					if( error == "VegDensity" )
					{
						VegDensity = mt.GetNum( line );
					}
					
					
					//TerLayers	
					if( error == "TerLayers" )
					{
						// In a layer section, any non-'*' line starts a new layer, including the
						// blank line that each layer's Write puts first. The nested constructor
						// reads from the same reader up to its own end marker, so the outer loop
						// resumes just after that layer.
						TerLayers.Add( new TerrainLayer( file ) );
					}
					
					
					//VegLayers	
					if( error == "VegLayers" )
					{
						VegLayers.Add( new VegLayer( file ) );
					}
					
					
					//VegObjLayers	
					if( error == "VegObjLayers" )
					{
						VegObjLayers.Add( new VegObjLayer( file ) );
					}
					
					
					//VegSpots	
					if( error == "VegSpots" )
					{
						VegSpots.Add( new VegLayer( file ) );
					}
					
				}
				
				//Confirm End
				if( error == "EndTerrainStyle" )
				{
					ende = true;
				}
			}
			
			file.Close();

			// exName keeps the name the file was loaded under, so Save can delete that file if
			// Name changes.
			exName = Name;
		}

        /// <summary>
        /// Save first deletes the file named after exName and then writes under the current Name,
        /// so renaming a style replaces the old file instead of leaving both. It then sets exName
        /// to match. Sections are written in the order the reader accepts and closed by
        /// '*EndTerrainStyle'.
        /// </summary>
        public void Save( MapParameters MP )
        {
            
            string spar = MP.Name;
            
            if( File.Exists( Dir.MAPPARAMS + spar + "/" + exName + ".terstyle" ) )
            {
                File.Delete( Dir.MAPPARAMS + spar + "/" + exName + ".terstyle" );
            }
            
            StreamWriter file = new StreamWriter( Dir.MAPPARAMS + spar + "/" + Name + ".terstyle" );
            
            file.WriteLine( "*Cavern" );
            file.WriteLine( mt.GetBoolString( Cavern ) );
            
            file.WriteLine( "*VegDensity" );
            file.WriteLine( mt.GetString(VegDensity) );
            
            file.WriteLine( "*TerLayers" );
            foreach( TerrainLayer l in TerLayers )
            {
                l.Write( file );
            }
            
            file.WriteLine( "*VegLayers" );
            foreach( VegLayer l in VegLayers )
            {
                l.Write( file );
            }
            
            file.WriteLine( "*VegObjLayers" );
            foreach( VegObjLayer l in VegObjLayers )
            {
                l.Write( file );
            }
            
            file.WriteLine( "*VegSpots" );
            foreach( VegLayer l in VegSpots )
            {
                l.Write( file );
            }
            
            
            file.WriteLine( "*EndTerrainStyle" );
            file.Close();
            
            exName = Name;
            
        }

    }
    
    public class TerrainLayer
    {
		
		//Type
		public string Type;
		
		//UnityLayer
		public int UnityLayer;
		
		//TexName
		public string TexName;
		public Texture2D texture;
		
		public float scale = 12f;
		public float vegdensity = 1f;

		public TerrainLayer( string texname )
		{
			TexName = texname;
		}

		/// <summary>
		/// Reads a block written by Write, taking Type, TexName and scale, and stops at
		/// '*EndTerrainLayer' or end of stream. scale stays 12 when the block has no scale section.
		/// </summary>
		public TerrainLayer( StreamReader file )
		{
			
			scale = 12f;
			vegdensity = 1f;
			
			string line;
			string error = string.Empty;
			int i = 0;	
			
			bool ende = false;
			while( !ende )
			{
				line = file.ReadLine();
				//End File ?
				if ( line == null ) {ende = true; break;}
				
				if( line.Count() > 0 && line[ 0 ] == '*' )
				{
					error = line.Replace( "*", string.Empty );
					i = 0;
				}
				else
				{
					
					//Type
					if( error == "Type" )
					{
						Type = line;
					}
					
					
					//TexName
					if( error == "TexName" )
					{
						TexName = line;
					}
					
					
					//scale
					if( error == "scale" )
					{
						scale = mt.GetNum( line );
					}	
					
				}
				
				//Confirm End
				if( error == "EndTerrainLayer" )
				{
					ende = true;
				}
			}
		}
		
		/// <summary>
		/// The texture is loaded from Resources on every call and cached in texture. Tile size is a
		/// quarter of scale on both axes, so the default 12 gives 3 by 3.
		/// </summary>
		public SplatPrototype GetSplatPrototype()
        {
            SplatPrototype ter = new SplatPrototype();
			
			texture = (Texture2D) Resources.Load( TexName );
			
			ter.texture = texture;
			ter.tileSize = new Vector2( scale*0.25f, scale*0.25f );
			ter.metallic = 0f;
			ter.smoothness = 1f;
			
            return ter;
        }
		
		public void SetTexture( string texname )
		{
			TexName = texname;
			texture = (Texture2D) Resources.Load( TexName );
		}
		
		public void Write( StreamWriter file )
		{

			// The TerrainStyle reader needs this blank value line in the TerLayers section to
			// start a new layer. Without it, the following '*Type' would be read as an outer
			// section header.
			file.WriteLine();
			file.WriteLine( "*Type" );
			file.WriteLine( Type );
			
			file.WriteLine( "*TexName" );
			file.WriteLine( TexName );
			
			file.WriteLine( "*scale" );
			file.WriteLine( mt.GetString( scale ) );
			
			file.WriteLine( "*EndTerrainLayer" );
		}
		
    }
    
    public class VegLayer
    {
		
		//TexName
		public Texture2D texture;
		public string TexName;
				
		//color
		public Color color;
		
		
		//Strength
		public int Strength = 200;
		
		
		//ScaleMin
		public float ScaleMin = 0.6f;
		
		
		//ScaleMax
		public float ScaleMax = 0.8f;
		
		//MinimumPaint
		public int MinimumPaint;
		
		public Color EDcolor;
		public int layer;


		public VegLayer( string texname )
		{
			TexName = texname;
			color = new Color( 0.4f, 0.5f, 0.2f, 1 );
		}

		/// <summary>
		/// Accepts either 'ColorHealthy' or 'color' for the colour, and stops at '*EndVegLayer'.
		/// Strength, ScaleMin and ScaleMax keep 200, 0.6 and 0.8 when absent.
		/// </summary>
		public VegLayer( StreamReader file )
		{
			
			Strength = 200;
			ScaleMin = 0.6f;
			ScaleMax = 0.8f;
			
			string line;
			string error = string.Empty;
			int i = 0;	
			
			bool ende = false;
			while( !ende )
			{
				line = file.ReadLine();
				//End File ?
				if ( line == null ) {ende = true; break;}
				
				if( line.Count() > 0 && line[ 0 ] == '*' )
				{
					error = line.Replace( "*", string.Empty );
					i = 0;
				}
				else
				{
					
					
					//TexName
					if( error == "TexName" )
					{
						TexName = line;
					}
					
					//color
					if( error == "ColorHealthy" || error == "color" )
					{
						color = mt.GetColor( line );
					}
					
					
					//Strength
					if( error == "Strength" )
					{
						Strength = mt.GetInt( line );
					}
					
					
					//ScaleMin
					if( error == "ScaleMin" )
					{
						ScaleMin = mt.GetNum( line );
					}
					
					
					//ScaleMax
					if( error == "ScaleMax" )
					{
						ScaleMax = mt.GetNum( line );
					}
					
					
					//MinimumPaint
					if( error == "MinimumPaint" )
					{
						MinimumPaint = mt.GetInt( line );
					}
					
					//EDcolor
					if( error == "EDcolor" )
					{
						EDcolor = mt.GetColor( line );
					}						
				}
				
				//Confirm End
				if( error == "EndVegLayer" )
				{
					ende = true;
				}
			}
		}
		
		public DetailPrototype GetDetailPrototype()
        {
            DetailPrototype ter = new DetailPrototype();
			
			// The texture is loaded only while unset, so a texture already assigned through
			// SetTexture is reused.
			if( texture == null )
			{
				mt.d( TexName );
				texture = (Texture2D) Resources.Load( TexName );
			}
			
			ter.prototypeTexture = texture;
			ter.renderMode = DetailRenderMode.GrassBillboard;
			ter.healthyColor = color;
			// The dry colour is the healthy colour minus 0.15 on each RGB channel, with alpha
			// kept. Width and height both span ScaleMax - 0.2 to ScaleMax, so 0.8 gives 0.6 to
			// 0.8.
			ter.dryColor = color - new Color( 0.15f, 0.15f, 0.15f, 0 );
			ter.minHeight = ScaleMax - 0.2f;
			ter.maxHeight = ScaleMax;
			ter.minWidth = ScaleMax - 0.2f;
			ter.maxWidth = ScaleMax;
			
            return ter;
        }
  
		public void Write( StreamWriter file )
		{

			// As with TerrainLayer, this blank line is what starts a new VegLayer in the outer
			// reader.
			file.WriteLine();
			
			file.WriteLine( "*TexName" );
			file.WriteLine( TexName );
	
			file.WriteLine( "*color" );
			file.WriteLine( mt.GetString( color ) );
			
			file.WriteLine( "*Strength" );
			file.WriteLine( mt.GetString(Strength) );
			
			file.WriteLine( "*ScaleMin" );
			file.WriteLine( mt.GetString(ScaleMin) );
			
			file.WriteLine( "*ScaleMax" );
			file.WriteLine( mt.GetString(ScaleMax) );
			
			file.WriteLine( "*MinimumPaint" );
			file.WriteLine( mt.GetString(MinimumPaint) );
			
			file.WriteLine( "*EDcolor" );
			file.WriteLine( mt.GetString( EDcolor ) );

			file.WriteLine( "*EndVegLayer" );
		}
		
		public void SetTexture( string texname )
		{
			TexName = texname;
			texture = (Texture2D) Resources.Load( TexName );
		}
		
    }
    
    public class VegObjLayer
    {
		
		//objNames
		public List<GameObject> objects;
		public List<string> objNames = new List<string>();
		
		//TexName
		public string TexName;
		
		
		//color
		public Color color;
		
		
		//Strength
		public int Strength;
		public int MinimumPaint;

		/// <summary>
		/// Every value line in the objNames section is appended, so several object names can follow
		/// one '*objNames' header. Reading stops at '*EndVegObjLayer'.
		/// </summary>
		public VegObjLayer( StreamReader file )
		{

			Strength = 200;
			
			string line;
			string error = string.Empty;

			
			bool ende = false;
			while( !ende )
			{
				line = file.ReadLine();
				//End File ?
				if ( line == null ) {ende = true; break;}
				
				if( line.Count() > 0 && line[ 0 ] == '*' )
				{
					error = line.Replace( "*", string.Empty );
				}
				else
				{
					//objNames
					if( error == "objNames" )
					{
						objNames.Add( line );
					}
					
					
					//TexName
					if( error == "TexName" )
					{
						TexName = line;
					}
					
					
					//color
					if( error == "color" )
					{
						color = mt.GetColor( line );
					}
					
					
					//Strength
					if( error == "Strength" )
					{
						Strength = mt.GetInt( line );
					}
					
					//MinimumPaint
					if( error == "MinimumPaint" )
					{
						MinimumPaint = mt.GetInt( line );
					}
				}
				
				//Confirm End
				if( error == "EndVegObjLayer" )
				{
					ende = true;
				}
			}
		}
		
		public void Write( StreamWriter file )
		{

			// This blank line starts the layer in the outer reader's VegObjLayers section.
			file.WriteLine();
			
			file.WriteLine( "*objNames" );
			foreach( string l in objNames )
			{
				file.WriteLine( l );
			}
			
			file.WriteLine( "*TexName" );
			file.WriteLine( TexName );
			
			file.WriteLine( "*color" );
			file.WriteLine( mt.GetString( color ) );
			
			file.WriteLine( "*Strength" );
			file.WriteLine( Strength );
			
			file.WriteLine( "*MinimumPaint" );
			file.WriteLine( mt.GetString( MinimumPaint ) );
			
			file.WriteLine( "*EndVegObjLayer" );
		}
		
    }

	public class VegSpot
	{
		
		public int type;
		public int seed = 0;
		public int level;
		public Vector2 pos;
		public GameObject GO;
		public Color color;

		/// <summary>
		/// seed is taken from mt.rnd(1000000), and level stays 0.
		/// </summary>
		public VegSpot( int t, Vector2 p, int s )
		{
			type = t;
			pos = p;
			seed = mt.rnd( 1000000 );
		}

		/// <summary>
		/// Format 0 reads type, x, y, seed and level in the order Write produces them. seed and
		/// level go through int.Parse, which throws on a word that is not an integer.
		/// </summary>
		public VegSpot( string line, int Format = 0 )
		{
			List<string> l = sr.WordsFromLine( line );

			if( Format == 0 )
			{
				type = mt.GetInt( l[ 0 ] );
				pos = new Vector2( mt.GetNum( l[ 1 ] ), mt.GetNum( l[ 2 ] ) );
				seed = int.Parse(l[3]);
				level = int.Parse(l[4]);
			}
		}

		public string Write()
		{
			return mt.GetString( type ) + " " + mt.GetString( pos.x ) + " " + mt.GetString( pos.y ) + " " + seed.ToString() + " " + level.ToString();
		}

		public void Draw()
		{

			if( GO == null )
			{
				// The cube is instantiated from Resources only once per spot. Later calls just
				// move it 2 units above mt.V2toV3(pos, true) and reparent it under GD.GPGO.
				GO = (GameObject) UnityEngine.Object.Instantiate( Resources.Load( "Vegcube" ) );
				var cubemat = GO.GetComponent<MeshRenderer>().material;

			}

			GO.transform.position = mt.V2toV3( pos, true ) + new Vector3( 0, 2, 0 );
			GO.transform.parent = GD.GPGO.transform;

		}

		public void PaintVeg()
		{
			mt.SetSeed( seed );

			float dist = 0;

			// The loop runs from 0 up to and including the value mt.srnd(2,4) returns, so a return
			// of 3 gives four centres. Each centre comes from mt.srndV2(pos, 6, 1).
			for( int i = 0, ende = mt.srnd( 2,4 ); i <= ende; i++ )
			{

				Vector2 CP = mt.srndV2( pos, 6, 1 );

				int MinRad = mt.srnd( 2,4 );

				for( int px = (int) CP.x - MinRad; px <= (int) CP.x + MinRad; px++ )
				{
					for( int py = (int) CP.y - MinRad; py <= (int) CP.y + MinRad; py++ )
					{
						// Cells of the square of half-width MinRad around CP are visited only
						// inside 0..ter.pmax on both axes.
						if( px >= 0 && py >= 0 && px <= ter.pmax && py <= ter.pmax )
						{
							dist = mt.Distance( new Vector2( px,py ), CP );
						}
					}
				}
			}


		}


	}
}
