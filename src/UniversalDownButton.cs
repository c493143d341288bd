/*
 * One script shared by many scene objects. OnMouseDown picks its behaviour from the GameObject's
 * name, and each branch drives the generic light1..light4 references, the LiftOnOffButton sprites
 * and the Drumy audio source. counter is per-instance cycling state, while
 * GameManager.Instance.count carries a choice from the Arrow objects to StartBtn. Previousbtn
 * saves state, then sets GameManager.Instance.lv by scene and button and loads build index 10.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class UniversalDownButton : MonoBehaviour
{
	public GameObject light1;
	public GameObject light2;
	public GameObject light3;
	public GameObject light4;
	public List<Sprite> LiftOnOffButton = new List<Sprite>();
	public List<Sprite> CharactersFaces = new List<Sprite>();
	public List<AudioClip> tvsounds = new List<AudioClip>();
	public AudioSource Drumy;
	/// <summary>
	/// Each named branch wraps this per-instance counter to its own range. Sprite lists must cover
	/// every index that range reaches.
	/// </summary>
	int counter;
	/// <summary>
	/// Used only by thumbScanner. It runs 1..8 and then wraps to 0, so CharactersFaces needs at
	/// least nine entries.
	/// </summary>
	int charactercounts=0;
	void Start()
	{
	}

	/// <summary>
	/// The name checks are separate ifs, not else-ifs. Renaming an object in the scene takes it out
	/// of every branch.
	/// </summary>
	private void OnMouseDown()
	{
		
		
		// Both lights follow light1's state, so the two lights stay in step once they start
		// together.
		if (gameObject.name == "OnOff")
		{
			Drumy.Play();
			if (light1.activeSelf == true)
			{
				light1.SetActive(false);light2.SetActive(false);
			}

			else
			{
				light1.SetActive(true);light2.SetActive(true);
			}
			
		}
		
		
		if (gameObject.name == "LiftButton")
		{
			// The collider stays off until light2's tween ends (0.5 s delay plus 1 s move), which
			// blocks clicks during the slide.
			GetComponent<PolygonCollider2D>().enabled = false;
			Drumy.Play();
			// counter runs 1, 2, 1, 2. On the third click it reaches 3 and wraps to 1. Sprite
			// index 0 is not used here.
			counter++;
			if (counter>2)
			{
				counter = 1;
			}
			if (counter == 1)
			{
				GetComponent<SpriteRenderer>().sprite = LiftOnOffButton[1];
				light1.transform.DOLocalMoveX(6.455f, 1f).SetDelay(0.5f);
				light2.transform.DOLocalMoveX(3.123f, 1f).SetDelay(0.5f).OnComplete(() =>
				{
					GetComponent<PolygonCollider2D>().enabled = true;
					
				});
			}
			else if(counter == 2)
			{
				GetComponent<SpriteRenderer>().sprite = LiftOnOffButton[2];
				light1.transform.DOLocalMoveX(5.348f, 1f).SetDelay(0.5f);
				light2.transform.DOLocalMoveX(4.23f, 1f).SetDelay(0.5f).OnComplete(() =>
				{
					GetComponent<PolygonCollider2D>().enabled = true;
				
				});
			}
		
		}
		// Same two-state slide as LiftButton, with different targets and the sprite order swapped.
		if (gameObject.name == "LiftButton1")
		{
			GetComponent<PolygonCollider2D>().enabled = false;
			Drumy.Play();
			counter++;
			if (counter>2)
			{
				counter = 1;
			}
			if (counter == 1)
			{
				GetComponent<SpriteRenderer>().sprite = LiftOnOffButton[2];
				light1.transform.DOLocalMoveX(7.05f, 1f).SetDelay(0.5f);
				light2.transform.DOLocalMoveX(3.75f, 1f).SetDelay(0.5f).OnComplete(() =>
				{
					GetComponent<PolygonCollider2D>().enabled = true;
					
				});
			}
			else if(counter == 2)
			{
				GetComponent<SpriteRenderer>().sprite = LiftOnOffButton[1];
				light1.transform.DOLocalMoveX(6.044f, 1f).SetDelay(0.5f);
				light2.transform.DOLocalMoveX(4.926f, 1f).SetDelay(0.5f).OnComplete(() =>
				{
					GetComponent<PolygonCollider2D>().enabled = true;
				
				});
			}
		
		}
		if (gameObject.name == "BlindsonOFF")
		{
			Drumy.Play();
			if (light1.activeSelf == true)
			{
				light1.SetActive(false);
			}

			else
			{
				light1.SetActive(true);
			}
			
		}	
		if (gameObject.name == "Blind")
		{
			GetComponent<PolygonCollider2D>().enabled = false;
			Drumy.Play();
			// This is an exact float compare. A y scale of exactly 1 shrinks to 0.2, and any other
			// value grows back to 1.
			if(light1.transform.localScale.y==1f)
			{
				
				light1.transform.DOScaleY(0.2f,.5f).OnComplete(() =>
				{
					GetComponent<PolygonCollider2D>().enabled = true;
				});
			}
			else
			{
				light1.transform.DOScaleY(1f,.5f).OnComplete(() =>
				{
					GetComponent<PolygonCollider2D>().enabled = true;
				});
			}
		}
		// counter runs 1, 2, 0. The third click reaches 3 and wraps to 0, so LiftOnOffButton needs
		// indices 0..2.
		if (gameObject.name == "ProjectorOnOff")
		{
			
			light1.SetActive(true);
			light2.SetActive(true);
				counter++;
			if (counter>2)
			{
				counter = 0;
			}
			light2.GetComponent<SpriteRenderer>().sprite = LiftOnOffButton[counter];

		}
		
		if(gameObject.name == "ac")
		{
			// Child 1's active state follows child 0's particle system, which is toggled by
			// whether it is playing.
			if (!gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().isPlaying)
			{
				gameObject.transform.GetChild(1).gameObject.SetActive(true);
				gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Play();
			}
			else
			{
				gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Stop();
				gameObject.transform.GetChild(1).gameObject.SetActive(false);
			}
		}
		if(gameObject.name == "WaterTank")
		{
			if (!gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().isPlaying)
			{
				gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Play();
				gameObject.transform.GetChild(1).gameObject.GetComponent<ParticleSystem>().Play();
			}
			else
			{
				gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Stop();
				gameObject.transform.GetChild(1).gameObject.GetComponent<ParticleSystem>().Stop();
			}
		}
		if(gameObject.name == "Juicer")
		{
			if (!gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().isPlaying)
			{
				gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Play();
			}
			else
			{
				gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Stop();
			}
		}
		if(gameObject.name == "FrontBack")
		{
			// Child 0 moves to local y 0.5 in 0.5 s, then to 1.03 in 1 s. The collider is not
			// disabled, so repeat clicks start new tweens.
			gameObject.transform.GetChild(0).gameObject.transform.DOLocalMoveY(0.5f, 0.5f).OnComplete(() =>// move front
					{
						gameObject.transform.GetChild(0).gameObject.transform.DOLocalMoveY(1.03f, 1f).OnComplete(() =>
						{
							
			});
					});
			
		}
		if(gameObject.name == "RunningMachine")
		{
			if (!gameObject.GetComponent<Animator>().enabled)
			{
				gameObject.GetComponent<Animator>().enabled = true;

			}
			else
			{
				gameObject.GetComponent<Animator>().enabled = false;
			}
		}
		if(gameObject.name == "StudioCamera")
		{
			if (!gameObject.GetComponent<Animator>().enabled)
			{
				gameObject.GetComponent<Animator>().enabled = true;

			}
			else
			{
				gameObject.GetComponent<Animator>().enabled = false;
			}
		}
		if(gameObject.name == "Cams")
		{
			GetComponent<PolygonCollider2D>().enabled = false;
			// Rotates by -41 degrees relative to the current angle, then tweens back to absolute
			// zero rotation before clicks are re-enabled.
			gameObject.transform.DORotate(new Vector3(0, 0, -41), 1,RotateMode.LocalAxisAdd).OnComplete(() =>
				{
					
					gameObject.transform.DORotate(new Vector3(0, 0, 0), 1).OnComplete(() =>
					{
						GetComponent<PolygonCollider2D>().enabled = true;
					});
				});
		}
		if(gameObject.name == "highbalons")
		{
			GetComponent<PolygonCollider2D>().enabled = false;
			// The target is built from world x but applied as local x. The return leg reads the
			// position again after the first tween ends.
			gameObject.transform.DOLocalMoveX(gameObject.transform.position.x+0.5f, 1f).OnComplete(() =>
			{
					
				gameObject.transform.DOLocalMoveX(gameObject.transform.position.x - 0.5f, 1f).OnComplete(() =>
				{
					GetComponent<PolygonCollider2D>().enabled = true;
				});
			});
			
		}
		if (gameObject.name == "clock")
		{
			
			// Drumy plays while the animator runs and stops when it is paused.
			if (GetComponent<Animator>().enabled == false)
			{
				Drumy.Play();
				GetComponent<Animator>().enabled = true;
				
			}
			else
			{
				
				GetComponent<Animator>().enabled = false;
				Drumy.Stop();
				
			}
		}
		if (gameObject.name == "LightOn")
		{
			Drumy.Play();
			if (light1.activeSelf == true)
			{
				light1.SetActive(false);
			}

			else
			{
				light1.SetActive(true);
			}
			
		
		}
		if (gameObject.name == "Arrow")
		{
		
			// counter runs 1..3 and is published to GameManager.Instance.count for StartBtn. The
			// sprites use indices 1..3.
			counter++;
			print(this.gameObject);
			
			if (counter>3)
			{
				counter = 1;
			}

			GameManager.Instance.count = counter;
			if (counter == 1)
			{
				light1.GetComponent<SpriteRenderer>().sprite=LiftOnOffButton[1];
			}
			 
			else if (counter == 2)
			{
				light1.GetComponent<SpriteRenderer>().sprite=LiftOnOffButton[2];

			}
			else if (counter == 3)
			{
			
				light1.GetComponent<SpriteRenderer>().sprite=LiftOnOffButton[3];
			}
		
			
			
				
		}
		// Four-option variant: counter runs 1..4, so LiftOnOffButton needs index 4.
		if (gameObject.name == "ArrowFordummis")
		{
		
			counter++;
			print(this.gameObject);
			
			if (counter>4)
			{
				counter = 1;
			}

			GameManager.Instance.count = counter;
			if (counter == 1)
			{
				light1.GetComponent<SpriteRenderer>().sprite=LiftOnOffButton[1];
			}
			 
			else if (counter == 2)
			{
				light1.GetComponent<SpriteRenderer>().sprite=LiftOnOffButton[2];

			}
			else if (counter == 3)
			{
			
				light1.GetComponent<SpriteRenderer>().sprite=LiftOnOffButton[3];
			}
			else if (counter == 4)
			{
				light1.GetComponent<SpriteRenderer>().sprite=LiftOnOffButton[4];
			}

		
			
			
				
		}
		if (gameObject.name == "StartBtn")
		{
			// Reads the count left by an Arrow object. Count 1 shows only light1. Counts 2 and 3
			// first stop three audio sources looked up by name, then show light2 or light3. Any
			// other count does nothing.
			if (GameManager.Instance.count == 1)
			{
				light1.SetActive(true);light2.SetActive(false);light3.SetActive(false);
				
				light4.GetComponent<SpriteRenderer>().sprite = LiftOnOffButton[GameManager.Instance.count];
					
			}
			else if (GameManager.Instance.count == 2)
			{
				GameObject.Find("drum").GetComponent<AudioSource>().Stop();
				GameObject.Find("dhol").GetComponent<AudioSource>().Stop();
				GameObject.Find("guitarsound").GetComponent<AudioSource>().Stop();
				light1.SetActive(false);light2.SetActive(true);light3.SetActive(false);
				light4.GetComponent<SpriteRenderer>().sprite = LiftOnOffButton[GameManager.Instance.count];
			}
			else if (GameManager.Instance.count == 3)
			{
				GameObject.Find("drum").GetComponent<AudioSource>().Stop();
				GameObject.Find("dhol").GetComponent<AudioSource>().Stop();
				GameObject.Find("guitarsound").GetComponent<AudioSource>().Stop();
				light1.SetActive(false);light2.SetActive(false);light3.SetActive(true);
				light4.GetComponent<SpriteRenderer>().sprite = LiftOnOffButton[GameManager.Instance.count];
			}
		}
		if (gameObject.name == "door1")
		{
			GetComponent<PolygonCollider2D>().enabled = false;
			// rotation.y is a quaternion component, not an angle. A value of zero or more opens
			// the door by -114 degrees over 1 s; a negative value closes it by +114 degrees in 0.1
			// s.
			if (gameObject.transform.rotation.y >=0)
			{
				gameObject.transform.DORotate(new Vector3(0,-114, 0), 1,RotateMode.LocalAxisAdd).OnComplete(() =>
				{
					GetComponent<PolygonCollider2D>().enabled = true;
					light1.SetActive(true);
					
				});
				

			}
			else
			{
				gameObject.transform.DORotate(new Vector3(-0, 114, 0), 0.1f,RotateMode.LocalAxisAdd).OnComplete(() =>
				{
					GetComponent<PolygonCollider2D>().enabled = true;
					light1.SetActive(false);
				
				});
				
			}
		}
		// The three fish share this branch but each has its own counter. It cycles the animator
		// through the states fish1..fish3.
		if ( gameObject.name == "fish1" || gameObject.name == "fish2" || gameObject.name == "fish3")
		{
			counter++;
			print(this.gameObject);
			
			if (counter>3)
			{
				counter = 1;
			}

			if (counter == 1)
			{
				gameObject.GetComponent<Animator>().Play("fish1");
				
			}
			 
			if (counter == 2)
			{
				gameObject.GetComponent<Animator>().Play("fish2");

			}
			if (counter == 3)
			{
				gameObject.GetComponent<Animator>().Play("fish3");

			}

		}

		if (gameObject.name == "Tv")
		{
			Drumy.Play();
			counter++;
			print(this.gameObject);
			
			if (counter>3)
			{
				counter = 1;
			}
			
			// On the third click child 0 is hidden. Clicks 1 and 2 show it with sprite index 1 or
			// 2.
			if (counter == 3)
			{
				gameObject.transform.GetChild(0).gameObject.SetActive(false);    
			}
			else
			{
				gameObject.transform.GetChild(0).gameObject.SetActive(true);
				gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite=LiftOnOffButton[counter];
			}
			
				
		}
		if (gameObject.name == "ProjectorBtn")
		{
			Drumy.Play();
			if (light1.activeSelf == false)
			{
				light1.SetActive(true);
			}

			else
			{
				light1.SetActive(false);
			}
			
		}
		if (gameObject.name == "MirrorLight")
		{
			
			Drumy.Play();
			if (light1.activeSelf == false)
			{
				light1.SetActive(true);light2.SetActive(false);
			}

			else
			{
				light1.SetActive(false);light2.SetActive(true);
			}
			
		}
		if (gameObject.name == "Drum")
		{
			
			if (!Drumy.isPlaying)
			{
				Drumy.Play();
			}
			else
			{
				Drumy.Stop();

			}
			
		}
		if(gameObject.name == "StudioCamera2")
		{
			Drumy.Play();
		}
		if (gameObject.name == "Blanket")
		{
			light1.GetComponent<BoxCollider2D>().enabled = false;
			light2.GetComponent<BoxCollider2D>().enabled = false;
			// This is an exact compare. At half width, light1 grows to 1 and light2 to the
			// mirrored -1; otherwise both shrink to half. The colliders stay off until light1's
			// tween finishes.
			if (light1.transform.localScale.x == 0.5f)
			{
				
				light2.transform.DOScaleX(-1f,1f);
				light1.transform.DOScaleX(1f,1f).OnComplete(() =>
				{
					light1.GetComponent<BoxCollider2D>().enabled = true;
					light2.GetComponent<BoxCollider2D>().enabled = true;
				});
			}
			else
			{
				
				light2.transform.DOScaleX(-0.5f,1f);
				light1.transform.DOScaleX(0.5f,1f).OnComplete(() =>
				{
					light1.GetComponent<BoxCollider2D>().enabled = true;
					light2.GetComponent<BoxCollider2D>().enabled = true;
				});
			}
		}
		if (gameObject.name == "Printer")
		{
			Drumy.Play();
			// Each click spawns a new, untracked copy of light1 at a fixed world position.
			Instantiate(light1, new Vector3(-13.12f, -0.79f, 0f), Quaternion.identity);
		}
		if (gameObject.name == "thumbScanner")
		{
			counter++;
			charactercounts++;
			if (counter > 2)
			{
				counter = 1;
			}
			if (charactercounts > 8)
			{
				charactercounts = 0;
			}
			Drumy.Play();
			gameObject.GetComponent<SpriteRenderer>().sprite=LiftOnOffButton[counter];
			gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite=CharactersFaces[charactercounts];
		}
		// counter runs 1, 2, 3, 0. Values 0..2 pick a clip from tvsounds, and 3 stops the sound
		// and the particles, which were just started above. Clip 0 first plays on the fourth
		// click.
		if (gameObject.name == "speaker")
		{
			gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Play();
			counter++;
			if (counter > 3)
			{
				counter = 0;
			}
			if (counter <=2)
			{
				Drumy.clip = tvsounds[counter];
				Drumy.Play();
			}
			else if(counter == 3)
			{
				Drumy.Stop();
				gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Stop();
			}
			
			
		}
		if (gameObject.name == "Balloon")
		{
			light1.GetComponent<PolygonCollider2D>().enabled = false;
			light1.SetActive(false);
			light2.GetComponent<ParticleSystem>().Play();
			// Invoke finds step1 by its name string, so renaming step1 stops the balloon coming
			// back after 1.5 s.
			Invoke("step1", 1.5f);
		}
	}

	/// <summary>
	/// Saves state before anything else, so unmatched scene or button combinations still save but
	/// load nothing. In every match, lv picks the target and scene index 10 is loaded
	/// asynchronously.
	/// </summary>
	public void Previousbtn(int buttonNumber)
	{
		
		StateSaverAndLoader.instance.SaveTheState();
		if (SceneManager.GetActiveScene().name == "0.2ITofficeRecepetionScene")
		{
			
			if(buttonNumber == 1)
			{
				
				GameManager.Instance.lv = 5;
				SceneManager.LoadSceneAsync(10);
			}
			if(buttonNumber == 2)
			{
				
				GameManager.Instance.lv = 3;
				SceneManager.LoadSceneAsync(10);
			}

			if(buttonNumber == 3)
			{
				GameManager.Instance.lv = 1;
				SceneManager.LoadSceneAsync(10);
		
			}

			if(buttonNumber == 4)
			{
				GameManager.Instance.lv = 4;
				SceneManager.LoadSceneAsync(10);
		
			}
		}
		else if (SceneManager.GetActiveScene().name == "0.3ConferenceScene")
		{
			
			GameManager.Instance.lv = 2;
			SceneManager.LoadSceneAsync(10);
		}
		else if (SceneManager.GetActiveScene().name == "0.4BossRoomScene")
		{
			
			GameManager.Instance.lv = 2;
			SceneManager.LoadSceneAsync(10);
		}
		else if (SceneManager.GetActiveScene().name == "0.5MainHallScene")
		{
			GameManager.Instance.lv = 2;
			SceneManager.LoadSceneAsync(10);
		}
		
		else if (SceneManager.GetActiveScene().name == "0.6RecepetionScene2")
		{
			
			if (buttonNumber==1)
			{
				GameManager.Instance.lv = 7;
				SceneManager.LoadSceneAsync(10);
				
			}
			if (buttonNumber==2)
			{
				GameManager.Instance.lv = 8;
				SceneManager.LoadSceneAsync(10);
			}
			if (buttonNumber==3)
			{
				GameManager.Instance.lv = 9;
				SceneManager.LoadSceneAsync(10);
			}
			if (buttonNumber==4)
			{
				GameManager.Instance.lv = 1;
				SceneManager.LoadSceneAsync(10);
			}
			
			
		}
		else if (SceneManager.GetActiveScene().name == "0.7TvRoomScene3")
		{
			GameManager.Instance.lv = 6;
			SceneManager.LoadSceneAsync(10);
		}
		else if (SceneManager.GetActiveScene().name == "0.8ChangingRoomScene")
		{
			if (buttonNumber==2)
			{
				GameManager.Instance.lv = 9;
				SceneManager.LoadSceneAsync(10);
			}
			if (buttonNumber==1)
			{
				GameManager.Instance.lv = 6;
				SceneManager.LoadSceneAsync(10);
			}
		}
		else if (SceneManager.GetActiveScene().name == "0.9GymRoomScene")
		{
			GameManager.Instance.lv = 8;
			SceneManager.LoadSceneAsync(10);
		}
		
	}

	/// <summary>
	/// Only reached through the Invoke in the Balloon branch. It restores light1 and its collider.
	/// </summary>
	void step1()
	{
		light1.GetComponent<PolygonCollider2D>().enabled = true;
		light1.SetActive(true);
	}


	public void OnTriggerEnter2D(Collider2D other)
	{
		// When a Pen-tagged object enters the Bin, it is destroyed and CameraMovement_j is allowed
		// to move again.
		if (gameObject.name == "Bin" && other.gameObject.tag == "Pen" )
		{
			CameraMovement_j.stop = false;
			Destroy(other.gameObject);
		}
	}

	
	void Update()
	{
		
	}
}
