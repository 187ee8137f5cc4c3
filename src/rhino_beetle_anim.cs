/*
 * Drives the beetle's Animator from the keyboard: Space alternates the Takeoff and Landing
 * triggers, letter keys restart attack, damage and death states, and the Vertical axis feeds the
 * "mv" float.
 */
using UnityEngine;

public class rhino_beetle_anim : MonoBehaviour {

	bool fly = false;
	public Animator anim;
	float mv;

	// Use this for initialization
	void Start () {

		anim = GetComponent<Animator>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// fly starts false, so the first Space press fires Landing and each later press
		// alternates.
		if (Input.GetKeyDown(KeyCode.Space) && fly == true){
			anim.SetTrigger("Takeoff");
			fly = false;
		}		
		else if (Input.GetKeyDown(KeyCode.Space) && fly == false){
			anim.SetTrigger("Landing");
			fly = true;
		}



		if (Input.GetKeyDown("z")){
			// Layer -1 with time 0 restarts the named state from its beginning, even if it is
			// already playing.
			anim.Play("attack_1",-1,0f);
		}

		if (Input.GetKeyDown("x")){
			anim.Play("attack_2",-1,0f);
		}


		if (Input.GetKeyDown("j")){
			anim.Play("take_damage_1",-1,0f);
		}

		if (Input.GetKeyDown("k")){
			anim.Play("take_damage_2",-1,0f);
		}

		if (Input.GetKeyDown("l")){
			anim.Play("take_damage_3",-1,0f);
		}
		
		if (Input.GetKeyDown("u")){
			anim.Play("death_1",-1,0f);
		}

		if (Input.GetKeyDown("i")){
			anim.Play("death_2",-1,0f);
		}		
		
		if (Input.GetKeyDown("o")){
			anim.Play("death_3",-1,0f);
		}

		if (Input.GetKeyDown("p")){
			anim.Play("death_4",-1,0f);
		}

		mv = Input.GetAxis("Vertical");
		anim.SetFloat("mv",mv);

	}
}
