/*
 * Shows one menu layer at a time and keeps the menu music off only while layer 1 is shown. Start
 * stores the first-run date once and fixes the screen settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public GameObject[] layer;
    public AudioSource menuMusic;
    public GameObject[] hamburger;
    public GameObject gameManager;
    public GameObject adManager;

    private int currentLayer;
    
    public Image black;
    

    void Start()
    {
        if (!PlayerPrefs.HasKey("date"))
        {
            System.DateTime dt = System.DateTime.Now;
            // Month and day are not zero-padded.
            string toStore = dt.Year + "-" + dt.Month + "-" + dt.Day;
            
            PlayerPrefs.SetString("date", toStore);
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        currentLayer = 0;
        Screen.SetResolution(1280, 720, true);

        black.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void loadLayer(int ID)
    {
        for (int i = 0; i < layer.Length; i++)
        {
            layer[i].SetActive(false);
        }

        if (ID == 1)
        {
            menuMusic.Stop();
        }

        // IDs 1 to 3 each own hamburger[ID - 1], which is snapped back to x 0 and hidden.
        if (ID >= 1 && ID <= 3)
        {
            if (hamburger[ID - 1].activeSelf)
            {
                hamburger[ID - 1].GetComponent<Hamburger>().reset();
                hamburger[ID - 1].gameObject.SetActive(false);
            }
        }

        
        // currentLayer still holds the previous layer here, so leaving layer 1 restarts the music.
        if (currentLayer == 1)
        {
            menuMusic.Play();
        }


        // ID must index into layer.
        layer[ID].SetActive(true);

        currentLayer = ID;
    }

    public void quitGame()
    {
        Application.Quit();
    }
}
