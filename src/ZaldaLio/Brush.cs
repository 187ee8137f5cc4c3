/*
 * A Brush holds a name, mode, distance and strength that round-trip through one space-separated
 * line, and SetEABrush copies its distance and strength onto EA.PaintDist and EA.PaintStr. An
 * Operation stores one terrain edit and replays it on a ter instance. With Raise set, type 1, 2 or
 * 3 selects RaiseCircle, EqualizeCircle or SoftenCircle; otherwise PaintCircle receives type and
 * layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace ZaldaLio
{
	public class Brush
	{
		
		public string Name;
		
		public int Mode;
		
		public int Dist;
		
		public float Str;
		
		public Brush( string name, int mode, int dst, float str )
		{
			Name = name;
			Mode = mode;
			Dist = dst;
			Str = str;
		}
		
		/// <summary>
		/// Format 0 expects four words in the order GetLine writes them, and turns underscores in
		/// the name back into spaces, undoing GetLine. Any other Format leaves every field unset.
		/// </summary>
		public Brush( string line, int Format = 0 )
		{
			List<string> a = sr.WordsFromLine( line );
			
			//Default
			if( Format == 0 )
			{
				Name = a[ 0 ].Replace( "_", " " );
				Mode = mt.GetInt( a[ 1 ] );
				Dist = mt.GetInt( a[ 2 ] );
				Str = mt.GetNum( a[ 3 ] );
			}
		}

		public static Brush GetFirst( int mode )
		{
			foreach( var br in GD.BrushList )
			{
				if( br.Mode == mode )
				{
					return br;
				}
			}

			// If GD.BrushList has no brush of this mode, an unnamed brush with distance 6 and
			// strength 40 is returned without being added to the list.
			return new Brush( string.Empty, mode, 6, 40 );
		}
		
		public string GetLine()
		{
			return Name.Replace( " ", "_" ) + " " + mt.GetString( Mode ) + " " + mt.GetString( Dist ) + " " + mt.GetString( Str );
		}
		
		public void SetEABrush()
		{
			EA.PaintDist = Dist;
			EA.PaintStr = Str;
		}
	}

	[System.Serializable]
	public class Operation
	{
		
		public bool Raise = false;
		
		public string layer;
		
		public int type = 0;
		
		public Vector2 pos;
		
		public int dist;
		
		public float str;
		
		public float level = 0;
		
		public Operation()
		{
		}
		
		public Operation( bool raise, int typ, Vector2 p, int dst, float strn, string layr = null )
		{
			Raise = raise;
			type = typ;
			pos = p;
			dist = dst;
			str = strn;
			layer = layr;
		}
		
		public static List<Operation> RemoveList = new List<Operation>();
		

		/// <summary>
		/// The bounds are strict, so a point exactly on the selection edge counts as outside. pos.y
		/// is compared against the Z bounds.
		/// </summary>
		public bool InsideSelection()
		{
			if( pos.x > EA.Selection.LowX() && pos.y > EA.Selection.LowZ() && pos.x < EA.Selection.HighX() && pos.y < EA.Selection.HighZ() )
			{
				return true;
			}

			return false;
		}
		
		public void Execute( ter ter )
		{
			
			if( Raise )
			{
				
				if( type == 1 )
				{
					ter.RaiseCircle( pos, dist, str, false );
				}
				
				if( type == 2 )
				{
					ter.EqualizeCircle( pos, dist, str, level, false );
				}
				
				if( type == 3 )
				{
					ter.SoftenCircle( pos, dist, str, false );
				}
				
			}
			else
			{
				ter.PaintCircle( type, layer, pos, dist, str, 0, 0, 0, false, true, false );
			}
			
		}
		
		public void Execute( ter ter, Vector2 p )
		{
			
			if( Raise )
			{
				
				if( type == 1 )
				{
					ter.RaiseCircle( p, dist, str, false );
				}
				
				if( type == 2 )
				{
					// Unlike the other overload, the level argument comes from mt.TerrainHeight at
					// p rather than from the stored level field.
					ter.EqualizeCircle( p, dist, str, mt.TerrainHeight( p ), false );
				}
				
				if( type == 3 )
				{
					ter.SoftenCircle( p, dist, str, false );
				}
				
			}
			else
			{
				ter.PaintCircle( type, layer, p, dist, str, 0, 0, 0, false, true, false );
				
			}
			
		}
		
		public void Remove()
		{
			RemoveList.Add( this );
		}

		
		private IList LayerTypes()
		{
			return new List<string> { string.Empty, "Base", "BaseVar", "Healthy", "HealthyVar", "Dry", "DryVar", "Forest", "ForestVar", "Road", "HighRoad", "Beach", "Earth", "SemiRock", "Rock" };
		}
		
	}

}
