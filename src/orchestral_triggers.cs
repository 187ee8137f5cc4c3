/*
 * Acts as a music-cue zone: when a collider enters this trigger, it pushes the cue configured in
 * the inspector onto a shared orchestral_script instance. The handler runs in a fixed order:
 * fade-speed calls, an optional reset, a play or stop call for each of the nine tracks, one mood
 * flag, and finally every per-track mix value. Because every track is either started or stopped
 * and every mix value is overwritten, each zone fully defines the music state rather than adding
 * to the previous one.
 */
using UnityEngine;

public class orchestral_triggers : MonoBehaviour {

	/// <summary>
	/// Must be assigned in the inspector; OnTriggerEnter dereferences it unconditionally, so a
	/// missing reference throws on the first entry.
	/// </summary>
	public orchestral_script orchestral_script_object;
	/// <summary>
	/// Each play flag chooses between the track's start and stop method on entry; a false flag
	/// actively stops that track.
	/// </summary>
	public bool Main_synth_play;
	public bool Add_synth1_play;
	public bool Add_synth2_play;
	public bool Add_synth3_play;
	public bool Add_synth4_play;
	public bool Bass1_play;
	public bool Bass2_play;
	public bool Percs1_play;
	public bool Percs2_play;

	public bool tempo_slow;
	public bool tempo_normal;
	public bool tempo_fast;

	/// <summary>
	/// More than one fade flag may be set; each set flag calls its method, in slow, normal, fast
	/// order.
	/// </summary>
	public bool slow_fade_speed;
	public bool normal_fade_speed;
	public bool fast_fade_speed;

	/// <summary>
	/// The target's mood flags end up with at most one set; if several are ticked here the last
	/// applied wins, in the order action, church, tension, panic.
	/// </summary>
	public bool action_music;
	public bool tension_music;
	public bool panic_music;
	public bool church_music;

	/// <summary>
	/// When set, Reset_onClick runs before the track play/stop calls, so a zone can reset and then
	/// start tracks in the same entry.
	/// </summary>
	public bool stop_music;

	/// <summary>
	/// The Range attributes only bound the inspector sliders; values are copied to the target
	/// without clamping, so values set from code can fall outside them.
	/// </summary>
	[Range (-80.0f, 0.0f)] public float Main_synth_volume;
	[Range (-80.0f, 0.0f)] public float Add_synth1_volume;
	[Range (-80.0f, 0.0f)] public float Add_synth2_volume;
	[Range (-80.0f, 0.0f)] public float Add_synth3_volume;
	[Range (-80.0f, 0.0f)] public float Add_synth4_volume;
	[Range (-80.0f, 0.0f)] public float Bass1_volume;
	[Range (-80.0f, 0.0f)] public float Bass2_volume;
	[Range (-80.0f, 0.0f)] public float Percs1_volume;
	[Range (-80.0f, 0.0f)] public float Percs2_volume;

	/// <summary>
	/// Only seven tracks have a filter value; the two percussion tracks have none here and this
	/// handler leaves their filter setting on the target untouched.
	/// </summary>
	[Range (0.0f, 22000.0f)] public float Main_synth_filter;
	[Range (0.0f, 22000.0f)] public float Add_synth1_filter;
	[Range (0.0f, 22000.0f)] public float Add_synth2_filter;
	[Range (0.0f, 22000.0f)] public float Add_synth3_filter;
	[Range (0.0f, 22000.0f)] public float Add_synth4_filter;
	[Range (0.0f, 22000.0f)] public float Bass1_filter;
	[Range (0.0f, 22000.0f)] public float Bass2_filter;

	[Range (0.0f, 1.0f)] public float Main_synth_flange;
	[Range (0.0f, 1.0f)] public float Add_synth1_flange;
	[Range (0.0f, 1.0f)] public float Add_synth2_flange;
	[Range (0.0f, 1.0f)] public float Add_synth3_flange;
	[Range (0.0f, 1.0f)] public float Add_synth4_flange;
	[Range (0.0f, 1.0f)] public float Bass1_flange;
	[Range (0.0f, 1.0f)] public float Bass2_flange;
	[Range (0.0f, 1.0f)] public float Percs1_flange;
	[Range (0.0f, 1.0f)] public float Percs2_flange;

	[Range (0.0f, 0.9f)] public float Main_synth_disto;
	[Range (0.0f, 0.9f)] public float Add_synth1_disto;
	[Range (0.0f, 0.9f)] public float Add_synth2_disto;
	[Range (0.0f, 0.9f)] public float Add_synth3_disto;
	[Range (0.0f, 0.9f)] public float Add_synth4_disto;
	[Range (0.0f, 0.9f)] public float Bass1_disto;
	[Range (0.0f, 0.9f)] public float Bass2_disto;
	[Range (0.0f, 0.9f)] public float Percs1_disto;
	[Range (0.0f, 0.9f)] public float Percs2_disto;



	/// <summary>
	/// The entering collider is not checked, so any object that produces a trigger event here fires
	/// the full cue.
	/// </summary>
	void OnTriggerEnter (Collider collider) {

		if (slow_fade_speed == true) {
			orchestral_script_object.Fade_Slow_onClick ();
		}
		if (normal_fade_speed == true) {
			orchestral_script_object.Fade_Normal_onClick ();
		}
		if (fast_fade_speed == true) {
			orchestral_script_object.Fade_Fast_onClick ();
		}
		if (stop_music == true) {
			orchestral_script_object.Reset_onClick ();
		}

		// start is set to true whenever at least one track plays; this handler never sets it back
		// to false, even when every track is stopped.
		if (Main_synth_play == true) {
			orchestral_script_object.Main_synth_onClick ();
			orchestral_script_object.start = true;
		} else {
			orchestral_script_object.Main_synth_Stop_onClick ();
		}
		if (Add_synth1_play == true) {
			orchestral_script_object.Add_synth1_onClick ();
			orchestral_script_object.start = true;
		} else {
			orchestral_script_object.Add_synth1_Stop_onClick ();
		}
		if (Add_synth2_play == true) {
			orchestral_script_object.Add_synth2_onClick ();
			orchestral_script_object.start = true;
		} else {
			orchestral_script_object.Add_synth2_Stop_onClick ();
		}
		if (Add_synth3_play == true) {
			orchestral_script_object.Add_synth3_onClick ();
			orchestral_script_object.start = true;
		} else {
			orchestral_script_object.Add_synth3_Stop_onClick ();
		}
		if (Add_synth4_play == true) {
			orchestral_script_object.Add_synth4_onClick ();
			orchestral_script_object.start = true;
		} else {
			orchestral_script_object.Add_synth4_Stop_onClick ();
		}
		if (Bass1_play == true) {
			orchestral_script_object.Bass1_onClick ();
			orchestral_script_object.start = true;
		} else {
			orchestral_script_object.Bass1_Stop_onClick ();
		}
		if (Bass2_play == true) {
			orchestral_script_object.Bass2_onClick ();
			orchestral_script_object.start = true;
		} else {
			orchestral_script_object.Bass2_Stop_onClick ();
		}
		if (Percs1_play == true) {
			orchestral_script_object.Percs1_onClick ();
			orchestral_script_object.start = true;
		} else {
			orchestral_script_object.Percs1_Stop_onClick ();
		}
		if (Percs2_play == true) {
			orchestral_script_object.Percs2_onClick ();
			orchestral_script_object.start = true;
		} else {
			orchestral_script_object.Percs2_Stop_onClick ();
		}

		// These blocks run in sequence without else, so with church and panic both ticked, church
		// is set first and then overwritten, leaving only panic true.
		if (action_music == true) {
			orchestral_script_object.action = true;
			orchestral_script_object.church = false;
			orchestral_script_object.tension = false;
			orchestral_script_object.panic = false;
		}
		if (church_music == true) {
			orchestral_script_object.action = false;
			orchestral_script_object.church = true;
			orchestral_script_object.tension = false;
			orchestral_script_object.panic = false;
		}
		if (tension_music == true) {
			orchestral_script_object.action = false;
			orchestral_script_object.church = false;
			orchestral_script_object.tension = true;
			orchestral_script_object.panic = false;	
		}
		if (panic_music == true) {
			orchestral_script_object.action = false;
			orchestral_script_object.church = false;
			orchestral_script_object.tension = false;
			orchestral_script_object.panic = true;	
		}

		// With no mood flag ticked, all four target flags are cleared, so entering a neutral zone
		// turns off whatever mood a previous zone set. The non-short-circuit & evaluates every
		// comparison but gives the same result as && here.
		if (panic_music == false & tension_music == false & action_music == false & church_music == false) {
			orchestral_script_object.action = false;
			orchestral_script_object.church = false;
			orchestral_script_object.tension = false;
			orchestral_script_object.panic = false;
		}

		// Every mix value is copied on each entry, so a slider left at its default still
		// overwrites whatever the target held from a previous zone.
		orchestral_script_object.set_audio_main_synth_vol = Main_synth_volume;
		orchestral_script_object.set_audio_add_synth1_vol = Add_synth1_volume;
		orchestral_script_object.set_audio_add_synth2_vol = Add_synth2_volume;
		orchestral_script_object.set_audio_add_synth3_vol = Add_synth3_volume;
		orchestral_script_object.set_audio_add_synth4_vol = Add_synth4_volume;
		orchestral_script_object.set_audio_bass1_vol = Bass1_volume;
		orchestral_script_object.set_audio_bass2_vol = Bass2_volume;
		orchestral_script_object.set_audio_percs1_vol = Percs1_volume;
		orchestral_script_object.set_audio_percs2_vol = Percs2_volume;
		orchestral_script_object.set_audio_main_synth_filter = Main_synth_filter;
		orchestral_script_object.set_audio_add_synth1_filter = Add_synth1_filter;
		orchestral_script_object.set_audio_add_synth2_filter = Add_synth2_filter;
		orchestral_script_object.set_audio_add_synth3_filter = Add_synth3_filter;
		orchestral_script_object.set_audio_add_synth4_filter = Add_synth4_filter;
		orchestral_script_object.set_audio_bass1_filter = Bass1_filter;
		orchestral_script_object.set_audio_bass2_filter = Bass2_filter;
		orchestral_script_object.set_audio_main_synth_flange = Main_synth_flange;
		orchestral_script_object.set_audio_add_synth1_flange = Add_synth1_flange;
		orchestral_script_object.set_audio_add_synth2_flange = Add_synth2_flange;
		orchestral_script_object.set_audio_add_synth3_flange = Add_synth3_flange;
		orchestral_script_object.set_audio_add_synth4_flange = Add_synth4_flange;
		orchestral_script_object.set_audio_bass1_flange = Bass1_flange;
		orchestral_script_object.set_audio_bass2_flange = Bass2_flange;
		orchestral_script_object.set_audio_percs1_flange = Percs1_flange;
		orchestral_script_object.set_audio_percs2_flange = Percs2_flange;
		orchestral_script_object.set_audio_main_synth_disto = Main_synth_disto;
		orchestral_script_object.set_audio_add_synth1_disto = Add_synth1_disto;
		orchestral_script_object.set_audio_add_synth2_disto = Add_synth2_disto;
		orchestral_script_object.set_audio_add_synth3_disto = Add_synth3_disto;
		orchestral_script_object.set_audio_add_synth4_disto = Add_synth4_disto;
		orchestral_script_object.set_audio_bass1_disto = Bass1_disto;
		orchestral_script_object.set_audio_bass2_disto = Bass2_disto;
		orchestral_script_object.set_audio_percs1_disto = Percs1_disto;
		orchestral_script_object.set_audio_percs2_disto = Percs2_disto;

	}
}
