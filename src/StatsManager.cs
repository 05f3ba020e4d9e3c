/*
 * Shows a greeting with the stored first-run date and the number of games played. Every frame it
 * then refreshes eight achievement counters read from PlayerPrefs keys "1" to "8" and picks a
 * badge sprite for each. Counts go through getValue, so a missing key reads as zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsManager : MonoBehaviour
{
    public Text generalInfo;

    /// <summary>
    /// Badges are drawn from indices 0 to 2 of acv1, which therefore needs at least three sprites.
    /// </summary>
    public Sprite[] acv1;
    public Sprite[] acv2;
    public Sprite[] acv3;
    public Sprite[] acv4;
    public Sprite[] acv5;
    public Sprite[] acv6;
    public Sprite[] acv7;
    public Sprite[] acv8;

    /// <summary>
    /// curACV and curText are indexed 0 to 7 by achievement, so each needs at least eight entries.
    /// </summary>
    public Image[] curACV;
    public Text[] curText;

    /// <summary>
    /// Scratch value reused for each counter in turn.
    /// </summary>
    private int val;
    

    void Start()
    {
        // Key "9" holds the games-played count; it is read only once here, so the text does not
        // change while this object lives.
        val = getValue("9");
        generalInfo.text = "Ahoy, matey!\nAvast ye!\n\n" + "You came ABROAD ON " + PlayerPrefs.GetString("date") + "\n" + "You've played " + val.ToString() + " games\n\n" + "Don't Hornswaggle! ;)";


        
    }

    // Update is called once per frame
    void Update()
    {
        //UPDATE TEXT && ICONS


        //WIN SHANGHAI RUMMY GAMES
        val = getValue("1");
        // Each block below assigns the badge for every threshold met, in turn, so the last
        // threshold reached wins; with a count of zero the image keeps whatever sprite it had.
        curText[0].text = "Shanghai rummy wins\n x " + val.ToString();

        if (val >= 1) { curACV[0].GetComponent<Image>().sprite = acv1[0]; }
        if (val >= 5) { curACV[0].GetComponent<Image>().sprite = acv1[1]; }
        if (val >= 10) { curACV[0].GetComponent<Image>().sprite = acv1[2]; }


        //SHANGAI IN A SINGLE PLAYER GAME
        val = getValue("2");
        curText[1].text = "Shanghai a single player\n x " + val.ToString();

        if (val >= 1) { curACV[1].GetComponent<Image>().sprite = acv1[0]; }
        // Example: a count of 12 sets acv1[0] at 1, then acv1[1] at 10, and stops short of 25,
        // leaving acv1[1].
        if (val >= 10) { curACV[1].GetComponent<Image>().sprite = acv1[1]; }
        if (val >= 25) { curACV[1].GetComponent<Image>().sprite = acv1[2]; }

        //WIN A HAND
        val = getValue("3");
        curText[2].text = "Win a hand\n x " + val.ToString();

        if (val >= 1) { curACV[2].GetComponent<Image>().sprite = acv1[0]; }
        if (val >= 7) { curACV[2].GetComponent<Image>().sprite = acv1[1]; }
        if (val >= 21) { curACV[2].GetComponent<Image>().sprite = acv1[2]; }

        //GET SHANGAIED IN A SINGLE GAME
        val = getValue("4");
        curText[3].text = "Shanghai everybody\n x " + val.ToString();

        if (val >= 1) { curACV[3].GetComponent<Image>().sprite = acv1[0]; }
        if (val >= 3) { curACV[3].GetComponent<Image>().sprite = acv1[1]; }
        if (val >= 5) { curACV[3].GetComponent<Image>().sprite = acv1[2]; }


        //MOST POINTS IN A SINGLE GAME
        val = getValue("5");
        curText[4].text = "Shanghai point leader\n x " + val.ToString();

        if (val >= 1) { curACV[4].GetComponent<Image>().sprite = acv1[0]; }
        if (val >= 2) { curACV[4].GetComponent<Image>().sprite = acv1[1]; }
        if (val >= 3) { curACV[4].GetComponent<Image>().sprite = acv1[2]; }


        //WIN A GAME WITHOUT USING WILD CARDS
        val = getValue("6");
        curText[5].text = "Win without wild cards\n x " + val.ToString();

        if (val >= 1) { curACV[5].GetComponent<Image>().sprite = acv1[0]; }
        if (val >= 5) { curACV[5].GetComponent<Image>().sprite = acv1[1]; }
        if (val >= 10) { curACV[5].GetComponent<Image>().sprite = acv1[2]; }

        //GOT SHANGHAIED X TIMES
        val = getValue("7");
        curText[6].text = "Got Shangaied\n x " + val.ToString();

        if (val >= 1) { curACV[6].GetComponent<Image>().sprite = acv1[0]; }
        if (val >= 10) { curACV[6].GetComponent<Image>().sprite = acv1[1]; }
        if (val >= 25) { curACV[6].GetComponent<Image>().sprite = acv1[2]; }

        //LOSE X GAMES OF RUMMY
        val = getValue("8");
        curText[7].text = "Lose a game of Shanghai\n x " + val.ToString();

        if (val >= 1) { curACV[7].GetComponent<Image>().sprite = acv1[0]; }
        if (val >= 10) { curACV[7].GetComponent<Image>().sprite = acv1[1]; }
        if (val >= 30) { curACV[7].GetComponent<Image>().sprite = acv1[2]; }

    }

    /// <summary>
    /// Reads an integer PlayerPrefs value and returns 0 when the key has never been set.
    /// </summary>
    private int getValue(string acv)
    {
        if (PlayerPrefs.HasKey(acv))
        {
            return PlayerPrefs.GetInt(acv);
        }
        else
        {
            return 0;
        }
    }
}
