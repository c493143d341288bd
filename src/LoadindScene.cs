/*
 * Loading screen: shows an interstitial ad, then loads the level stored in GameManager.Instance.lv
 * asynchronously while a slider shows progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadindScene : MonoBehaviour
{

	// Use this for initialization
	private bool isOk;
	/// <summary>
	/// Static, so the count survives scene loads and rotates ads. Every fifth load uses
	/// ShowChartboost, other even loads use ShowUnityAd, and odd loads use the Admob interstitial.
	/// For example, loads 1, 2, 5 and 10 give Admob, Unity, Chartboost, Chartboost.
	/// </summary>
	public static int currentaddnumber=0;

	public GameObject FillingBar;
	public Slider slider;

	void Start ()
	{
		
		TsAdsManager.InitializeAdmobInterstitial ();
		isOk = true;
		Camera.main.aspect = 1.5f;
		loadLevel();
	}

    public void loadLevel()
    {
		currentaddnumber++;
		if(currentaddnumber%5 == 0)
		{
			TsAdsManager.ShowChartboost ();
		}

		else if(currentaddnumber%2 == 0)
		{
			TsAdsManager.ShowUnityAd ();
		}

		else
		{
			print ("addmov");
			TsAdsManager.ShowAdmobInterstitial ();
		}
        StartCoroutine(MakeSceneReady(GameManager.Instance.lv));

    }

    IEnumerator MakeSceneReady(int SceneNumber)
    {
        AsyncOperation operate = SceneManager.LoadSceneAsync(SceneNumber);
        while (!operate.isDone)
        {
            // Async loading reports at most 0.9 until activation, so dividing by 0.9 lets the bar
            // reach 1.
            float progres = Mathf.Clamp01(operate.progress / 0.9f);    
            slider.value = progres;
            yield return null;

        }
	

    }
	// Update is called once per frame
	void Update ()
	{
	}
}
