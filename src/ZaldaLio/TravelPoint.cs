/*
 * A TravelPoint is a map location linked to another point through DestID. It is either created
 * with a generated ID and DestID "x", or read from the same '*'-section format that Save writes.
 * Draw and Redraw create a full, fast-travel or small prefab and place it under GD.LocationsGO,
 * but only when mapID equals GD.map.ID. In GameMode 1 they skip the "Start" point and any point
 * with no destination that is not fast travel. GetText picks a label, and CheckCondition tests a
 * prefixed condition against party. FindCorrespondingTP looks for the matching point on the
 * neighbouring grid map.
 */
using UnityEngine;
using System.IO;
using System.Linq;

namespace ZaldaLio
{
    // TravelPoint
    public class TravelPoint
    {
        
        public string Name = string.Empty;
        public string ID = string.Empty;
        public string DestID = string.Empty;
        public string mapID = string.Empty;

        public bool FastTravel;
        
        public bool Resurrect;

        public bool Small;

        public bool ToInterior;

        public UnityEngine.Vector2 pos;
        public GameObject GO;
        public GameObject MapQuad;
        
        public string ConditionText = string.Empty;
        public string Condition = string.Empty;
        
        public string Text = string.Empty;
        
        public bool AutoText = true;
        
        /// <summary>
        /// A new point gets an ID from GD.GenerateID("TRAV") and DestID "x", which Draw and Redraw
        /// treat as having no destination in GameMode 1.
        /// </summary>
        public TravelPoint( string name, Vector2 p, Map m )
        {
            Name = name;
            ID = GD.GenerateID( "TRAV" );
            pos = p;
            mapID = m.ID;
            DestID = "x";
        }
        
        public TravelPoint( Vector2 p, Map m )
        {
            ID = GD.GenerateID( "TRAV" );
            pos = p;
            mapID = m.ID;
            DestID = "x";
        }
        
        /// <summary>
        /// Reads one '*'-section block as written by Save and stops at '*EndTravelPoint' or end of
        /// stream, leaving the reader just past this point's block. String fields are reset to
        /// empty and AutoText to true, and flags missing from the block stay false.
        /// </summary>
        public TravelPoint( StreamReader file )
        {
            
            Name = string.Empty;
            ID = string.Empty;
            DestID = string.Empty;
            mapID = string.Empty;
            ConditionText = string.Empty;
            Condition = string.Empty;
            Text = string.Empty;
            AutoText = true;
            
            string line;
            string error = string.Empty;

            bool ende = false;
            while( !ende )
            {
                line = file.ReadLine();
                //End File ?
                if( line == null ){ende = true; break;}

                if( line.Length > 0 && line[ 0 ] == '*' )
                {
                    error = line.Replace( "*", string.Empty );
                }
                else
                {

                    if( error == "Name" )
                    {
                        Name = line;
                    }

                    if( error == "ID" )
                    {
                        ID = line;
                    }

                    if( error == "DestID" )
                    {
                        DestID = line;
                    }

                    if( error == "mapID" )
                    {
                        mapID = line;
                    }
                    
                    if( error == "Condition" )
                    {
                        Condition = line;
                    }
                    
                    if( error == "ConditionText" )
                    {
                        ConditionText = line;
                    }
                    
                    if( error == "Text" )
                    {
                        Text = line;
                    }

                    if( error == "ID" )
                    {
                        ID = line;
                    }

                    if( error == "FastTravel" )
                    {
                        FastTravel = mt.GetBool( line );
                    }
                    
                    if( error == "Resurrect" )
                    {
                        Resurrect = mt.GetBool( line );
                    }
                    
                    if( error == "Small" )
                    {
                        Small = mt.GetBool( line );
                    }
                    
                    if( error == "ToInterior" )
                    {
                        ToInterior = mt.GetBool( line );
                    }
                    
                    if( error == "AutoText" )
                    {
                        AutoText = mt.GetBool( line );
                    }

                    if( error == "pos" )
                    {
                        pos = mt.GetVector2( line );
                    }

                }

                //Confirm End
                if( error == "EndTravelPoint" )
                {
                    ende = true;
                }
            }
        }
        
        public string GetText()
        {
            
            // A custom Text is used only when it holds something other than spaces, so "  " falls
            // through to the generated labels.
            if( Text != null && Text.Replace( " ",string.Empty) != string.Empty )
            {
                return Text;
            }

            if( ToInterior )
            {
                // Unless Text is set, a ToInterior point always reads "Enter".
                return "Enter";
            }

            // && short-circuits, so the destination lookup through GD.GetTravelPoint(DestID) and
            // GD.GetMap runs only when GD.map.IsInterior() is true.
            if( GD.map.IsInterior() && !GD.GetMap( GD.GetTravelPoint( DestID ).mapID ).IsInterior() )
            {
                return "Exit";
            }

            // The direction comes from the name prefix, so "NorthGate" gives "Travel North". Names
            // without a known prefix get "GO".
            if( Name.StartsWith( "North" ) ) { return "Travel North"; }

            if( Name.StartsWith( "South" ) ) { return "Travel South"; }

            if( Name.StartsWith( "East" ) ) { return "Travel East"; }

            if( Name.StartsWith( "West" ) ) { return "Travel West"; }


            return "GO";
            
        }

        public void Draw()
        {
            // Uses the same visibility filter as Redraw. An existing GO is only moved and
            // reparented, without the one-unit lift that Redraw applies.
            if( GD.map.ID != mapID ) { return; }
            
            if( GD.GameMode == 1 )
            {
                if( Name == "Start" ){ return; }            
                
                if( DestID == "x" && !FastTravel ){ return; }
            }

            if( GO == null )
            {
                Redraw();
            }

            if( GO != null )
            {
                GO.transform.position = mt.V2toV3( pos, true );
                GO.transform.parent = GD.LocationsGO.transform;
            }
            
        }
        
        public void Redraw()
        {

            if( GD.map.ID != mapID ) { return; }
            
            if( GD.GameMode == 1 )
            {

                if( Name == "Start" ){ return; }            
                
                if( DestID == "x" && !FastTravel ){ return; }
                
            }

            // The old instance is destroyed before a new one is made, so repeated redraws do not
            // stack objects.
            if( GO != null ) { Object.Destroy( GO ); }

            // The prefab depends on the flags. When FastTravel and Small are both set, GO ends up
            // holding the small instance because it is assigned last.
            if( !FastTravel && !Small ) { GO = (GameObject)Object.Instantiate(Resources.Load("TravelPointGame")); }

            if( FastTravel ) { GO = (GameObject)Object.Instantiate(Resources.Load("TravelPointFastTravel")); }

            if( Small ) { GO = (GameObject)Object.Instantiate(Resources.Load("TravelPointSmall")); }

            
            if( GO != null )
            {
                GO.transform.position = mt.V2toV3( pos, true ) + new Vector3( 0, 1, 0);
                GO.transform.parent = GD.LocationsGO.transform;
            }
            
        }
        
        /// <summary>
        /// Writes every key the StreamReader constructor accepts and ends with '*EndTravelPoint',
        /// so the reader stops at this block.
        /// </summary>
        public void Save( StreamWriter file )
        {
            
            file.WriteLine( "*Name" );
            file.WriteLine( Name );

            file.WriteLine( "*ID" );
            file.WriteLine( ID );

            file.WriteLine( "*DestID" );
            file.WriteLine( DestID );

            file.WriteLine( "*mapID" );
            file.WriteLine( mapID );
            
            file.WriteLine( "*Condition" );
            file.WriteLine( Condition );
            
            file.WriteLine( "*ConditionText" );
            file.WriteLine( ConditionText );
            
            file.WriteLine( "*Text" );
            file.WriteLine( Text );

            file.WriteLine( "*FastTravel" );
            file.WriteLine( mt.GetBoolString( FastTravel ) );
            
            file.WriteLine( "*Resurrect" );
            file.WriteLine( mt.GetBoolString( Resurrect ) );
            
            file.WriteLine( "*Small" );
            file.WriteLine( mt.GetBoolString( Small ) );
            
            file.WriteLine( "*ToInterior" );
            file.WriteLine( mt.GetBoolString( ToInterior ) );
            
            file.WriteLine( "*AutoText" );
            file.WriteLine( mt.GetBoolString( AutoText ) );

            file.WriteLine( "*pos" );
            file.WriteLine( mt.GetString( pos ) );

            file.WriteLine( "*EndTravelPoint" );
        }
        
		
        /// <summary>
        /// Searches GD.adventure.maps one by one for mapID and returns null when no map matches.
        /// </summary>
        public Map GetMap()
        {
            foreach( var map in GD.adventure.maps )
            {
                if( map.ID == mapID ) { return map; }
            }
            
            return null;
        }
        
        /// <summary>
        /// Uses the same strict bounds test as Operation, and the point must also belong to GD.map.
        /// </summary>
        public bool InsideSelection()
        {
            if( pos.x > EA.Selection.LowX() && pos.y > EA.Selection.LowZ() && pos.x < EA.Selection.HighX() && pos.y < EA.Selection.HighZ() && mapID == GD.map.ID )
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Only the scene object is destroyed, and at once through DestroyImmediate; the point
        /// itself stays wherever it is stored.
        /// </summary>
        public void Remove()
        {
            if( GO != null )
            Object.DestroyImmediate( GO );
        }

        /// <summary>
        /// A point with no condition passes. Otherwise the prefix selects the test: "inv:Key" asks
        /// party.InventoryHasItem("Key"), and any other prefix fails. Replace strips every
        /// occurrence of the prefix text, not just the leading one.
        /// </summary>
        public bool CheckCondition()
        {
            if( !HasCondition() ) { return true; }

            if( Condition.StartsWith( "on:" ) )
            {
                string s = Condition.Replace( "on:", string.Empty );

                if( party.TunredOnList.Contains( s ) ) { return true; }
                else { return false; }
            }

            if( Condition.StartsWith( "inv:" ) )
            {
                string s = Condition.Replace( "inv:", string.Empty );

                if( party.InventoryHasItem( s ) ) { return true; }
                else { return false; }
            }

            if( Condition.StartsWith( "skp:" ) )
            {
                string s = Condition.Replace( "skp:", string.Empty );

                if( party.HasPartySkill( s ) ) { return true; }
                else { return false; }
            }

            return false;
        }

        public bool HasCondition()
        {
            // Only the exact empty string counts as no condition. A lone space is a condition, and
            // it then fails every prefix test in CheckCondition.
            if( Condition != string.Empty ) { return true; }

            return false;
        }

        public static TravelPoint FindCorrespondingTP( TravelPoint baseTP )
        {

            // Returns null for fast-travel points. baseTP.GetMap() is dereferenced, so the base
            // point's map must exist. The name is split into a direction prefix and a remainder; a
            // name with none of the prefixes leaves bd empty, and nothing matches.
            if( baseTP.FastTravel ) { return null; }

            string bn = baseTP.Name;
            int bx = (int) baseTP.GetMap().Coord.x;
            int by = (int) baseTP.GetMap().Coord.y;

            string bd = string.Empty;
            string bname = string.Empty;

            // Replace removes every occurrence of the prefix, so "NorthNorthPass" leaves "Pass".
            if( bn.StartsWith( "North" ) ){ bd = "North";bname = bn.Replace( "North",string.Empty); }
            if( bn.StartsWith( "South" ) ){ bd = "South";bname = bn.Replace( "South",string.Empty); }
            if( bn.StartsWith( "East" ) ){ bd = "East";bname = bn.Replace( "East",string.Empty); }
            if( bn.StartsWith( "West" ) ){ bd = "West";bname = bn.Replace( "West",string.Empty); }
            if( bn.StartsWith( "Climb" ) ){ bd = "Climb";bname = bn.Replace( "Climb",string.Empty); }

            foreach( var tp in GD.adventure.TravelPoints )
            {
                
                if( tp.FastTravel ) { continue; }
                
                string n = tp.Name;
                Map m = tp.GetMap();
                int x = 0;
                int y = 0;

                // A candidate must not be fast travel and must sit on a map with GlobalMap set.
                if( m == null || !m.GlobalMap ) { continue; }
                
                if( m != null )
                {
                    x = (int) m.Coord.x;
                    y = (int) m.Coord.y;
                }

                string d = string.Empty;
                string name = string.Empty;

                if( n.StartsWith( "North" ) ){ d = "North";name = n.Replace( "North",string.Empty); }
                if( n.StartsWith( "South" ) ){ d = "South";name = n.Replace( "South",string.Empty); }
                if( n.StartsWith( "East" ) ){ d = "East";name = n.Replace( "East",string.Empty); }
                if( n.StartsWith( "West" ) ){ d = "West";name = n.Replace( "West",string.Empty); }
                if( n.StartsWith( "Climb" ) ){ d = "Climb";name = n.Replace( "Climb",string.Empty); }

                // A match needs the opposite direction, the same remainder and an adjacent
                // coordinate, so base "NorthRiver" on map (3,5) pairs with "SouthRiver" on (3,6);
                // North is y+1 and East is x+1. A Climb point pairs with another Climb on the same
                // coordinate whose remainder differs, such as "ClimbUp" with "ClimbDown".
                if( bd == "North" && d == "South" && name == bname && x == bx && y == by+1 ) { return tp; }

                if( bd == "South" && d == "North" && name == bname && x == bx && y == by-1 ) { return tp; }

                if( bd == "East" && d == "West" && name == bname && x == bx+1 && y == by ) { return tp; }

                if( bd == "West" && d == "East" && name == bname && x == bx-1 && y == by ) { return tp; }

                if( bd == "Climb" && d == "Climb" && name != bname && x == bx && y == by ) { return tp; }

            }
            return null;
        }

    }
}
