/*
 * Plays a layered, looping track through an AudioMixer and ties its loudness to how close enemies
 * are. Start creates nine looping stem sources plus a crash source, routes them to named mixer
 * groups and loads clips from four Resources folders. Each frame, Update may turn the nearest
 * enemy distance into target volumes. SetVolumes then ramps the current volume, filter, flange and
 * distortion values toward their targets and writes them to exposed mixer parameters. While start
 * is true, Update arms a bar clock on the DSP timeline, and orchestral_Play loads clips, starts
 * all stems together and counts bars until a reset clears the flags.
 */
using UnityEngine; 
using UnityEngine.Audio; 
using System;

public class orchestral_script : MonoBehaviour {

	/// <summary>
	/// Must contain the groups Main_synth, Add_synth1 to Add_synth4, Bass1, Bass2, Percs1 and
	/// Percs2, and expose the float parameters named in SetVolumes. Start takes the first match for
	/// each group name, so a missing group throws there and the rest of Start does not run.
	/// </summary>
	public AudioMixer orchestral_mixer;

	/// <summary>
	/// Distances are measured from this transform. If it is unassigned, CheckDistanceToTrigger
	/// leaves nearest_enemy unchanged.
	/// </summary>
	public Transform Player;
	/// <summary>
	/// Up to four enemies. Each one left unassigned or destroyed counts as 5000 units away, so it
	/// cannot be the nearest.
	/// </summary>
	public Transform Enemy1;
	public Transform Enemy2;
	public Transform Enemy3;
	public Transform Enemy4;

	/// <summary>
	/// Last measured distance from Player to each enemy, refreshed by CheckDistanceToTrigger.
	/// </summary>
	float distance1;
	float distance2;
	float distance3;
	float distance4;
	/// <summary>
	/// Smallest of the four distances, from which DetermineAudioMood picks a volume band. It starts
	/// at 0, which falls in the loudest band if Player is never assigned.
	/// </summary>
	float nearest_enemy;

	/// <summary>
	/// When true, Update recomputes the nearest enemy and the target volumes every frame and forces
	/// start to true, so the music runs without a start click.
	/// </summary>
	public bool use_player_distance;

	public int trigger_forte = 10;
	/// <summary>
	/// Distance thresholds in world units for the bands in DetermineAudioMood. They must stay
	/// ascending (med below soft below softer below ambiant), or some bands can never be chosen.
	/// </summary>
	public int trigger_med = 30;
	public int trigger_soft = 50;
	public int trigger_softer = 70;
	public int trigger_ambiant = 90;

	//Measure settings
	float bpm = 130.0F;
	/// <summary>
	/// Tempo of the stems at pitch 1. Pitch_Set scales bpm from this value so the bar clock keeps
	/// pace with the pitched playback speed.
	/// </summary>
	float default_bpm = 130.0F;
	/// <summary>
	/// Beats per bar; together with bpm it sets the bar length, e.g. (60 / 130) * 4 ≈ 1.846 s.
	/// </summary>
	int beatsPerMeasure = 4;
	float default_pitch =  1.0F;

	//TIMING 
	private double singleMeasureTime; 
	private double delayEvent;

	//--- random numbers
	// used to create randomization

	int random_main_synth;
	int random_add_synth1;
	int random_add_synth2;
	int random_add_synth3;
	int random_add_synth4;
	int random_bass1;
	int random_bass2;
	int random_percs1;
	int random_percs2;

	//--- Variables ---//
	bool running;
	/// <summary>
	/// Bar counter for orchestral_Play: 0 assigns clips, 1 starts playback, then it steps through
	/// 2, 3 and 4 and wraps from 4 back to 2.
	/// </summary>
	int i=0;
	int y=0;
	int j=0;
	int k=0;

	/// <summary>
	/// Raised by Reset_onClick. Whichever of Update or orchestral_Play sees it first stops the bar
	/// clock and clears it, along with start and every stem flag.
	/// </summary>
	public bool reset;
	/// <summary>
	/// False until Update has run the one-time setup (Pitch_Set, bar clock, running) for the
	/// current start. Every reset sets it back to false, so the next start repeats the setup.
	/// </summary>
	bool first_run;
	double time;
	float pitch;

	//--- bools
	public bool fast;
	/// <summary>
	/// Together with fast and slow, a tempo choice that only Pitch_Set reads, so changing it
	/// affects the music only at the next start.
	/// </summary>
	public bool normal;
	public bool slow;

	/// <summary>
	/// Choose which pair of speeds SetVolumes copies into fade_in_main and fade_out_main. If more
	/// than one is true, fade_fast wins because it is checked last.
	/// </summary>
	public bool fade_fast;
	public bool fade_normal;
	public bool fade_slow;

	/// <summary>
	/// Per-second rates used by every ramp in SetVolumes. Both stay 0, and nothing moves, until one
	/// of the fade flags has been true.
	/// </summary>
	float fade_in_main;
	float fade_out_main;

	/// <summary>
	/// Stem on/off flags. While one is false, SetVolumes forces that stem's target volume to -80
	/// dB, overriding any mood band.
	/// </summary>
	public bool Main_synth;

	public bool Add_synth1;
	public bool Add_synth2;
	public bool Add_synth3;
	public bool Add_synth4;

	public bool Bass1;
	public bool Bass2;

	public bool Percs1;
	public bool Percs2;

	/// <summary>
	/// Cleared by orchestral_Play at the first bar boundary reached while the counter is between 1
	/// and 4.
	/// </summary>
	public bool hits;
	bool Main_synth_isPlaying;
	bool Add_synth1_isPlaying;
	bool Add_synth2_isPlaying;
	bool Add_synth3_isPlaying;
	bool Add_synth4_isPlaying;
	bool Bass1_isPlaying;
	bool Bass2_isPlaying;
	bool Percs1_isPlaying;
	bool Percs2_isPlaying;

	/// <summary>
	/// Run flag: while it is true, Update performs the one-time setup and then calls
	/// orchestral_Play every frame. Every reset clears it.
	/// </summary>
	public bool start;


	//--- volumes ---//
	float multiplier1 =0.05f;
	/// <summary>
	/// Per-stem fade-out accelerators, from multiplier1 for the main synth to multiplier9 for
	/// percs2. Each grows by 0.05 per frame while its stem is above target and returns to 0.05 when
	/// the stem rises.
	/// </summary>
	float multiplier2 =0.05f;
	float multiplier3 =0.05f;
	float multiplier4 =0.05f;
	float multiplier5 =0.05f;
	float multiplier6 =0.05f;
	float multiplier7 =0.05f;
	float multiplier8 =0.05f;
	float multiplier9 =0.05f;

	/// <summary>
	/// Current stem volumes in dB, written to the mixer every frame. They start at -80, the mixer
	/// floor, so stems fade in from silence.
	/// </summary>
	float audio_main_synth_vol = -80.0f;
	// add_synth
	float audio_add_synth1_vol = -80.0f;
	float audio_add_synth2_vol = -80.0f;
	float audio_add_synth3_vol = -80.0f;
	float audio_add_synth4_vol = -80.0f;
	float audio_bass1_vol = -80.0f;
	float audio_bass2_vol = -80.0f;
	float audio_percs1_vol = -80.0f;
	float audio_percs2_vol = -80.0f;

	/// <summary>
	/// Target stem volumes in dB that SetVolumes ramps toward. DetermineAudioMood or the inspector
	/// sets them, and a false stem flag overrides them to -80.
	/// </summary>
	public float set_audio_main_synth_vol = -80.0f;
	// add_synth
	public float set_audio_add_synth1_vol = -80.0f;
	public float set_audio_add_synth2_vol = -80.0f;
	public float set_audio_add_synth3_vol = -80.0f;
	public float set_audio_add_synth4_vol = -80.0f;
	public float set_audio_bass1_vol = -80.0f;
	public float set_audio_bass2_vol = -80.0f;
	public float set_audio_percs1_vol = -80.0f;
	public float set_audio_percs2_vol = -80.0f;
	
	public float minimum = -80.0f;

	//--- filters ---//
	float audio_main_synth_filter;
	/// <summary>
	/// Current filter values pushed to the mixer. Unlike volume, they ramp at a fixed rate in both
	/// directions. The percussion stems have no filter parameter.
	/// </summary>
	float audio_add_synth1_filter;
	float audio_add_synth2_filter;
	float audio_add_synth3_filter;
	float audio_add_synth4_filter;
	float audio_bass1_filter;
	float audio_bass2_filter;

	/// <summary>
	/// Filter targets. They default to 0, as do the current values, so nothing moves until one is
	/// changed.
	/// </summary>
	public float set_audio_main_synth_filter;
	// add_synth
	public float set_audio_add_synth1_filter;
	public float set_audio_add_synth2_filter;
	public float set_audio_add_synth3_filter;
	public float set_audio_add_synth4_filter;
	public float set_audio_bass1_filter;
	public float set_audio_bass2_filter;

	//--- speeds ---//
	public float fadeout_slow_speed =0.3f;
	/// <summary>
	/// Rates copied by the fade flags; higher is faster. Volume fade-in multiplies the rate by the
	/// remaining gap, filters multiply it by 500, and flange and distortion multiply it by 0.2.
	/// </summary>
	public float fadein_slow_speed =0.3f;
	public float fadeout_normal_speed =0.7f;
	public float fadein_normal_speed =0.7f;
	public float fadeout_fast_speed =1.5f;
	public float fadein_fast_speed =1.5f;

	// flanger
	float audio_main_synth_flange;
	/// <summary>
	/// Current flanger amounts per stem, ramped toward the matching set_ value by 0.2 times the
	/// fade rate per second.
	/// </summary>
	float audio_add_synth1_flange;
	float audio_add_synth2_flange;
	float audio_add_synth3_flange;
	float audio_add_synth4_flange;
	float audio_bass1_flange;
	float audio_bass2_flange;
	float audio_percs1_flange;
	float audio_percs2_flange;

	/// <summary>
	/// Flanger targets. Nothing in this class writes them, so they come from the inspector or from
	/// other scripts.
	/// </summary>
	public float set_audio_main_synth_flange;
	public float set_audio_add_synth1_flange;
	public float set_audio_add_synth2_flange;
	public float set_audio_add_synth3_flange;
	public float set_audio_add_synth4_flange;
	public float set_audio_bass1_flange;
	public float set_audio_bass2_flange;
	public float set_audio_percs1_flange;
	public float set_audio_percs2_flange;

	// disto
	float audio_main_synth_disto;
	/// <summary>
	/// Current distortion amounts, ramped at the same linear rate as the flanger values.
	/// </summary>
	float audio_add_synth1_disto;
	float audio_add_synth2_disto;
	float audio_add_synth3_disto;
	float audio_add_synth4_disto;
	float audio_bass1_disto;
	float audio_bass2_disto;
	float audio_percs1_disto;
	float audio_percs2_disto;

	/// <summary>
	/// Distortion targets, which this class only reads.
	/// </summary>
	public float set_audio_main_synth_disto;
	public float set_audio_add_synth1_disto;
	public float set_audio_add_synth2_disto;
	public float set_audio_add_synth3_disto;
	public float set_audio_add_synth4_disto;
	public float set_audio_bass1_disto;
	public float set_audio_bass2_disto;
	public float set_audio_percs1_disto;
	public float set_audio_percs2_disto;

	//Audio Clip array
	object[] AudioArray_action;
	/// <summary>
	/// Clips loaded per mood folder in Start. orchestral_Play gives index 0 to the main synth and
	/// indexes 1 onward to the added synths.
	/// </summary>
	object[] AudioArray_tension;
	object[] AudioArray_church;
	object[] AudioArray_panic;
	
	/// <summary>
	/// Mood selectors, read only while the bar counter is 0. If several are true, the later block
	/// wins, in the order action, panic, church, tension.
	/// </summary>
	public bool tension;
	public bool action;
	public bool church;
	public bool panic;
	//--- Audio sources ---//
	AudioSource audio_main_synth;
	/// <summary>
	/// Stem sources created in Start. All of them loop.
	/// </summary>
	AudioSource audio_add_synth1;
	AudioSource audio_add_synth2;
	AudioSource audio_add_synth3;
	AudioSource audio_add_synth4;
	AudioSource audio_bass1;
	AudioSource audio_bass2;
	AudioSource audio_percs1;
	AudioSource audio_percs2;
	AudioSource audio_percs_end;
	/// <summary>
	/// Created, pitched and routed like the stems, but not looped and not started by
	/// orchestral_Play.
	/// </summary>
	AudioSource audio_crash;

	float startTime;



	//What happens before first frame
	void Start () {
		// keep track of time in game
		startTime = Time.time;

		//make sure to start where it should
		first_run = false;
		//4 in a bar
		beatsPerMeasure = 4;
		//set i 
		i = 0;
		// set k
		k=0;
		//set BPM
		bpm = 130.0F;
		
		//Add audio sources to Object
		audio_main_synth = gameObject.AddComponent<AudioSource>();

		// One source per stem. They must exist before the mixer routing and loop settings below
		// are applied to them.
		audio_add_synth1 = gameObject.AddComponent<AudioSource>();
		audio_add_synth2 = gameObject.AddComponent<AudioSource>();
		audio_add_synth3 = gameObject.AddComponent<AudioSource>();
		audio_add_synth4 = gameObject.AddComponent<AudioSource>();
		
		audio_bass1 = gameObject.AddComponent<AudioSource>();
		audio_bass2 = gameObject.AddComponent<AudioSource>();
		
		audio_percs1 = gameObject.AddComponent<AudioSource>();
		audio_percs2 = gameObject.AddComponent<AudioSource>();
		
		audio_crash = gameObject.AddComponent<AudioSource>();

		//--- LOAD CLIPS ---//
		AudioArray_action = Resources.LoadAll("action", typeof(AudioClip));
		// Resources.LoadAll returns every AudioClip under each folder. The code picks clips by
		// their position in that array, so what a folder holds decides which stem plays which
		// clip.
		AudioArray_tension = Resources.LoadAll("tension", typeof(AudioClip));
		AudioArray_church = Resources.LoadAll("church", typeof(AudioClip));
		AudioArray_panic = Resources.LoadAll("panic", typeof(AudioClip));
		

		//--- LOAD OUTPUT MIXER ---//
		audio_main_synth.outputAudioMixerGroup = orchestral_mixer.FindMatchingGroups("Main_synth")[0];

		// FindMatchingGroups returns the groups matching the name, and [0] takes the first. An
		// empty result throws an index error.
		audio_add_synth1.outputAudioMixerGroup = orchestral_mixer.FindMatchingGroups("Add_synth1")[0];
		audio_add_synth2.outputAudioMixerGroup = orchestral_mixer.FindMatchingGroups("Add_synth2")[0];
		audio_add_synth3.outputAudioMixerGroup = orchestral_mixer.FindMatchingGroups("Add_synth3")[0];
		audio_add_synth4.outputAudioMixerGroup = orchestral_mixer.FindMatchingGroups("Add_synth4")[0];
		

		audio_bass1.outputAudioMixerGroup = orchestral_mixer.FindMatchingGroups("Bass1")[0];
		audio_bass2.outputAudioMixerGroup = orchestral_mixer.FindMatchingGroups("Bass2")[0];
		
		audio_percs1.outputAudioMixerGroup = orchestral_mixer.FindMatchingGroups("Percs1")[0];
		audio_percs2.outputAudioMixerGroup = orchestral_mixer.FindMatchingGroups("Percs2")[0];

		// The crash source shares the Percs1 mixer group with audio_percs1.
		audio_crash.outputAudioMixerGroup = orchestral_mixer.FindMatchingGroups("Percs1")[0];

		//--- SET LOOPS ---//
		audio_main_synth.loop = true;
		// Looping keeps each stem running bar after bar once PlayScheduled starts it.
		// orchestral_Play only starts them again when the counter passes 1 after a new start.
		audio_add_synth1.loop = true;
		audio_add_synth2.loop = true;
		audio_add_synth3.loop = true;
		audio_add_synth4.loop = true;
		
		audio_bass1.loop = true;
		audio_bass2.loop = true;
		
		audio_percs1.loop = true;
		audio_percs2.loop = true;

	}



	/// <summary>
	/// Per-frame driver: handles a reset while stopped, refreshes distance-based targets, ramps the
	/// mixer, then advances the bar clock while start is true. SetVolumes runs after
	/// DetermineAudioMood, so the -80 dB override for disabled stems always wins over the mood
	/// band.
	/// </summary>
	void Update () {

		//--- IF RESET STOP AND REINITIALIZE
		if (start == false && reset) {
			// A reset while not started stops the nine stem sources at once, but audio_crash is
			// not stopped. A reset while started is handled in orchestral_Play instead, which
			// leaves the sources playing and lets SetVolumes fade them to -80 dB.
			audio_main_synth.Stop();
			audio_add_synth1.Stop();
			audio_add_synth2.Stop();
			audio_add_synth3.Stop();
			audio_add_synth4.Stop();

			audio_bass1.Stop();
			audio_bass2.Stop();
			audio_percs1.Stop();
			audio_percs2.Stop();

			
			// Restores the normal fade speed, so the fades that follow a reset use the normal
			// rates.
			Fade_Normal_onClick ();
			
			// Clearing every stem flag makes SetVolumes target -80 dB for each stem from its next
			// call on.
			i = 0;
			reset = false;
			start = false;
			running = false;
			first_run = false;
			Main_synth = false;
			
			Add_synth1 = false;
			Add_synth2 = false;
			Add_synth3 = false;
			Add_synth4 = false;
			
			Bass1 = false;
			Bass2 = false;
			
			Percs1 = false;
			Percs2 = false;
			
			Fade_Normal_onClick ();

		}

		//--- DETERMINE PLAYER POSITION AND ADJUST MIXER SETTINGS
		if (use_player_distance) {
			// The nearest distance must be refreshed before it is mapped to target volumes.
			CheckDistanceToTrigger ();
			DetermineAudioMood ();

			// Setting start every frame means a reset done inside orchestral_Play is followed by a
			// new start on the next frame. That new start reruns the setup and, at bar 1, restarts
			// the sources.
			start = true;
		}


		//--- SET VOLUMES OF VARIOUS SOURCES
		SetVolumes ();

		//---


		//--- IF START IS PRESSED 
		if (start == true) {

			//make sure the every note after start is not played with delay
			if (first_run==false){
		
				//--- SET PITCH			
				Pitch_Set ();

				//Statup delay to sync inital single notes
				singleMeasureTime = AudioSettings.dspTime + 2.0F;

				//set running to true, to allow orchestral_play()
				running = true;
				
				//make sure
				i=0;
				// The counter restarts, so the next orchestral_Play call assigns clips at bar 0.
				// The first boundary lies 2 s ahead, so the counter reaches 1 about 1 s later, and
				// playback starts about one bar after that.
				y=0;
			}
			// make sure below stuff wont happen
			first_run = true;
		
			//-- START PLAYING
			orchestral_Play();
		}
	}



	/// <summary>
	/// Bar clock driven by AudioSettings.dspTime. Clips are assigned while i is 0, and all stems
	/// start together when i is 1. i advances once per bar as soon as the DSP time comes within 1 s
	/// of singleMeasureTime, which then moves on one bar. Example at 130 bpm from setup time T: i
	/// becomes 1 near T+1, the stems start near T+2.85, and i then steps every 1.846 s.
	/// </summary>
	public void orchestral_Play(){
		//make sure nothing happens when this is not supposed to happen
		if(!running){
			// Being public, this method can be called at any time. This guard keeps it idle until
			// Update's setup has run, and again after a reset.
			return;
		}

		//shortcut for DSP
		double startD = AudioSettings.dspTime;

		//--- FIRST LOAD AUDIO in i = 0
		if (i==0){
			////////////////////////////////// ACTION
			if (action == true) {
				// Each assignment is wrapped, so a folder with too few clips, or none, leaves that
				// source's clip as it was instead of throwing. The as-cast gives null for an entry
				// that is not a clip. This block runs on every frame while i is 0, not only once.
				try {
					audio_main_synth.clip = AudioArray_action [0] as AudioClip;
				} catch {
				}

				try {
					audio_add_synth1.clip = AudioArray_action [1] as AudioClip;
				} catch {
				}

				try {
					audio_add_synth2.clip = AudioArray_action [2] as AudioClip;
				} catch {
				}

			}
			////////////////////////////////// PANIC
			if (panic == true) {
				// Panic also fills add_synth3, from its fourth clip.
				try {
					audio_main_synth.clip = AudioArray_panic [0] as AudioClip;
				} catch {
				}
				
				try {
					audio_add_synth1.clip = AudioArray_panic [1] as AudioClip;
				} catch {
				}
				
				try {
					audio_add_synth2.clip = AudioArray_panic [2] as AudioClip;
				} catch {
				}
				try {
					audio_add_synth3.clip = AudioArray_panic [3] as AudioClip;
				} catch {
				}
				
			}
			////////////////////////////////// CHURCH
			if (church == true) {
				try {
					audio_main_synth.clip = AudioArray_church [0] as AudioClip;
				} catch {
				}
				
				try {
					audio_add_synth1.clip = AudioArray_church [1] as AudioClip;
				} catch {
				}
				
				try {
					audio_add_synth2.clip = AudioArray_church [2] as AudioClip;
				} catch {
				}
				
			}
			////////////////////////////////// TENSION
			if (tension == true) {
				// Tension is checked last, so it overrides any other mood flag that is also true.
				try {
					audio_main_synth.clip = AudioArray_tension [0] as AudioClip;
				} catch {
				}
				
				try {
					audio_add_synth1.clip = AudioArray_tension [1] as AudioClip;
				} catch {
				}
				
				try {
					audio_add_synth2.clip = AudioArray_tension [2] as AudioClip;
				} catch {
				}
				
			}
		}

		//--- GET RID OF EMPTY BOARS IN START

		if (hits == true && (i == 1 || i == 2 || i == 3 || i == 4) && startD + 1 > singleMeasureTime) {
			// hits is dropped once the clock, at bars 1 to 4, comes within 1 s of the next
			// boundary.
			hits = false;
		}

		//--- PLAY !
		if (i == 1 && startD + 1 > singleMeasureTime) {
			// All nine stems are scheduled at the same DSP time within one call, so they start in
			// sync. Stems whose flags are off still play at -80 dB and can fade in later in step
			// with the rest. Each call is wrapped, so a failure on one source does not stop the
			// others.
			try {
					audio_main_synth.PlayScheduled (startD);
			} catch {
			}
			try {
					audio_add_synth1.PlayScheduled (startD);
			} catch {
			}
			try {
					audio_add_synth2.PlayScheduled (startD);
			} catch {
			}
			try {
					audio_add_synth3.PlayScheduled (startD);
			} catch {
			}
			try {
					audio_add_synth4.PlayScheduled (startD);
			} catch {
			}

			try {
					audio_bass1.PlayScheduled (startD);
			} catch {
			}
			try {
				audio_bass2.PlayScheduled (startD);
			} catch {
			}

			try {
					audio_percs1.PlayScheduled (startD);
			} catch {
			}
			try {
					audio_percs2.PlayScheduled (startD);
			} catch {
			}

		}
			
			//check if song reached bar 16
			if ((i == 2 || i == 3 || i == 4) && startD + 1 > singleMeasureTime && reset) {
				//reset to sync when start comes or stops come
				i = 0;

				// A reset seen near a bar boundary at bars 2 to 4 is cleared here. The
				// unconditional block below catches a reset seen at any other moment.
				reset = false;
				start = false;
				running = false;
				first_run = false;
				Main_synth = false;
				
				Add_synth1 = false;
				Add_synth2 = false;
				Add_synth3 = false;
				Add_synth4 = false;
				
				Bass1 = false;
				Bass2 = false;
				
				Percs1 = false;
				Percs2 = false;
				
				Fade_Normal_onClick ();
				
				}

		//--- CYCLE ---//


		if (i == 4) {
			// The wrap happens on the call right after i reaches 4, well before the next boundary
			// when a bar lasts over 1 s. So i sits at 2 or 3 for whole bars and at 4 for only one
			// call, and the i == 1 playback block does not run again.
			i=2;
		}

		//---


		//reset when player is dead
		if (reset) {
			// Reset at any bar: stops the clock and clears start and all stem flags, but does not
			// stop the sources. They keep looping while SetVolumes fades each stem to -80 dB with
			// the normal fade rates.
			i=0;
			reset = false;
			start = false;
			running = false;
			first_run = false;
			Main_synth = false;

			Add_synth1 = false;
			Add_synth2 = false;
			Add_synth3 = false;
			Add_synth4 = false;
			
			Bass1 = false;
			Bass2 = false;
			
			Percs1 = false;
			Percs2 = false;
			
			Fade_Normal_onClick ();

		}


		//if current time is greater then 1 than the set time (singleMeasureTime)
		if (startD + 1 > singleMeasureTime && start) {
			//used to know measure
			i++;
			// used to know which beat
			y++;
			//next single Measure time
			singleMeasureTime += (60.0F / bpm) * beatsPerMeasure;
			//check distance to player
		

				if (use_player_distance) {
					// Only refreshes the distance. The matching target volumes follow when Update
					// next calls DetermineAudioMood.
					CheckDistanceToTrigger ();
				}
			}

	}
	

	//SET VOLUME AND FILTERING - ANALOG
	public void SetVolumes (){
	
		//---
		if (Main_synth == false) {
			// Runs every frame from Update. It forces the targets of disabled stems to -80 dB,
			// writes the current values (not the targets) to the mixer, picks the fade rates, then
			// moves each current value one frame toward its target. Each change therefore reaches
			// the mixer on the following call.
			set_audio_main_synth_vol = -80.0f;
		}
		
		if (Add_synth1==false){
			set_audio_add_synth1_vol = -80.0f;
		}
		if (Add_synth2==false){
			set_audio_add_synth2_vol = -80.0f;
		}
		if (Add_synth3==false){
			set_audio_add_synth3_vol = -80.0f;
		}
		if (Add_synth4==false){
			set_audio_add_synth4_vol = -80.0f;
		}
		
		if (Bass1==false){
			set_audio_bass1_vol = -80.0f;
		}
		if (Bass2==false){
			set_audio_bass2_vol = -80.0f;
		}
		
		if (Percs1==false){
			set_audio_percs1_vol = -80.0f;
		}
		if (Percs2==false){
			set_audio_percs2_vol = -80.0f;
		}

		//--- SET VALUES ---//
		
		//map to channel
		orchestral_mixer.SetFloat ("Main_synth", audio_main_synth_vol);

		// AudioMixer.SetFloat returns false rather than throwing for a name the mixer does not
		// expose, so a missing parameter is simply left unchanged.
		orchestral_mixer.SetFloat ("Add_synth1", audio_add_synth1_vol);
		orchestral_mixer.SetFloat ("Add_synth2", audio_add_synth2_vol);
		orchestral_mixer.SetFloat ("Add_synth3", audio_add_synth3_vol);
		orchestral_mixer.SetFloat ("Add_synth4", audio_add_synth4_vol);
		
		orchestral_mixer.SetFloat ("Bass1", audio_bass1_vol);
		orchestral_mixer.SetFloat ("Bass2", audio_bass2_vol);
		
		orchestral_mixer.SetFloat ("Percs1", audio_percs1_vol);
		orchestral_mixer.SetFloat ("Percs2", audio_percs2_vol);
		//

		//--- FILTER SETTINGS
		orchestral_mixer.SetFloat ("Main_synth_filter", audio_main_synth_filter);

		orchestral_mixer.SetFloat ("Add_synth1_filter", audio_add_synth1_filter);
		orchestral_mixer.SetFloat ("Add_synth2_filter", audio_add_synth2_filter);
		orchestral_mixer.SetFloat ("Add_synth3_filter", audio_add_synth3_filter);
		orchestral_mixer.SetFloat ("Add_synth4_filter", audio_add_synth4_filter);
		
		orchestral_mixer.SetFloat ("Bass1_filter", audio_bass1_filter);
		orchestral_mixer.SetFloat ("Bass2_filter", audio_bass2_filter);

		orchestral_mixer.SetFloat ("Main_synth_flange", audio_main_synth_flange);
		
		orchestral_mixer.SetFloat ("Add_synth1_flange", audio_add_synth1_flange);
		orchestral_mixer.SetFloat ("Add_synth2_flange", audio_add_synth2_flange);		
		orchestral_mixer.SetFloat ("Add_synth3_flange", audio_add_synth3_flange);
		orchestral_mixer.SetFloat ("Add_synth4_flange", audio_add_synth4_flange);
		
		orchestral_mixer.SetFloat ("Bass1_flange", audio_bass1_flange);
		orchestral_mixer.SetFloat ("Bass2_flange", audio_bass2_flange);
		
		orchestral_mixer.SetFloat ("Percs1_flange", audio_percs1_flange);
		orchestral_mixer.SetFloat ("Percs2_flange", audio_percs2_flange);

		orchestral_mixer.SetFloat ("Main_synth_disto", audio_main_synth_disto);
		
		orchestral_mixer.SetFloat ("Add_synth1_disto", audio_add_synth1_disto);
		orchestral_mixer.SetFloat ("Add_synth2_disto", audio_add_synth2_disto);
		orchestral_mixer.SetFloat ("Add_synth3_disto", audio_add_synth3_disto);
		orchestral_mixer.SetFloat ("Add_synth4_disto", audio_add_synth4_disto);
		
		orchestral_mixer.SetFloat ("Bass1_disto", audio_bass1_disto);
		orchestral_mixer.SetFloat ("Bass2_disto", audio_bass2_disto);
		
		orchestral_mixer.SetFloat ("Percs1_disto", audio_percs1_disto);
		orchestral_mixer.SetFloat ("Percs2_disto", audio_percs2_disto);

		//---

		if (fade_slow == true) {
			// The flags are checked in the order slow, normal, fast, so the last true one sets the
			// rates. With none true, the previous rates remain.
			fade_in_main = fadein_slow_speed;
			fade_out_main = fadeout_slow_speed;
	
		}
		
		if (fade_normal == true) {
			fade_in_main = fadein_normal_speed;
			fade_out_main = fadeout_normal_speed;
			
		}
		
		if (fade_fast == true) {
			fade_in_main = fadein_fast_speed;
			fade_out_main = fadeout_fast_speed;
					
		}

		//---

		if (audio_add_synth1_filter != set_audio_add_synth1_filter) {
			
			// Filters move by fade_in_main × deltaTime × 500 per frame, in both directions. For
			// example, normal speed 0.7 at 60 fps gives about 5.8 units per frame, so a target
			// 1000 away is reached in roughly 2.9 s.
			if (audio_add_synth1_filter < set_audio_add_synth1_filter) {
				audio_add_synth1_filter += fade_in_main * Time.deltaTime * 500f; 
			}
			if (audio_add_synth1_filter > set_audio_add_synth1_filter) {			
				audio_add_synth1_filter -= fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_add_synth1_filter < set_audio_add_synth1_filter - 1f &&
			    audio_add_synth1_filter > set_audio_add_synth1_filter + 1f) {
				audio_add_synth1_filter = set_audio_add_synth1_filter;	
			}
				
		}

		//---

		if (audio_add_synth2_filter != set_audio_add_synth2_filter) {
			
			if (audio_add_synth2_filter < set_audio_add_synth2_filter) {	
				audio_add_synth2_filter += fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_add_synth2_filter > set_audio_add_synth2_filter) {		
				audio_add_synth2_filter -= fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_add_synth2_filter < set_audio_add_synth2_filter - 1f &&
			    audio_add_synth2_filter > set_audio_add_synth2_filter + 1f) {
				audio_add_synth2_filter = set_audio_add_synth2_filter;
			}
		}

		//---

		if (audio_add_synth3_filter != set_audio_add_synth3_filter) {
			
			if (audio_add_synth3_filter < set_audio_add_synth3_filter) {
				audio_add_synth3_filter += fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_add_synth3_filter > set_audio_add_synth3_filter) {		
				audio_add_synth3_filter -= fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_add_synth3_filter < set_audio_add_synth3_filter - 1f &&
			    audio_add_synth3_filter > set_audio_add_synth3_filter + 1f) {
				audio_add_synth3_filter = set_audio_add_synth3_filter;
			}
		}

		//---

		if (audio_add_synth4_filter != set_audio_add_synth4_filter) {
			
			if (audio_add_synth4_filter < set_audio_add_synth4_filter) {
				audio_add_synth4_filter += fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_add_synth4_filter > set_audio_add_synth4_filter) {		
				audio_add_synth4_filter -= fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_add_synth4_filter < set_audio_add_synth4_filter - 1f &&
			    audio_add_synth4_filter > set_audio_add_synth4_filter + 1f) {
				audio_add_synth4_filter = set_audio_add_synth4_filter;
			}
		}

		//---

		if (audio_main_synth_filter != set_audio_main_synth_filter) {
			
			if (audio_main_synth_filter < set_audio_main_synth_filter) {			
				audio_main_synth_filter += fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_main_synth_filter > set_audio_main_synth_filter) {				
				audio_main_synth_filter -= fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_main_synth_filter < set_audio_main_synth_filter - 1f && 
			    audio_main_synth_filter > set_audio_main_synth_filter + 1f) {
				audio_main_synth_filter = set_audio_main_synth_filter;
			}
		}

		//---

		if (audio_bass1_filter != set_audio_bass1_filter) {
			
			if (audio_bass1_filter < set_audio_bass1_filter) {	
				audio_bass1_filter += fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_bass1_filter > set_audio_bass1_filter) {		
				audio_bass1_filter -= fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_bass1_filter < set_audio_bass1_filter - 1f &&
			    audio_bass1_filter > set_audio_bass1_filter + 1f) {
				audio_bass1_filter = set_audio_bass1_filter;
			}
		}

		//---

		if (audio_bass2_filter != set_audio_bass2_filter) {
			
			if (audio_bass2_filter < set_audio_bass2_filter) {			
				audio_bass2_filter += fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_bass2_filter > set_audio_bass2_filter) {				
				audio_bass2_filter -= fade_in_main * Time.deltaTime * 500f;
			}
			if (audio_bass2_filter < set_audio_bass2_filter - 1f &&
			    audio_bass2_filter > set_audio_bass2_filter + 1f) {
				audio_bass2_filter = set_audio_bass2_filter;
			}
		}

		//---

		//--- IF MAIN SYNTH DOESNT MATCH 'SET' VALUE ----
		if (audio_main_synth_vol != set_audio_main_synth_vol) {
			// Main synth volume. Rising, it closes a share of the remaining gap each frame
			// (fade_in × deltaTime × gap), so it slows as it nears the target. From -80 to 0 at
			// rate 0.7 and deltaTime 0.02, the first step is 1.12 dB. Falling, it drops by
			// fade_out × deltaTime × multiplier1, and since multiplier1 grows 0.05 a frame, the
			// fade-out speeds up.
			if (audio_main_synth_vol < set_audio_main_synth_vol-1f &&
			    audio_main_synth_vol > set_audio_main_synth_vol+1f) {
				audio_main_synth_vol = set_audio_main_synth_vol;	
				multiplier1 = 0.05f;
			}
			else if (audio_main_synth_vol < set_audio_main_synth_vol) {				
				audio_main_synth_vol += fade_in_main * Time.deltaTime * Mathf.Abs(audio_main_synth_vol - set_audio_main_synth_vol);
				multiplier1 = 0.05f;
			} 
			else if (audio_main_synth_vol > set_audio_main_synth_vol) {
				// Example: at rate 0.7 and deltaTime 0.02, the multiplier reaches 5 after 100
				// frames. The total drop is 0.014 × 0.05 × (1 + 2 + … + 100) ≈ 3.5 dB, and after
				// 200 frames it is about 14 dB.
				audio_main_synth_vol -= fade_out_main * Time.deltaTime * multiplier1;
				multiplier1=multiplier1+0.05f;
			}

		}

		//-------- ALL THE REST ---------//
		if (audio_add_synth1_vol != set_audio_add_synth1_vol) {
			
			// Same ramp as the main synth, but the tests run one after another instead of as
			// else-if. So a rising step that lands above the target is followed by a falling step
			// in the same frame.
			if (audio_add_synth1_vol < set_audio_add_synth1_vol) {				
				audio_add_synth1_vol += fade_in_main * Time.deltaTime * Mathf.Abs(audio_add_synth1_vol - set_audio_add_synth1_vol);
				multiplier2 = 0.05f;
			}
			if (audio_add_synth1_vol > set_audio_add_synth1_vol) {
				audio_add_synth1_vol -= fade_out_main * Time.deltaTime * multiplier2;
				multiplier2=multiplier2+0.05f;
			}
			if (audio_add_synth1_vol < set_audio_add_synth1_vol-1f &&
			    audio_add_synth1_vol > set_audio_add_synth1_vol+1f) {
				audio_add_synth1_vol = set_audio_add_synth1_vol;	
				multiplier2 = 0.05f;
			}
		}
		
		if (audio_add_synth2_vol != set_audio_add_synth2_vol) {
			
			if (audio_add_synth2_vol < set_audio_add_synth2_vol) {			
				audio_add_synth2_vol += fade_in_main * Time.deltaTime * Mathf.Abs(audio_add_synth2_vol - set_audio_add_synth2_vol);
				multiplier3 = 0.05f;
			}
			if (audio_add_synth2_vol > set_audio_add_synth2_vol) {	
				audio_add_synth2_vol -= fade_out_main * Time.deltaTime * multiplier3;
				multiplier3=multiplier3+0.05f;
			}
			if (audio_add_synth2_vol < set_audio_add_synth2_vol-1f &&
			    audio_add_synth2_vol > set_audio_add_synth2_vol+1f) {
				audio_add_synth2_vol = set_audio_add_synth2_vol;	
				multiplier3 = 0.05f;
			}
		}

		
		if (audio_add_synth3_vol != set_audio_add_synth3_vol) {
			
			if (audio_add_synth3_vol < set_audio_add_synth3_vol) {				
				audio_add_synth3_vol += fade_in_main * Time.deltaTime * Mathf.Abs(audio_add_synth3_vol - set_audio_add_synth3_vol);
				multiplier4 = 0.05f;
			}
			if (audio_add_synth3_vol > set_audio_add_synth3_vol) {	
				audio_add_synth3_vol -= fade_out_main * Time.deltaTime * multiplier4;
				multiplier4=multiplier4+0.05f;
			}
			if (audio_add_synth3_vol < set_audio_add_synth3_vol-1f &&
			    audio_add_synth3_vol > set_audio_add_synth3_vol+1f) {
				audio_add_synth3_vol = set_audio_add_synth3_vol;	
				multiplier4 = 0.05f;
			}
		}

		
		if (audio_add_synth4_vol != set_audio_add_synth4_vol) {
			
			if (audio_add_synth4_vol < set_audio_add_synth4_vol) {				
				audio_add_synth4_vol += fade_in_main * Time.deltaTime * Mathf.Abs(audio_add_synth4_vol - set_audio_add_synth4_vol);
				multiplier5 = 0.05f;
			}
			if (audio_add_synth4_vol > set_audio_add_synth4_vol) {	
				audio_add_synth4_vol -= fade_out_main * Time.deltaTime * multiplier5;
				multiplier5=multiplier5+0.05f;
			}
			if (audio_add_synth4_vol < set_audio_add_synth4_vol-1f &&
			    audio_add_synth4_vol > set_audio_add_synth4_vol+1f) {
				audio_add_synth4_vol = set_audio_add_synth4_vol;
				multiplier5 = 0.05f;
			}
		}

		
		// Bass and percussion volumes follow the same pattern, using multiplier6 to multiplier9.
		if (audio_bass1_vol != set_audio_bass1_vol) {
			
			if (audio_bass1_vol < set_audio_bass1_vol) {			
				audio_bass1_vol += fade_in_main * Time.deltaTime * Mathf.Abs(audio_bass1_vol - set_audio_bass1_vol);
				multiplier6 = 0.05f;
			}
			if (audio_bass1_vol > set_audio_bass1_vol) {		
				audio_bass1_vol -= fade_out_main * Time.deltaTime * multiplier6;
				multiplier6=multiplier6+0.05f;
			}
			if (audio_bass1_vol < set_audio_bass1_vol-1f &&
			    audio_bass1_vol > set_audio_bass1_vol+1f) {
				audio_bass1_vol = set_audio_bass1_vol;	
				multiplier6 = 0.05f;
			}
		}

		
		if (audio_bass2_vol != set_audio_bass2_vol) {
			
			if (audio_bass2_vol < set_audio_bass2_vol) {				
				audio_bass2_vol += fade_in_main * Time.deltaTime * Mathf.Abs(audio_bass2_vol - set_audio_bass2_vol);
				multiplier7 = 0.05f;
			}
			if (audio_bass2_vol > set_audio_bass2_vol) {
				audio_bass2_vol -= fade_out_main * Time.deltaTime * multiplier7;
				multiplier7=multiplier7+0.05f;
			}
			if (audio_bass2_vol < set_audio_bass2_vol-1f &&
			    audio_bass2_vol > set_audio_bass2_vol+1f) {
				audio_bass2_vol = set_audio_bass2_vol;
				multiplier7 = 0.05f;
			}
		}
		
		if (audio_percs1_vol != set_audio_percs1_vol) {
			
			if (audio_percs1_vol < set_audio_percs1_vol) {			
				audio_percs1_vol += fade_in_main * Time.deltaTime * Mathf.Abs(audio_percs1_vol - set_audio_percs1_vol);
				multiplier8 = 0.05f;
			}
			if (audio_percs1_vol > set_audio_percs1_vol) {	
				audio_percs1_vol -= fade_out_main * Time.deltaTime * multiplier8;
				multiplier8=multiplier8+0.05f;
			}
			if (audio_percs1_vol < set_audio_percs1_vol-1f &&
			    audio_percs1_vol > set_audio_percs1_vol+1f) {
				audio_percs1_vol = set_audio_percs1_vol;	
				multiplier8 = 0.05f;
			}
		}

		
		if (audio_percs2_vol != set_audio_percs2_vol) {
			
			if (audio_percs2_vol < set_audio_percs2_vol) {				
				audio_percs2_vol += fade_in_main * Time.deltaTime * Mathf.Abs(audio_percs2_vol - set_audio_percs2_vol);
				multiplier9 = 0.05f;
			}
			if (audio_percs2_vol > set_audio_percs2_vol) {	
				audio_percs2_vol -= fade_out_main * Time.deltaTime * multiplier9;
				multiplier9=multiplier9+0.05f;
			}
			if (audio_percs2_vol < set_audio_percs2_vol-1f &&
			    audio_percs2_vol > set_audio_percs2_vol+1f) {
				audio_percs2_vol = set_audio_percs2_vol;
				multiplier9 = 0.05f;
			}
		}

		//--- FLANGERS ---


		if (audio_main_synth_flange != set_audio_main_synth_flange) {
		
			// Flange and distortion ramp linearly: up at fade_in × 0.2 per second and down at
			// fade_out × 0.2 per second. At rate 0.7 that is 0.14 per second, so a change of 1.0
			// takes about 7 s. The main synth uses else-if, while the other stems run both
			// direction tests every frame.
			if (audio_main_synth_flange < set_audio_main_synth_flange - 0.1f &&
			    audio_main_synth_flange > set_audio_main_synth_flange + 0.1f) {
				audio_main_synth_flange = set_audio_main_synth_flange;		
			}
			else if (audio_main_synth_flange < set_audio_main_synth_flange) {				
				audio_main_synth_flange += fade_in_main * Time.deltaTime * 0.2f;
			} else if (audio_main_synth_flange > set_audio_main_synth_flange) {
				audio_main_synth_flange -= fade_out_main * Time.deltaTime * 0.2f;
			}
			
		}


		if (audio_add_synth1_flange != set_audio_add_synth1_flange) {
			
			if (audio_add_synth1_flange < set_audio_add_synth1_flange) {				
				audio_add_synth1_flange += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth1_flange > set_audio_add_synth1_flange) {
				
				audio_add_synth1_flange -= fade_out_main * Time.deltaTime * 0.2f;
				
			}
			
			if (audio_add_synth1_flange < set_audio_add_synth1_flange - 0.1f &&
			    audio_add_synth1_flange > set_audio_add_synth1_flange + 0.1f) {
				audio_add_synth1_flange = set_audio_add_synth1_flange;
			}
		}


		if (audio_add_synth2_flange != set_audio_add_synth2_flange) {
			
			if (audio_add_synth2_flange < set_audio_add_synth2_flange) {				
				audio_add_synth2_flange += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth2_flange > set_audio_add_synth2_flange) {				
				audio_add_synth2_flange -= fade_out_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth2_flange < set_audio_add_synth2_flange - 0.1f &&
			    audio_add_synth2_flange > set_audio_add_synth2_flange + 0.1f) {
				audio_add_synth2_flange = set_audio_add_synth2_flange;
			}
		}


		if (audio_add_synth3_flange != set_audio_add_synth3_flange) {
			if (audio_add_synth3_flange < set_audio_add_synth3_flange) {
				audio_add_synth3_flange += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth3_flange > set_audio_add_synth3_flange) {				
				audio_add_synth3_flange -= fade_out_main * Time.deltaTime * 0.2f;
				
			}
			if (audio_add_synth3_flange < set_audio_add_synth3_flange - 0.1f &&
			    audio_add_synth3_flange > set_audio_add_synth3_flange + 0.1f) {
				audio_add_synth3_flange = set_audio_add_synth3_flange;
			}
		}


		if (audio_add_synth4_flange != set_audio_add_synth4_flange) {
			
			if (audio_add_synth4_flange < set_audio_add_synth4_flange) {				
				audio_add_synth4_flange += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth4_flange > set_audio_add_synth4_flange) {				
				audio_add_synth4_flange -= fade_out_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth4_flange < set_audio_add_synth4_flange - 0.1f &&
			    audio_add_synth4_flange > set_audio_add_synth4_flange + 0.1f) {
				audio_add_synth4_flange = set_audio_add_synth4_flange;
			}
		}


		if (audio_bass1_flange != set_audio_bass1_flange) {
			
			if (audio_bass1_flange < set_audio_bass1_flange) {				
				audio_bass1_flange += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_bass1_flange > set_audio_bass1_flange) {				
				audio_bass1_flange -= fade_out_main * Time.deltaTime * 0.2f;
				
			}
			if (audio_bass1_flange < set_audio_bass1_flange - 0.1f &&
			    audio_bass1_flange > set_audio_bass1_flange + 0.1f) {
				audio_bass1_flange = set_audio_bass1_flange;
			}
		}


		if (audio_bass2_flange != set_audio_bass2_flange) {
			
			if (audio_bass2_flange < set_audio_bass2_flange) {				
				audio_bass2_flange += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_bass2_flange > set_audio_bass2_flange) {				
				audio_bass2_flange -= fade_out_main * Time.deltaTime * 0.2f;
			}
			if (audio_bass2_flange < set_audio_bass2_flange - 0.1f &&
			    audio_bass2_flange > set_audio_bass2_flange + 0.1f) {
				audio_bass2_flange = set_audio_bass2_flange;
			}
		}


		if (audio_percs1_flange != set_audio_percs1_flange) {
			
			if (audio_percs1_flange < set_audio_percs1_flange) {			
				audio_percs1_flange += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_percs1_flange > set_audio_percs1_flange) {				
				audio_percs1_flange -= fade_out_main * Time.deltaTime * 0.2f;
			}
			if (audio_percs1_flange < set_audio_percs1_flange - 0.1f &&
			    audio_percs1_flange > set_audio_percs1_flange + 0.1f) {
				audio_percs1_flange = set_audio_percs1_flange;
			}
		}


		if (audio_percs2_flange != set_audio_percs2_flange) {
			if (audio_percs2_flange < set_audio_percs2_flange) {			
				audio_percs2_flange += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_percs2_flange > set_audio_percs2_flange) {				
				audio_percs2_flange -= fade_out_main * Time.deltaTime * 0.2f;
			}
			if (audio_percs2_flange < set_audio_percs2_flange - 0.1f &&
			    audio_percs2_flange > set_audio_percs2_flange + 0.1f) {
				audio_percs2_flange = set_audio_percs2_flange;
			}
		}

		//--- DISTO ---


		if (audio_main_synth_disto != set_audio_main_synth_disto) {
			
			// Distortion uses the same linear rates and test order as the flanger block above.
			if (audio_main_synth_disto < set_audio_main_synth_disto - 0.1f &&
			    audio_main_synth_disto > set_audio_main_synth_disto + 0.1f) {
				audio_main_synth_disto = set_audio_main_synth_disto;		
			}
			else if (audio_main_synth_disto < set_audio_main_synth_disto) {				
				audio_main_synth_disto += fade_in_main * Time.deltaTime * 0.2f;
			} else if (audio_main_synth_disto > set_audio_main_synth_disto) {				
				audio_main_synth_disto -= fade_out_main * Time.deltaTime * 0.2f;
			}
			
		}


		if (audio_add_synth1_disto != set_audio_add_synth1_disto) {
			
			if (audio_add_synth1_disto < set_audio_add_synth1_disto) {				
				audio_add_synth1_disto += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth1_disto > set_audio_add_synth1_disto) {					
				audio_add_synth1_disto -= fade_out_main * Time.deltaTime * 0.2f;
				
			}
			
			if (audio_add_synth1_disto < set_audio_add_synth1_disto - 0.1f &&
			    audio_add_synth1_disto > set_audio_add_synth1_disto + 0.1f) {
				audio_add_synth1_disto = set_audio_add_synth1_disto;
			}
		}


		if (audio_add_synth2_disto != set_audio_add_synth2_disto) {
			
			if (audio_add_synth2_disto < set_audio_add_synth2_disto) {				
				audio_add_synth2_disto += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth2_disto > set_audio_add_synth2_disto) {				
				audio_add_synth2_disto -= fade_out_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth2_disto < set_audio_add_synth2_disto - 0.1f &&
			    audio_add_synth2_disto > set_audio_add_synth2_disto + 0.1f) {
				audio_add_synth2_disto = set_audio_add_synth2_disto;
			}
		}


		if (audio_add_synth3_disto != set_audio_add_synth3_disto) {
			if (audio_add_synth3_disto < set_audio_add_synth3_disto) {
				audio_add_synth3_disto += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth3_disto > set_audio_add_synth3_disto) {				
				audio_add_synth3_disto -= fade_out_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth3_disto < set_audio_add_synth3_disto - 0.1f &&
			    audio_add_synth3_disto > set_audio_add_synth3_disto + 0.1f) {
				audio_add_synth3_disto = set_audio_add_synth3_disto;
			}
		}
		
		
		if (audio_add_synth4_disto != set_audio_add_synth4_disto) {
			
			if (audio_add_synth4_disto < set_audio_add_synth4_disto) {				
				audio_add_synth4_disto += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_add_synth4_disto > set_audio_add_synth4_disto) {				
				audio_add_synth4_disto -= fade_out_main * Time.deltaTime * 0.2f;
				
			}
			if (audio_add_synth4_disto < set_audio_add_synth4_disto - 0.1f &&
			    audio_add_synth4_disto > set_audio_add_synth4_disto + 0.1f) {
				audio_add_synth4_disto = set_audio_add_synth4_disto;
			}
		}
		
		
		if (audio_bass1_disto != set_audio_bass1_disto) {
			
			if (audio_bass1_disto < set_audio_bass1_disto) {
				audio_bass1_disto += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_bass1_disto > set_audio_bass1_disto) {					
				audio_bass1_disto -= fade_out_main * Time.deltaTime * 0.2f;
				
			}
			if (audio_bass1_disto < set_audio_bass1_disto - 0.1f &&
			    audio_bass1_disto > set_audio_bass1_disto + 0.1f) {
				audio_bass1_disto = set_audio_bass1_disto;
			}

		}
		
		
		if (audio_bass2_disto != set_audio_bass2_disto) {
			
			if (audio_bass2_disto < set_audio_bass2_disto) {				
				audio_bass2_disto += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_bass2_disto > set_audio_bass2_disto) {				
				audio_bass2_disto -= fade_out_main * Time.deltaTime * 0.2f;
			}
			if (audio_bass2_disto < set_audio_bass2_disto - 0.1f &&
			    audio_bass2_disto > set_audio_bass2_disto + 0.1f) {
				audio_bass2_disto = set_audio_bass2_disto;
			}
		}
		
		
		if (audio_percs1_disto != set_audio_percs1_disto) {
			
			if (audio_percs1_disto < set_audio_percs1_disto) {				
				audio_percs1_disto += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_percs1_disto > set_audio_percs1_disto) {						
				audio_percs1_disto -= fade_out_main * Time.deltaTime * 0.2f;
			}
			if (audio_percs1_disto < set_audio_percs1_disto - 0.1f &&
			    audio_percs1_disto > set_audio_percs1_disto + 0.1f) {
				audio_percs1_disto = set_audio_percs1_disto;
			}
		}
		
		
		if (audio_percs2_disto != set_audio_percs2_disto) {
			if (audio_percs2_disto < set_audio_percs2_disto) {				
				audio_percs2_disto += fade_in_main * Time.deltaTime * 0.2f;
			}
			if (audio_percs2_disto > set_audio_percs2_disto) {				
				audio_percs2_disto -= fade_out_main * Time.deltaTime * 0.2f;
			}
			if (audio_percs2_disto < set_audio_percs2_disto - 0.1f &&
			    audio_percs2_disto > set_audio_percs2_disto + 0.1f) {
				audio_percs2_disto = set_audio_percs2_disto;
			}
		}


		}//end of setVolumes



	/// <summary>
	/// Runs once per start from Update. It scales bpm and the pitch of all ten sources by the same
	/// factor, so the bar clock keeps pace with playback. Fast divides by 0.9375 (≈138.7 bpm, pitch
	/// ≈1.067, bar ≈1.731 s); slow multiplies (≈121.9 bpm, pitch 0.9375, bar ≈1.969 s). Normal is
	/// checked last and wins if several are true. With none true, bpm and pitch keep their previous
	/// values.
	/// </summary>
	void Pitch_Set(){


		//- PITCH - (fast, normal, slow)
		if (fast == true) {
			bpm = default_bpm / 0.9375f;
			
			audio_main_synth.pitch = default_pitch / 0.9375f;
			
			audio_add_synth1.pitch = default_pitch / 0.9375f;
			audio_add_synth2.pitch = default_pitch / 0.9375f;
			audio_add_synth3.pitch = default_pitch / 0.9375f;
			audio_add_synth4.pitch = default_pitch / 0.9375f;
			
			audio_bass1.pitch = default_pitch / 0.9375f;
			audio_bass2.pitch = default_pitch / 0.9375f;
			
			audio_percs1.pitch = default_pitch / 0.9375f;
			audio_percs2.pitch = default_pitch / 0.9375f;
			
			audio_crash.pitch = default_pitch / 0.9375f;
		}

		if (slow == true) {
			bpm = default_bpm * 0.9375f;
			
			audio_main_synth.pitch = default_pitch * 0.9375f;
			
			audio_add_synth1.pitch = default_pitch * 0.9375f;
			audio_add_synth2.pitch = default_pitch * 0.9375f;
			audio_add_synth3.pitch = default_pitch * 0.9375f;
			audio_add_synth4.pitch = default_pitch * 0.9375f;
			
			audio_bass1.pitch = default_pitch * 0.9375f;
			audio_bass2.pitch = default_pitch * 0.9375f;
			
			audio_percs1.pitch = default_pitch * 0.9375f;
			audio_percs2.pitch = default_pitch * 0.9375f;
			
			audio_crash.pitch = default_pitch * 0.9375f;
		}

		if (normal == true) {
			bpm = default_bpm;
			
			audio_main_synth.pitch = default_pitch;
			
			audio_add_synth1.pitch = default_pitch;
			audio_add_synth2.pitch = default_pitch;
			audio_add_synth3.pitch = default_pitch;
			audio_add_synth4.pitch = default_pitch;
			
			audio_bass1.pitch = default_pitch;
			audio_bass2.pitch = default_pitch;
			
			audio_percs1.pitch = default_pitch;
			audio_percs2.pitch = default_pitch;
			
			audio_crash.pitch = default_pitch;
		}
	}//end of pitch_set



	//--- CALCULTE DISTANCE TO PLAYER FROM CLOSES ENEMY
	void CheckDistanceToTrigger () {

		// Unity's bool test on an Object is false when Player is unassigned or destroyed, and then
		// nothing here changes.
		if (Player)
		{	

			// Vector3.Distance gives world units, which are compared directly against the trigger
			// thresholds.
			if (Enemy1 != null) {		

				distance1 = Vector3.Distance(Player.position,Enemy1.position);
				
			}

			if(Enemy2 != null) {				

				distance2 = Vector3.Distance(Player.position,Enemy2.position);

			}
			
			if(Enemy3 != null) {
		
				distance3 = Vector3.Distance(Player.position,Enemy3.position);

			}
		
			if(Enemy4 != null) {

				distance4 = Vector3.Distance(Player.position,Enemy4.position);

			}
			
			//DONT RMOVE THIS
			if (Enemy1 == null) {			
				// An absent enemy gets 5000, far beyond the default thresholds, so it never counts
				// as nearest. With all four absent, nearest_enemy is 5000 and the quietest band
				// applies.
				distance1 = 5000;			
			}
			
			if (Enemy2 == null) {			
				distance2 = 5000;			
			}
			
			if (Enemy3 == null) {			
				distance3 = 5000;			
			}
			
			if (Enemy4 == null) {			
				distance4 = 5000;			
			}

			//NEW BEGIN
			float[] distances = {distance1, distance2, distance3, distance4};

			// Sorting a fresh four-element copy puts the minimum at index 0. For example, 42,
			// 5000, 17 and 88 gives 17.
			Array.Sort (distances);

			nearest_enemy = distances [0];

			//NEW END
		}
	}//end of calc Distance








	/// <summary>
	/// Maps nearest_enemy to one target volume for all nine stems. With the default thresholds:
	/// above 90 gives -30 dB, 70–90 gives -22, 50–70 gives -15, 30–50 gives -8, and 30 or less
	/// gives 0 dB. Upper bounds are inclusive, so exactly 50 gives -8. SetVolumes then replaces the
	/// target with -80 for any stem whose flag is false.
	/// </summary>
	void DetermineAudioMood(){


		if(nearest_enemy > trigger_ambiant) {
			set_audio_main_synth_vol = -30f;

			set_audio_add_synth1_vol = -30f;
			set_audio_add_synth2_vol = -30f;
			set_audio_add_synth3_vol = -30f;
			set_audio_add_synth4_vol = -30f;

			set_audio_bass1_vol = -30f;
			set_audio_bass2_vol = -30f;

			set_audio_percs1_vol = -30f;
			set_audio_percs2_vol = -30f;


		} else if (nearest_enemy <= trigger_ambiant && nearest_enemy > trigger_softer) {
			set_audio_main_synth_vol = -22f;

			set_audio_add_synth1_vol = -22f;
			set_audio_add_synth2_vol = -22f;
			set_audio_add_synth3_vol = -22f;
			set_audio_add_synth4_vol = -22f;

			set_audio_bass1_vol = -22f;
			set_audio_bass2_vol = -22f;

			set_audio_percs1_vol = -22f;
			set_audio_percs2_vol = -22f;

		} else if (nearest_enemy <= trigger_softer && nearest_enemy > trigger_soft) {
			set_audio_main_synth_vol = -15f;

			set_audio_add_synth1_vol = -15f;
			set_audio_add_synth2_vol = -15f;
			set_audio_add_synth3_vol = -15f;
			set_audio_add_synth4_vol = -15f;
			
			set_audio_bass1_vol = -15f;
			set_audio_bass2_vol = -15f;

			set_audio_percs1_vol = -15f;
			set_audio_percs2_vol = -15f;

		} else if (nearest_enemy <= trigger_soft && nearest_enemy > trigger_med) {
			set_audio_main_synth_vol = -8f;

			set_audio_add_synth1_vol = -8f;
			set_audio_add_synth2_vol = -8f;
			set_audio_add_synth3_vol = -8f;
			set_audio_add_synth4_vol = -8f;
			
			set_audio_bass1_vol = -8f;
			set_audio_bass2_vol = -8f;

			set_audio_percs1_vol = -8f;
			set_audio_percs2_vol = -8f;

		} else if (nearest_enemy <= trigger_med) {
			set_audio_main_synth_vol = 0f;

			set_audio_add_synth1_vol = 0f;
			set_audio_add_synth2_vol = 0f;
			set_audio_add_synth3_vol = 0f;
			set_audio_add_synth4_vol = 0f;
			
			set_audio_bass1_vol = 0f;
			set_audio_bass2_vol = 0f;

			set_audio_percs1_vol = 0f;
			set_audio_percs2_vol = 0f;


		}
	}





	//--- ON CLICK EVENTS ---//
	public void Reset_onClick(){
		// Only raises the flag. Update or orchestral_Play performs the reset on a later frame.
		reset = true;
	}

	/// <summary>
	/// Stem buttons act through SetVolumes on the next frame. True lets the stem ramp toward its
	/// target, and false sends it toward -80 dB; the source itself keeps playing either way.
	/// </summary>
	public void Main_synth_onClick(){
		Main_synth = true;
	}

	public void Main_synth_Stop_onClick(){
		Main_synth = false;
		
	}



	public void Add_synth1_onClick(){
		Add_synth1 = true;
		
	}

	public void Add_synth1_Stop_onClick(){
		Add_synth1 = false;
		
	}



	public void Add_synth2_onClick(){
		Add_synth2 = true;
		
	}

	public void Add_synth2_Stop_onClick(){
		Add_synth2 = false;
		
	}



	public void Add_synth3_onClick(){
		Add_synth3 = true;
		
	}

	public void Add_synth3_Stop_onClick(){
		Add_synth3 = false;
		
	}



	public void Add_synth4_onClick(){
		Add_synth4 = true;
		
	}

	public void Add_synth4_Stop_onClick(){
		Add_synth4 = false;
		
	}



	public void Bass1_onClick(){
		Bass1 = true;
		
	}

	public void Bass1_Stop_onClick(){
		Bass1 = false;
		
	}



	public void Bass2_onClick(){
		Bass2 = true;
		
	}

	public void Bass2_Stop_onClick(){
		Bass2 = false;
		
	}



	public void Percs1_onClick(){
		Percs1 = true;		
	}	
	
	public void Percs1_Stop_onClick(){
		Percs1 = false;
		
	}

	

	public void Percs2_onClick(){
		Percs2 = true;
		
	}	
	
	public void Percs2_Stop_onClick(){
		Percs2 = false;
		
	}



	/// <summary>
	/// Tempo buttons keep exactly one of fast, normal and slow true. Pitch_Set reads the choice
	/// only at the next start, so a change has no effect on music already running.
	/// </summary>
	public void Fast_onClick(){
		fast = true;
		normal = false;
		slow = false;
	}

	public void Normal_onClick(){
		fast = false;
		normal = true;
		slow = false;
	}
	public void Slow_onClick(){
		fast = false;
		normal = false;
		slow = true;
	}



	/// <summary>
	/// Fade buttons keep exactly one fade flag true. SetVolumes picks up the new rates on its next
	/// call, including for ramps already under way.
	/// </summary>
	public void Fade_Fast_onClick(){
		fade_fast = true;
		fade_normal = false;
		fade_slow = false;
	}
	
	public void Fade_Normal_onClick(){
		fade_fast = false;
		fade_normal = true;
		fade_slow = false;
	}

	public void Fade_Slow_onClick(){
		fade_fast = false;
		fade_normal = false;
		fade_slow = true;
	}

	
}
