/*
 * Drives a character from keyboard and mouse: keys write an Animator integer "moving" and a
 * "battle" mode, and the Vertical and Horizontal axes move and turn it through a
 * CharacterController.
 */
using UnityEngine;

public class MR_ctrl : MonoBehaviour {

	public float speed = 6.0f;
	public float runSpeed = 1.7f;
	public float turnSpeed = 60.0f;
	public float gravity = 20.0f;
	Vector3 moveDirection = Vector3.zero;

	Animator anim;
	private CharacterController controller;
	/// <summary>
	/// Set by keys 2 and 1, it decides whether holding up walks (moving 1, runSpeed 1.0) or runs in
	/// battle stance (moving 2, runSpeed 2.6).
	/// </summary>
	bool battle_state = false;

	void Start () {
		anim = GetComponent<Animator>();
		controller = GetComponent<CharacterController>();

	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKey ("2")) {
			anim.SetInteger ("battle",1);
			battle_state = true;
		}
		if (Input.GetKey ("1")) {
			anim.SetInteger ("battle",0);
			battle_state = false;
		}

		if (Input.GetKey ("up")) {
			if (battle_state == false) {
				anim.SetInteger ("moving",1);
				runSpeed=1.0f;
			} else {
				anim.SetInteger ("moving",2);
				runSpeed=2.6f;
			}
		}
		else{
			anim.SetInteger ("moving",0);
		}

		// These one-shot actions come after the up-key check, so on the frame they fire, their
		// value overwrites the 0, 1 or 2 set above.
		if (Input.GetKeyDown("p")) {
			anim.SetInteger ("moving",8);
		}
		if (Input.GetKeyUp("p")) {
			anim.SetInteger ("moving",9);
		}


		if (Input.GetMouseButtonDown(0)) {
			anim.SetInteger ("moving",3);
		}
		if (Input.GetMouseButtonDown(1)) {
			anim.SetInteger ("moving",4);
		}
		if (Input.GetMouseButtonDown(2)) {
			anim.SetInteger ("moving",5);
		}

		if(Input.GetKeyDown("space")){
			anim.SetInteger ("moving",7);
		}

		if(Input.GetKeyDown("o")){
			anim.SetInteger ("moving",12);
		}

		if(Input.GetKeyDown("i")){
			anim.SetInteger ("moving",13);
		}

		if(Input.GetKeyDown("u")){
			// The int overload excludes its upper bound, so num is 0 or 1, picking state 10 or 11.
			int num = UnityEngine.Random.Range(0, 2);
			if(num == 0){
				anim.SetInteger ("moving",10);
			}
			else{
				anim.SetInteger ("moving",11);
			}

		}
			
			// Velocity is only recomputed on the ground, replacing the accumulated y; while
			// airborne the last velocity carries on and gravity keeps adding downward speed after
			// each Move.
			if (controller.isGrounded) {
				moveDirection = transform.forward * Input.GetAxis ("Vertical") * speed*runSpeed;
			}
			
			float turn = Input.GetAxis("Horizontal");
			transform.Rotate(0, turn * turnSpeed * Time.deltaTime, 0);
			controller.Move(moveDirection * Time.deltaTime);
			moveDirection.y -= gravity * Time.deltaTime;


	}
}
