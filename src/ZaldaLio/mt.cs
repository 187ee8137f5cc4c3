using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace ZaldaLio
{
	/// <summary>
	/// General helpers: random numbers, ground geometry and heights, the text formats of the data
	/// files and the game formulas. Map positions are Vector2 (x, z) on the ground.
	/// </summary>
	public static class mt
	{
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		// The terrain object stands at y 0 and its heightmap holds Height + 60 (ter.ToTerrainDataHeight),
		// so a terrain grid height h is at world y h + 60.
		const float TerrainBaseY = 60;

		//----------------------------------------
		// RANDOM (bounds are inclusive)

		// Seeded stream, separate from UnityEngine.Random so plain calls do not disturb it.
		static System.Random srng = new System.Random(0);

		public static int rnd(int max)
		{
			return rnd(0, max);
		}

		public static int rnd(int min, int max)
		{
			if (min > max) { int t = min; min = max; max = t; }
			if (max == int.MaxValue) return UnityEngine.Random.Range(min, max);
			return UnityEngine.Random.Range(min, max + 1);
		}

		public static float rndf(float max)
		{
			return rndf(0, max);
		}

		public static float rndf(float min, float max)
		{
			return UnityEngine.Random.Range(min, max);
		}

		/// <summary>
		/// A point at minRadius to radius from center.
		/// </summary>
		public static Vector2 rndV2(Vector2 center, float radius, float minRadius = 0)
		{
			return RingPoint(center, radius, minRadius, rndf(0f, 1f), rndf(0f, 360f));
		}

		/// <summary>
		/// A point within radius of center.
		/// </summary>
		public static Vector3 rndV3(Vector3 center, float radius)
		{
			for (int i = 0; i < 30; i++)
			{
				Vector3 v = new Vector3(rndf(-1f, 1f), rndf(-1f, 1f), rndf(-1f, 1f));
				if (v.x * v.x + v.y * v.y + v.z * v.z <= 1f) return center + v * radius;
			}
			return center;
		}

		public static void SetSeed(int seed)
		{
			srng = new System.Random(seed);
		}

		public static int srnd(int max)
		{
			return srnd(0, max);
		}

		public static int srnd(int min, int max)
		{
			if (min > max) { int t = min; min = max; max = t; }
			if (max == int.MaxValue) return srng.Next(min, max);
			return srng.Next(min, max + 1);
		}

		public static float srndf(float max)
		{
			return srndf(0, max);
		}

		public static float srndf(float min, float max)
		{
			return min + (max - min) * srnd01();
		}

		public static Vector2 srndV2(Vector2 center, float radius, float minRadius = 0)
		{
			return RingPoint(center, radius, minRadius, srnd01(), srndf(0f, 360f));
		}

		// 0..1 inclusive, the same resolution as the stand-in's Random.value.
		static float srnd01()
		{
			return srng.Next(0, 0x800000) / (float)0x7FFFFF;
		}

		// t in 0..1 spreads the points evenly over the ring's area.
		static Vector2 RingPoint(Vector2 center, float radius, float minRadius, float t, float angle)
		{
			float r = (float)Math.Sqrt(minRadius * minRadius + t * (radius * radius - minRadius * minRadius));
			return center + SinCos(angle, r);
		}

		//----------------------------------------
		// GROUND GEOMETRY

		/// <summary>
		/// World position on the ground (object height, see HeightObj).
		/// </summary>
		public static Vector3 V2toV3(Vector2 v)
		{
			return new Vector3(v.x, HeightObj(v), v.y);
		}

		/// <summary>
		/// World position at height y. The callers pass 0 for "on the ground" and add a small lift
		/// (camera look point, circles, icons), so 0 stands for the ground height.
		/// </summary>
		public static Vector3 V2toV3(Vector2 v, float y)
		{
			if (y == 0) return V2toV3(v);
			return new Vector3(v.x, y, v.y);
		}

		/// <summary>
		/// Editor markers: true puts them on top of the map's objects, false on the bare terrain.
		/// </summary>
		public static Vector3 V2toV3(Vector2 v, bool onObjects)
		{
			return new Vector3(v.x, onObjects ? HeightObj(v) : HeightTer(v), v.y);
		}

		/// <summary>
		/// The ground point the camera looks at; the point is kept on the map.
		/// </summary>
		public static Vector3 V2toV3C(Vector2 v)
		{
			float size = MapSize();
			v = new Vector2(Clamp(v.x, 0f, size), Clamp(v.y, 0f, size));
			return V2toV3(v);
		}

		public static Vector2 V3toV2(Vector3 v)
		{
			return new Vector2(v.x, v.z);
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			float dx = b.x - a.x, dy = b.y - a.y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// True when a and b are at most max apart.
		/// </summary>
		public static bool Distance(Vector2 a, Vector2 b, float max)
		{
			float dx = b.x - a.x, dy = b.y - a.y;
			return dx * dx + dy * dy <= max * max;
		}

		public static Vector2 MidPoint(Vector2 a, Vector2 b)
		{
			return new Vector2((a.x + b.x) * 0.5f, (a.y + b.y) * 0.5f);
		}

		/// <summary>
		/// Moves from toward to by step; within step it returns to itself, exactly.
		/// </summary>
		public static Vector2 MovePoint(Vector2 from, Vector2 to, float step)
		{
			float dist = Distance(from, to);
			if (dist <= step || dist == 0) return to;
			float k = step / dist;
			return new Vector2(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k);
		}

		/// <summary>
		/// Stored facing of something at a looking at b, in degrees 0..360: the callers turn a
		/// model by 180 - angle, so 0 faces -z, 90 faces +x and 180 faces +z.
		/// </summary>
		public static float GetAngle(Vector2 a, Vector2 b)
		{
			float ang = (float)(Math.Atan2(b.y - a.y, b.x - a.x) * 180.0 / Math.PI) + 90f;
			return Angle360(ang);
		}

		/// <summary>
		/// GetAngle snapped to the nearest multiple of 90.
		/// </summary>
		public static float GetAngle90(Vector2 a, Vector2 b)
		{
			return Angle360((float)Math.Round(GetAngle(a, b) / 90f) * 90f);
		}

		static float Angle360(float a)
		{
			a %= 360f;
			if (a < 0) a += 360f;
			return a;
		}

		/// <summary>
		/// Turns p around center by angle degrees, counter-clockwise (x toward y).
		/// </summary>
		public static Vector2 Rotate(Vector2 p, Vector2 center, float angle)
		{
			double r = angle * Math.PI / 180.0;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			float x = p.x - center.x, y = p.y - center.y;
			return new Vector2(center.x + x * c - y * s, center.y + x * s + y * c);
		}

		/// <summary>
		/// (sin, cos) of angle degrees times dist: the ground step along a Unity Y rotation.
		/// </summary>
		public static Vector2 SinCos(float angle, float dist)
		{
			double r = angle * Math.PI / 180.0;
			return new Vector2((float)Math.Sin(r) * dist, (float)Math.Cos(r) * dist);
		}

		/// <summary>
		/// The point dist behind look for a view turned angleY around Y.
		/// </summary>
		public static Vector3 MultiplyAngleY(Vector3 look, float angleY, float dist)
		{
			Vector2 back = SinCos(angleY, dist);
			return new Vector3(look.x - back.x, look.y, look.z - back.y);
		}

		/// <summary>
		/// Raises v around center by angleX degrees in the vertical plane through both, as a camera
		/// pitched down by angleX looks at center.
		/// </summary>
		public static Vector3 MultiplyAngleX(Vector3 v, Vector3 center, float angleX)
		{
			Vector3 off = v - center;
			float h = (float)Math.Sqrt(off.x * off.x + off.z * off.z);
			double r = angleX * Math.PI / 180.0;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			float h2 = h * c - off.y * s;
			float y2 = h * s + off.y * c;
			float dx = 0, dz = 0;
			if (h > 0) { dx = off.x / h; dz = off.z / h; }
			return new Vector3(center.x + dx * h2, center.y + y2, center.z + dz * h2);
		}

		/// <summary>
		/// Snaps v to the nearest point of a grid of the given spacing.
		/// </summary>
		public static Vector2 GetGridPos(Vector2 v, float grid)
		{
			if (grid <= 0) return v;
			return new Vector2((float)Math.Round(v.x / grid) * grid, (float)Math.Round(v.y / grid) * grid);
		}

		/// <summary>
		/// Centre of the square of side size that holds v.
		/// </summary>
		public static Vector2 GetSquareCenter(Vector2 v, int size)
		{
			float s = SquareSize(size);
			return new Vector2((float)Math.Floor(v.x / s) * s + s * 0.5f, (float)Math.Floor(v.y / s) * s + s * 0.5f);
		}

		/// <summary>
		/// Nearest square corner of a grid of side size.
		/// </summary>
		public static Vector2 GetSquareCorner(Vector2 v, int size)
		{
			float s = SquareSize(size);
			return new Vector2((float)Math.Round(v.x / s) * s, (float)Math.Round(v.y / s) * s);
		}

		// An interior type without a scale uses 4, as obj.GetScale does.
		static float SquareSize(int size)
		{
			return size > 0 ? size : 4;
		}

		/// <summary>
		/// Minimap pixel offset (from the image corner, y down) to a map position; the map fills the
		/// image. The mouse position is not needed.
		/// </summary>
		public static Vector2 TextureToWorld(Vector2 texPos, int texSize, Vector2 mouse)
		{
			if (texSize <= 0) return new Vector2();
			float k = MapSize() / texSize;
			return new Vector2(texPos.x * k, MapSize() - texPos.y * k);
		}

		/// <summary>
		/// Map position to a minimap position: the image corner plus the scaled position (y down),
		/// one step above the image and its mask so the marker shows.
		/// </summary>
		public static Vector3 WorldToTexture(Vector2 world, int texSize, Vector3 imagePos)
		{
			float k = texSize / MapSize();
			return new Vector3(imagePos.x + world.x * k, imagePos.y + (MapSize() - world.y) * k, imagePos.z + 20);
		}

		/// <summary>
		/// Screen pixels (origin bottom left) of a world point, through the game camera.
		/// </summary>
		public static Vector2 ScreenPos(Vector3 world)
		{
			Camera cam = GD.cam != null && GD.cam.camera != null ? GD.cam.camera : Camera.main;
			if (cam == null) return new Vector2();
			Vector3 s = cam.WorldToScreenPoint(world);
			return new Vector2(s.x, s.y);
		}

		// Side of the current map in world units (Map.Size: 1 is 256).
		static float MapSize()
		{
			if (GD.map == null || GD.map.Size < 1) return 256;
			return 256 * GD.map.Size;
		}

		/// <summary>
		/// A point at minRadius to radius from pos that the path map allows (pf.PointAccessible)
		/// and that lies on the map. Random first, so several callers do not stack on one spot,
		/// then rings further out; pos itself when nothing is free.
		/// </summary>
		public static Vector2 FindAccessibleV2(Vector2 pos, float radius, float minRadius = 0)
		{
			for (int i = 0; i < 20; i++)
			{
				Vector2 p = rndV2(pos, radius, minRadius);
				if (Accessible(p)) return p;
			}
			// Rings one unit apart, up to 30 units past the radius, a point every unit or so.
			for (float r = Math.Max(radius, 0f) + 1; r <= radius + 30; r += 1)
			{
				int n = (int)(r * 6) + 1;
				float start = rndf(0f, 360f);
				for (int k = 0; k < n; k++)
				{
					Vector2 p = pos + SinCos(start + k * 360f / n, r);
					if (Accessible(p)) return p;
				}
			}
			return pos;
		}

		static bool Accessible(Vector2 p)
		{
			if (GD.map != null)
			{
				float size = MapSize();
				if (p.x < 0 || p.y < 0 || p.x > size || p.y > size) return false;
			}
			return pf.PointAccessible(p);
		}

		//----------------------------------------
		// HEIGHTS (world y)

		static bool TerrainMap()
		{
			return GD.map != null && GD.map.MP != null && GD.map.MP.UseTerrain && ter.CurTer != null && ter.CurTer.Height != null;
		}

		/// <summary>
		/// World height of the terrain at v, interpolated from ter's height grid; off the grid the
		/// terrain's zero level. Maps without terrain give their base floor (Map.baseYstr).
		/// </summary>
		public static float HeightTer(Vector2 v)
		{
			if (!TerrainMap()) return GD.map != null ? GD.map.baseYstr : 0;
			float h = ter.CurTer.GetHeight(v);
			if (h <= -100) h = 0;
			return TerrainBaseY + h;
		}

		/// <summary>
		/// HeightTer with v clamped onto the grid, so edge pieces take the edge height.
		/// </summary>
		public static float HeightTerC(Vector2 v)
		{
			if (!TerrainMap()) return HeightTer(v);
			return TerrainBaseY + TerrainHeight(v);
		}

		/// <summary>
		/// Height in ter's own grid units (no world offset), v clamped onto the grid: the level the
		/// editor's brushes work with. 0 without terrain.
		/// </summary>
		public static float TerrainHeight(Vector2 v)
		{
			if (!TerrainMap()) return 0;
			float m = ter.HeightMulti;
			float lo = 1 + 1 / m, hi = ter.hmax / m - 0.01f;
			v = new Vector2(Clamp(v.x, lo, hi), Clamp(v.y, lo, hi));
			float h = ter.CurTer.GetHeight(v);
			return h <= -100 ? 0 : h;
		}

		/// <summary>
		/// Height something standing at v is put at: the top of the highest interior floor piece
		/// under v, else the ground (HeightTer).
		/// </summary>
		public static float HeightObj(Vector2 v)
		{
			float h = HeightTer(v);
			if (GD.map == null || GD.map.Interior == null) return h;
			foreach (obj ob in GD.map.Interior)
			{
				// Cheap test first: pieces are far smaller than 32 units.
				if (Math.Abs(ob.x - v.x) > 32 || Math.Abs(ob.z - v.y) > 32) continue;
				InteriorType it = InteriorType.GetInteriorType(ob.typeID);
				if (it == null || it.PosType != 0) continue;
				float half = ob.GetScale() * 0.5f;
				if (Math.Abs(ob.x - v.x) > half || Math.Abs(ob.z - v.y) > half) continue;
				float baseY = GD.map.MP != null && GD.map.MP.UseTerrain ? HeightTerC(new Vector2(ob.x, ob.z)) : GD.map.baseYstr;
				h = Math.Max(h, ob.y + baseY);
			}
			return h;
		}

		//----------------------------------------
		// DATA-FILE TEXT (invariant culture, each value one space-free word)

		public static string GetString(float f)
		{
			return f.ToString("R", inv);
		}

		public static string GetString(int i)
		{
			return i.ToString(inv);
		}

		// Colours and vectors: components joined by '/', e.g. 1/0.5/0/1 and 12.5/40.
		public static string GetString(Color c)
		{
			return GetString(c.r) + "/" + GetString(c.g) + "/" + GetString(c.b) + "/" + GetString(c.a);
		}

		public static string GetString(wColor c)
		{
			return GetString(c.r) + "/" + GetString(c.g) + "/" + GetString(c.b) + "/" + GetString(c.a);
		}

		public static string GetString(Vector2 v)
		{
			return GetString(v.x) + "/" + GetString(v.y);
		}

		public static string GetString(Vector3 v)
		{
			return GetString(v.x) + "/" + GetString(v.y) + "/" + GetString(v.z);
		}

		/// <summary>
		/// A number; 0 when the text is not one. A decimal comma is accepted too.
		/// </summary>
		public static float GetNum(string s)
		{
			if (s == null) return 0;
			s = s.Trim();
			float f;
			if (float.TryParse(s, NumberStyles.Float, inv, out f)) return f;
			if (float.TryParse(s.Replace(',', '.'), NumberStyles.Float, inv, out f)) return f;
			return 0;
		}

		/// <summary>
		/// A whole number; a fraction is cut off (12.7 gives 12), other text gives 0.
		/// </summary>
		public static int GetInt(string s)
		{
			if (s == null) return 0;
			int i;
			if (int.TryParse(s.Trim(), NumberStyles.Integer, inv, out i)) return i;
			float f = GetNum(s);
			if (f >= int.MaxValue) return int.MaxValue;
			if (f <= int.MinValue) return int.MinValue;
			return (int)f;
		}

		// Components of a colour or vector word; parentheses, commas and spaces are accepted too.
		static string[] Parts(string s)
		{
			if (s == null) return new string[0];
			return s.Trim().Trim('(', ')').Split(new char[] { '/', ';', ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		}

		static float[] GetNums(string[] w, int count)
		{
			float[] r = new float[count];
			for (int i = 0; i < count && i < w.Length; i++) r[i] = GetNum(w[i]);
			return r;
		}

		/// <summary>
		/// Colour from r/g/b/a (0..1); alpha is 1 when left out.
		/// </summary>
		public static Color GetColor(string s)
		{
			wColor c = GetwColor(s);
			return new Color(c.r, c.g, c.b, c.a);
		}

		public static wColor GetwColor(string s)
		{
			string[] w = Parts(s);
			float[] n = GetNums(w, 4);
			return new wColor(n[0], n[1], n[2], w.Length >= 4 ? n[3] : 1f);
		}

		public static Vector2 GetVector2(string s)
		{
			float[] n = GetNums(Parts(s), 2);
			return new Vector2(n[0], n[1]);
		}

		public static Vector3 GetVector3(string s)
		{
			float[] n = GetNums(Parts(s), 3);
			return new Vector3(n[0], n[1], n[2]);
		}

		public static string GetBoolString(bool b)
		{
			return b ? "True" : "False";
		}

		/// <summary>
		/// True for True, 1, yes or on (any case); anything else is false.
		/// </summary>
		public static bool GetBool(string s)
		{
			if (s == null) return false;
			s = s.Trim().ToLowerInvariant();
			return s == "true" || s == "1" || s == "yes" || s == "on";
		}

		/// <summary>
		/// "key value" line: the last word is the number, the rest the key. A bare key weighs 1.
		/// </summary>
		public static KeyValuePair<string, int> GetKeyStingInt(string line)
		{
			string s = line == null ? "" : line.Trim();
			int sp = s.LastIndexOf(' ');
			if (sp < 0) return new KeyValuePair<string, int>(s, 1);
			return new KeyValuePair<string, int>(s.Substring(0, sp).Trim(), GetInt(s.Substring(sp + 1)));
		}

		public static string GetLineFromKeystringInt(KeyValuePair<string, int> kv)
		{
			return kv.Key + " " + GetString(kv.Value);
		}

		/// <summary>
		/// At least four digits: 7 gives 0007.
		/// </summary>
		public static string GetNum0000(int n)
		{
			return n.ToString("0000", inv);
		}

		//----------------------------------------
		// GAME FORMULAS

		/// <summary>
		/// Creature level from power, as Creature.GetLevel: 25 power a level above 125.
		/// </summary>
		public static int GetLevel(int power)
		{
			return (power - 125) / 25;
		}

		/// <summary>
		/// Level of a group from its summed power, as the editor's selection shows it: 125 a level
		/// above 600, so five level-L creatures (5 x (125 + 25 L)) make a level-L band.
		/// </summary>
		public static int GetBandLevel(int power)
		{
			return (power - 600) / 125;
		}

		/// <summary>
		/// Base power of a level-L band, the inverse of GetBandLevel.
		/// </summary>
		public static float GetBandBasePower(int level)
		{
			return 600 + 125 * level;
		}

		/// <summary>
		/// Item level for a power: a level-L treasure (power 50..100 + 25 L) gives items of level
		/// L..L+2, the range merchants sell around the party's level. Never below 0.
		/// </summary>
		public static int GetEquipLevel(int power)
		{
			return Math.Max(0, (power - 50) / 25);
		}

		/// <summary>
		/// Spell damage against a resistance, as Effect.IntVS: full damage when power matches the
		/// resistance, scaled by (power + base - resist) / base with base CD.BaseSpellNumber + 15.
		/// Rounded; never below 0.
		/// </summary>
		public static float IntSpellVS(float dmg, float power, float resist)
		{
			float b = CD.BaseSpellNumber + 15f;
			float d = RoundNearest(dmg / b * (power + b - resist), 1);
			return Math.Max(0f, d);
		}

		public static float Perc(float x)
		{
			return x * 0.01f;
		}

		/// <summary>
		/// baseValue raised by percent percent: PercAdd(20) is 1.2.
		/// </summary>
		public static float PercAdd(float percent, float baseValue = 1)
		{
			return baseValue * (1 + percent * 0.01f);
		}

		public static int Round(float v)
		{
			return (int)Math.Round(v, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Nearest multiple of step: Round(347, 10) is 350.
		/// </summary>
		public static int Round(int v, int step)
		{
			return RoundNearest(v, step);
		}

		public static int RoundNearest(float v, int step)
		{
			if (step <= 0) return Round(v);
			return (int)Math.Round(v / step, MidpointRounding.AwayFromZero) * step;
		}

		public static float Clamp(float v, float min, float max)
		{
			if (v < min) return min;
			if (v > max) return max;
			return v;
		}

		public static int Clamp(int v, int min, int max)
		{
			if (v < min) return min;
			if (v > max) return max;
			return v;
		}

		public static float Clamp1(float v)
		{
			return Clamp(v, 0f, 1f);
		}

		public static float Abs(float v)
		{
			return Math.Abs(v);
		}

		/// <summary>
		/// Grid coordinates at most one apart (the same cell counts).
		/// </summary>
		public static bool IsAdjacent(float a, float b)
		{
			return Math.Abs(a - b) <= 1f;
		}

		//----------------------------------------

		/// <summary>
		/// Debug log.
		/// </summary>
		public static void d(string s)
		{
			Debug.Log(s);
		}
	}
}
