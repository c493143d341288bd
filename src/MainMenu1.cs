/*
 * Drives the main menu: the play button loads the next scene, the rate button calls the ads
 * manager, a privacy panel opens and closes, and Escape opens a quit confirmation box. The check
 * flag is false while the quit box or the privacy panel is up, so Escape does not reopen the box.
 * Each panel disables the menu buttons until it is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainMenu1 : MonoBehaviour
{

    public GameObject box, play,rate,Yes,No,Policy,CloseBtns;
    public GameObject txt;
    public bool check = true;
    void Start()
    {
        // Forces a 3:2 camera aspect whatever the screen shape.
        Camera.main.aspect = 1.5f;
        check = true;
    }
    
    public void rate_us()
    {
        print("rate");
        TsAdsManager.RateUs();

    }
    public void loadscene()
    {

        play.GetComponent<Button>().enabled = false;
        print("loadscene");

        // The privacy button is found by object name on each call, so it must exist and be active.
        GameObject.Find("PrivacyPolicies").GetComponent<Button>().enabled = false;
        rate.GetComponent<Button>().enabled = false;

        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }
    public void Noo()
    {
        box.SetActive(false);
        print("no");
        check = true;
        play.GetComponent<Button>().enabled = true;
        rate.GetComponent<Button>().enabled = true;
        play.GetComponent<Animator>().enabled = true;
        rate.GetComponent<Animator>().enabled = true;
        GameObject.Find("PrivacyPolicies").GetComponent<Button>().enabled = true;
    }
    public void Yess()
    {
        print("yes");
        Application.Quit();
    }
    public void CloseBtn()
    {
        Policy.SetActive(false);
        CloseBtns.SetActive(false);
        play.GetComponent<Button>().enabled = true;
        rate.GetComponent<Button>().enabled = true;
        GameObject.Find("PrivacyPolicies").GetComponent<Button>().enabled = true;
        check = true;
    }
    public void PrivacyPolicy()
    {
        Policy.SetActive(true);
        CloseBtns.SetActive(true);
        check = false;
        play.GetComponent<Button>().enabled = false;
        rate.GetComponent<Button>().enabled = false;
        GameObject.Find("PrivacyPolicies").GetComponent<Button>().enabled = false;

    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (check)
            {
                // Clearing check here means a second Escape does nothing until Noo sets it back.
                check = false;
                box.SetActive(true);

                play.GetComponent<Button>().enabled = false;
                rate.GetComponent<Button>().enabled = false;
                play.GetComponent<Animator>().enabled = false;
                rate.GetComponent<Animator>().enabled = false;
                GameObject.Find("PrivacyPolicies").GetComponent<Button>().enabled = false;
            }

        }

        // Landscape orientation is applied again every frame.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }
}
