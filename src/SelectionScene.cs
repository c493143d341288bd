/*
 * Level select with a lift. At start the doors open and enable the two buttons. ButtonForLift
 * records the level, closes the doors, and raises the camera and lift. Update then grows a loading
 * bar and loads the scene for that level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class SelectionScene : MonoBehaviour {

	public static int currentaddnumber=0;
	public GameObject door1;

	public GameObject door2;

	public GameObject Lift;

	public GameObject LiftButton1;
	public GameObject LiftButton2;
	private bool isOk;
	public GameObject FillingBar;
	public GameObject LoadingBg;
	// Use this for initialization
	void Start () {
		Camera.main.aspect = 1.5f;
		InitialSetting ();
	}

	void InitialSetting()
	{
	
		Lift.transform.position = new Vector3 (0.25f, 2.67f, 0f);
		door1.transform.DOLocalMoveX (-2.041f, 1);
		// Buttons come on only after the doors finish opening, so a level cannot be picked
		// mid-animation.
		door2.transform.DOLocalMoveX (2.481f, 1).OnComplete (() => {
			LiftButton1.GetComponent<Button>().enabled = true;
			LiftButton2.GetComponent<Button>().enabled = true;

		});
	}

	public void ButtonForLift(int level)
	{
            // Camera movement is switched off so the tween below alone controls the camera.
            Camera.main.GetComponent<CameraMovement_j> ().enabled = false;
            GameManager.Instance.lv = level;
            LiftButton1.GetComponent<Button> ().enabled = false;
            LiftButton2.GetComponent<Button> ().enabled = false;
            door1.transform.DOLocalMoveX (-0.508f, 1).SetDelay(0.5f);
            // Each step waits for the previous one: a 0.5 s delay, a one-second door close, then a
            // three-second rise of the camera by 6 units and of the lift. Only then does isOk
            // start the bar.
            door2.transform.DOLocalMoveX (0.92f, 1).SetDelay(0.5f).OnComplete(() => {
                Camera.main.transform.DOLocalMove (new Vector3 (Camera.main.transform.position.x, Camera.main.transform.position.y + 6, -10), 3);
                Lift.SetActive (true);
                Lift.transform.DOLocalMoveY (6.96f, 3).OnComplete (() => {
					isOk=true;

            	});
            });
	}



	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			// Escape returns to scene 0 only while no loading is running.
			if(isOk == false)
			{
				SceneManager.LoadScene (0);

			}
			
		}

		if (isOk) {
			LoadingBg.SetActive(true);
			// Width grows by 2 units per second, so going from width 0 to 9.6 takes 4.8 s.
			if (FillingBar.GetComponent<SpriteRenderer> ().size.x <9.6f) {
				FillingBar.GetComponent<SpriteRenderer> ().size = new Vector2 (FillingBar.GetComponent<SpriteRenderer> ().size.x + 2 * Time.deltaTime, FillingBar.GetComponent<SpriteRenderer> ().size.y);
			} else {
				// Cleared first so the load below runs once; levels other than 1 and 2 load no
				// scene.
				isOk = false;
			
			

				if(GameManager.Instance.lv==1)
				{
					SceneManager.LoadScene(2);
				}
				else if(GameManager.Instance.lv==2)
				{
					SceneManager.LoadScene(6);
				}

			

			}
		}
	}
}
