/*
 * Holds scene data that is set in the Unity inspector: colour lists for hair, eyes, skin and base
 * colours, spell colours, merchant and equipment lists, layer masks and references to scene
 * objects such as cameras, camera rotators, lights, demo objects and selection circles. It has no
 * methods, so other code has to read its public fields. The AdvancedInspector attributes only
 * control how each field is drawn in the editor.
 */
#pragma warning disable 1591 // no xml comments

using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Lifetime;
using System.Xml.Serialization;
using AdvancedInspector;
using JsonFx.Json;
using UnityEngine;
using Random = System.Random;

namespace ZaldaLio
{
	[AdvancedInspector.AdvancedInspectorAttribute]
	[Serializable]
	public class GameParameters : MonoBehaviour
	{
		[Inspect]
		public List<Color> HairColors;
		[Inspect]
		public List<Color> EyesColors;
		[Inspect]
		public List<Color> SkinColors;
		[Inspect]
		public List<Color> BaseColors;
		
		/// <summary>
		/// Expandable together with Inspect marks this dictionary for AdvancedInspector's editor
		/// view.
		/// </summary>
		[Expandable]
		[Inspect]
		public ColorDictionary SpellColors;
		
		[Inspect]
		public EquipList[] MerchantsEQLists;
		
		/// <summary>
		/// Each LayerMask stores a set of layers as a bitmask that is picked in the inspector.
		/// Unity raycasts and overlap queries accept that bitmask as a filter.
		/// </summary>
		[Inspect]
		public LayerMask groundmask;
		[Inspect]
		public LayerMask walkonmask;
		[Inspect]
		public LayerMask objmask;
		[Inspect]
		public LayerMask sightmask;
		[Inspect]
		public LayerMask sight2dmask;
		
		[Inspect]
		public GameObject MapTerrain;
		[Inspect]
		public GameObject InteriorBase;
		[Inspect]
		public GameObject InteriorBaseBlack;
		
		[Inspect]
		public GameObject CamPoint;
		[Inspect]
		public GameObject DirectionalLightGO;
		[Inspect]
		public GameObject InteriorLightGO;
		[Inspect]
		public GameObject PosCharImage;
		
		[Inspect]
		public GameObject CharTexCam;
		[Inspect]
		public GameObject MapCam;
		[Inspect]
		public GameObject GlobalMapCamGO;
		[Inspect]
		public GameObject CharPictureCam;
		[Inspect]
		public GameObject PartyCreationCam;
		[Inspect]
		public GameObject BestiaryCam;
		[Inspect]
		public GameObject BestiaryPos;
		
		[Inspect]
		public GameObject TerrainDemo;
		[Inspect]
		public GameObject VegDemo;
		[Inspect]
		public GameObject VegDemo2;
		
		[Inspect]
		public GameObject BaseCircleGO;
		[Inspect]
		public GameObject BaseCircleXGO;
		[Inspect]
		public GameObject MagicCircleGO;
		[Inspect]
		public GameObject MagicCircleXGO;
		
		[Inspect]
		public GameObject LocationsGO;
		[Inspect]
		public GameObject PartyCamRotatorY;
		[Inspect]
		public GameObject PartyCamRotatorX;
		[Inspect]
		public GameObject PicCamRotatorY;
		
		[Inspect]
		public GameObject ParticlesEditCam;
		[Inspect]
		public GameObject ParticlesCamRotatorY;
		[Inspect]
		public GameObject ParticlesCamRotatorX;
		[Inspect]
		public GameObject ParticlesPos;
		
		/// <summary>
		/// EquipLists is a resizable List, while MerchantsEQLists is a fixed-size array. Both are
		/// filled in the inspector.
		/// </summary>
		[Inspect]
		public List<EquipList> EquipLists;
	}

}
