/*
 * Runs a four-seat rummy-style card game on a Unity UI canvas. Start builds a two-pack deck with
 * jokers. Each hand then moves through a state machine held in STATE, and within this class STATE
 * is only assigned inside changeStateTO, which also resets the turn timer, rewrites the prompt
 * text and toggles buttons. For seats other than 0, changeStateTO schedules computer moves with
 * Invoke, and those moves call back into changeStateTO. Update polls STATE every frame, lays out
 * the cards and counts the timer down, acting for seat 0 when time runs out. Cards are GameObjects
 * moved between the shared lists deck, discard, hand and meldZone, and melds are checked against
 * the meldPattern row chosen by currentMeldTask, which advances once per hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// SET and RUN are the codes stored in columns 0 and 2 of meldPattern, so comparisons against
    /// them decide whether a meld is checked with isSet or isRun.
    /// </summary>
    static int SET = 1;
    static int RUN = 2;
    /// <summary>
    /// Value that positions returns as both start and spacing for seats other than 0, which places
    /// those hands at a large offset away from the seat 0 layout.
    /// </summary>
    static int EXIL = 2000;

    /// <summary>
    /// Each suit array is indexed by card number minus one, and aces (number 14) reuse index 0; see
    /// getSprite.
    /// </summary>
    public Sprite[] heart, spade, diamond, clubs;
    public Sprite joker;
    public List<GameObject> deck, discard;
    /// <summary>
    /// One list per seat, indexed 0 to 3. Seat 0 is the one run from buttons and the timer, while
    /// the other seats are played by methods scheduled with Invoke.
    /// </summary>
    public List<GameObject>[] hand;


    /// <summary>
    /// Indexed [seat, zone], with two zones per seat: zone 0 takes the first meld of the contract
    /// and zone 1 the second.
    /// </summary>
    public List<GameObject>[,] meldZone;

    public GameObject cardPrefab;
    public GameObject Game;
    public AudioSource gameSound;
    public Button goToDiscard, meldButton, enterNames;
    public InputField[] inputField;
    public Text[] opNameDisplay;

    public string[] playerName;
    /// <summary>
    /// Per seat, two different suits (1 to 4) chosen at each deal; computer seats use them as the
    /// suits for runs and as a guide for which cards to keep or discard.
    /// </summary>
    public int[,] targetType;
    public Text mainText, contractType, scoresText;
    public bool noCardInHandMoving = true;
    /// <summary>
    /// currentMeldTask selects the row of meldPattern (0 to 6); starNextHand increments it, and
    /// HANDEND treats values below 6 as meaning another hand follows.
    /// </summary>
    public int actualXRes, actualYRes, currentMeldTask;

    public int STATE;
    /// <summary>
    /// Update's end-of-hand check requires STATE &gt; 0, so DEFAULT, DEALINGFIRSTHAND (0) and
    /// GETNAMES are never interrupted by it; EMPTYPILEERROR is used only as a return code from the
    /// draw helpers, not as a state.
    /// </summary>
    const int DEFAULT = -1, DEALINGFIRSTHAND = 0, WAITFORCARDDRAW = 1, WAITFORMELDORDISCARD = 2, MELDING = 3, WAITFORDISCARD = 4, LAYOFF = 5, HANDEND = 6, GAMEEND = 69;
    const int ASKFOREXTRA = 7, EMPTYPILEERROR = -10, GETNAMES = -11;

    /// <summary>
    /// Each row is {type of first meld, its card count, type of second meld, its card count}, with
    /// types given as SET or RUN. For example, row 2 {1, 3, 2, 3} asks for a set of three plus a
    /// run of three, and the last row asks for a set of three plus a run of seven.
    /// </summary>
    public int[,] meldPattern =
    {{1, 3, 1, 3 },
    {2, 3, 2, 3},
    {1, 3, 2, 3},
    {1, 4, 1, 4},
    {2, 4, 2, 4},
    {1, 4, 2, 4},
    {1, 3, 2, 7 }
    };

    /// <summary>
    /// Per seat, set once that seat has laid its contract; after that the seat may only draw from
    /// the deck, and it lays off instead of melding.
    /// </summary>
    public bool[] alreadyMeld;
    public bool melding;
    public Image deckSprite;


    /// <summary>
    /// Filled in Start from meldPattern, with the meld type shifted to a zero-based value.
    /// </summary>
    RequiredMeld[] requiredMeld;
    public int currentPlayer;
    /// <summary>
    /// drawFromRandomZone passes Random.Range(0, 2) straight to drawCard, so these two codes must
    /// stay 0 and 1.
    /// </summary>
    private const int DECKPILE = 0, DISCARDPILE = 1;
    /// <summary>
    /// x position where undrawn deck cards are parked; updateCardLayout and addAllCardInDeck put
    /// every deck card there.
    /// </summary>
    const int EXILE = -2000;
    /// <summary>
    /// Seconds left in the current step; changeStateTO refills it and updateTimer counts it down.
    /// </summary>
    float availableTime;
    public Text timeText;
    int gl = 0;
    public TextAsset playerNames;
    bool playedWild;
    public GameObject AdManager;
    
    /// <summary>
    /// Keeps assignRandomNames from picking new opponent names every frame of GETNAMES; OnEnable,
    /// OnDisable and GAMEEND clear it.
    /// </summary>
    bool addednames; 
    int dealerID;
    /// <summary>
    /// Builds one card, adds it to the deck and parks it at EXILE at half scale. Value is the
    /// penalty counted by updateScores: numbers 3 to 10 score their face value, 11 to 13 score 10,
    /// and 14 scores 15. Every 2 and every joker (type -1) is wild and scores 20, and this last
    /// assignment overrides the ones before it. For example, a 2 matches none of the number ranges,
    /// so it gets 20 only through the wild branch.
    /// </summary>
    public void createCard(int type, int number)
    {
        GameObject temp = Instantiate(cardPrefab);
        temp.gameObject.transform.SetParent(Game.gameObject.transform);
        temp.gameObject.transform.localScale = Vector2.one / 2;
        temp.gameObject.transform.localPosition = new Vector2(EXILE, 0);
        temp.GetComponent<card>().type = type;
        temp.GetComponent<card>().number = number;
        // Jokers have no suit, so they use the single joker sprite instead of a suit array lookup.
        if (type == -1)
        {
            temp.GetComponent<Image>().sprite = joker;
        }
        else
        {
            temp.GetComponent<Image>().sprite = getSprite(type, number);
        }
        if (number == 2 || type == -1)
        {
            temp.GetComponent<card>().isWildCard = true;
        }
        deck.Add(temp);
        if (number >= 3 && number <= 10)
        {
            temp.GetComponent<card>().value = number;
        }
        if (number >= 11 && number <= 13)
        {
            temp.GetComponent<card>().value = 10;
        }
        if (number == 14)
        {
            temp.GetComponent<card>().value = 15;
        }
        if (temp.GetComponent<card>().isWildCard)
        {
            temp.GetComponent<card>().value = 20;
        }
    }
    /// <summary>
    /// Allocates every per-seat array (four seats) and creates the full deck. The two outer loops
    /// make two packs of 4 suits × 13 numbers (2 to 14), giving 104 cards, and the joker loop adds
    /// 4 more, for 108 cards.
    /// </summary>
    void Start()
    {
        requiredMeld = new RequiredMeld[7];
        alreadyMeld = new bool[4];
        extraDrawn = new int[4];
        wantsExtra = new bool[4];
        gl++;
        deck = new List<GameObject>();
        discard = new List<GameObject>();
        // Only a first value; the GETNAMES step overwrites currentPlayer with dealerID.
        currentPlayer = UnityEngine.Random.Range(0, 4);
        points = new int[4];

        playerName = new string[4];
        //how many cards in each player hand
        hand = new List<GameObject>[4];
        //how many zones each player has
        meldZone = new List<GameObject>[4,2];
        for (int y=0; y<=3; y++)
        {
             hand[y] = new List<GameObject>();
           for (int x=0; x<2; x++)
            {
                meldZone[y, x] = new List<GameObject>();

            }
        }
       

        for (int i=0; i<=1; i++) {
            for (int j=1; j<=4; j++)
            {
                for(int k=2; k<=14; k++)
                {
                    createCard(j, k);
                }
            }
        }
        for(int i=0; i<=3; i++)
        {
            createCard(-1, -1);
        }
        noCardInHandMoving = true;

        actualXRes = Screen.width;
        actualYRes = Screen.height;


        // Copies each of the seven contract rows into a RequiredMeld object, subtracting one from
        // the type codes.
        for (int t=0; t<7; t++)
        {
            requiredMeld[t] = new RequiredMeld();
            requiredMeld[t].hand[0].type = meldPattern[t, 0]-1;
            requiredMeld[t].hand[0].length = meldPattern[t, 1];
            requiredMeld[t].hand[1].type = meldPattern[t, 2]-1;
            requiredMeld[t].hand[1].length = meldPattern[t, 3];
        }

    }

    /// <summary>
    /// Runs once per frame. Most states need no polling because their work happens in changeStateTO
    /// and in scheduled callbacks, so only GETNAMES, dealing and drawing have per-frame work here.
    /// </summary>
    void Update()
    {

        switch (STATE)
        {
            // This block runs on every frame of the name screen, so the scores, timer and
            // extra-buy counts stay zeroed until finishEnterNames moves on. assignRandomNames is
            // protected by addednames, and the dealer is picked again on each frame, so the final
            // pick is the one made on the last frame before dealing starts.
            case GETNAMES:
                gameEndMenu.SetActive(false);
                points = new int[4];
                resetTimer(15);
                currentMeldTask = 0;
                assignRandomNames();
                dealerID = UnityEngine.Random.Range(0, 4);
                for (int i=0; i<4; i++)
                {
                    extraDrawn[i] = 0;
                }
                currentPlayer = dealerID;
                extran.gameObject.SetActive(false);
                extray.gameObject.SetActive(false);
                updateScores(false);
                break;
            case DEALINGFIRSTHAND:
                // The cards themselves are dealt by dealInitialHandStep calls scheduled in
                // changeStateTO. Each call gives one card to every seat, so once the current
                // player's hand reaches ten cards, all ten rounds have run.
                if (hand[currentPlayer].Count == 10)
                {
                    
                    changeStateTO(WAITFORCARDDRAW);
                }
                break;
            case WAITFORCARDDRAW:
                // Refills an empty deck from the discard pile so that a draw is always possible.
                if(deck.Count == 0)
                {
                    reShuffleDiscard();
                }
                break;
            case WAITFORMELDORDISCARD:
                break;
            case MELDING:
                break;
            case WAITFORDISCARD:
                break;
            case GAMEEND:
                break;

        }
        updateCardLayout();
        updateDeckSprite();
        updateTimer();
        // A hand ends as soon as any seat's hand is empty, but only during in-play states, which
        // keeps the check from firing again during HANDEND, GAMEEND or the setup states.
        if (canEndHand() && STATE > 0 && STATE != HANDEND && STATE != GAMEEND)
        {
            endHand();
        }
    }

    /// <summary>
    /// Reports true when at least one seat holds no cards.
    /// </summary>
    public bool canEndHand ()
    {
        for (int i=0; i<=3; i++)
        {
            if(hand[i].Count == 0)
            {
                return true;
            }
        }
        return false;
    }
    
    void endHand()
    {
        changeStateTO(HANDEND);
    }
    /// <summary>
    /// Rebuilds all card transforms every frame, but not during MELDING and not while
    /// noCardInHandMoving is false, so cards being dragged or chosen for a meld are not snapped
    /// back. SetAsLastSibling is called in list order, so in Unity UI the last card of each list is
    /// drawn on top.
    /// </summary>
    void updateCardLayout()
    {
        if (noCardInHandMoving)
        {
            if (!isMelding())
            {
                for (int ID = 0; ID <= 3; ID++)
                {
                    for (int j = 0; j < hand[ID].Count; j++)
                    {
                        float[] posi = positions(hand[ID].Count, ID);
                        hand[ID][j].gameObject.transform.localScale = Vector2.one;
                        // Hand cards are placed in a row at y = -300, using the start x and
                        // spacing that positions returns.
                        hand[ID][j].transform.localPosition = new Vector2(posi[0] + j * posi[1], -300);
                        hand[ID][j].transform.SetAsLastSibling();

                    }
                    for (int zones = 0; zones < 2; zones++)
                    {
                        for (int j = 0; j < meldZone[ID,zones].Count; j++)
                        {
                            float[] posi = meldPosition(meldZone[ID,zones].Count, ID, zones);
                            meldZone[ID,zones][j].gameObject.transform.localScale = Vector2.one / 2;
                            // Meld zones are arranged around the table: seat 0 sits below centre,
                            // seat 1 on the left turned -90°, seat 2 above turned 180° and seat 3
                            // on the right turned -270°. Each seat's zone 1 lies 100 units farther
                            // from centre than its zone 0.
                            if (ID == 0)
                            {
                                meldZone[ID, zones][j].transform.localPosition = new Vector2(posi[0] + j * posi[1], -80 - zones * 100);
                            }
                            if (ID == 1)
                            {
                                meldZone[ID, zones][j].transform.localPosition = new Vector2(-400 + zones * 100, -(posi[0] + j * posi[1]));
                                meldZone[ID, zones][j].transform.eulerAngles = new Vector3(0, 0, -90);
                            }
                            if (ID == 2)
                            {
                                meldZone[ID, zones][j].transform.localPosition = new Vector2(posi[0] + j * posi[1], 80 + zones * 100);
                                meldZone[ID, zones][j].transform.eulerAngles = new Vector3(0, 0, -180);
                            }
                            if (ID == 3)
                            {
                                meldZone[ID, zones][j].transform.localPosition = new Vector2(400 - zones * 100, (posi[0] + j * posi[1]));
                                meldZone[ID, zones][j].transform.eulerAngles = new Vector3(0, 0, -270);
                            }

                            meldZone[ID, zones][j].transform.SetAsLastSibling();
                        }
                    }
                }


                // All discards are stacked at the same point, and because they are re-sorted in
                // list order, the most recently discarded card ends up on top.
                for (int j = 0; j < discard.Count; j++)
                {
                    discard[j].gameObject.transform.localScale = Vector2.one / 2;
                    discard[j].transform.localPosition = new Vector2(50, 0);

                    discard[j].transform.SetAsLastSibling();
                }
                for (int j = 0; j < deck.Count; j++)
                {
                    deck[j].gameObject.transform.localScale = Vector2.one / 2;
                    deck[j].gameObject.transform.localPosition = new Vector2(EXILE, 0);
                    deck[j].transform.SetAsLastSibling();
                }
            }
            
        }


    }
    /// <summary>
    /// Maps a suit and number to its sprite by using number minus one as the array index, with the
    /// ace (14) wrapping to index 0. For example, (2, 5) returns spade[4].
    /// </summary>
    Sprite getSprite(int type, int number)
    {
        switch (type) {
            case 1:
                if (number == 14)
                {
                    return heart[0];
                }
                return heart[number-1];
            case 2:
                if (number == 14)
                {
                    return spade[0];
                }

                return spade[number-1];
            case 3:
                if (number == 14)
                {
                    return diamond[0];
                }
                return diamond[number-1];
            case 4:
                if (number == 14)
                {
                    return clubs[0];
                }
                return clubs[number-1];
        }
        //shouldn't end up here
        return heart[0];
    }
     /// <summary>
     /// Shuffles in place: 20000 times it picks a random index (Random.Range with int arguments
     /// excludes the maximum, so 0 to cap-1) and moves that card to the front. The list length
     /// never changes, so cap stays valid throughout.
     /// </summary>
     void shuffle(List<GameObject> pile)
    {
        int cap = pile.Count;
        for (int i = 1; i <= 20000; i++)
        {
            int rand = UnityEngine.Random.Range(0, cap);
            GameObject temp = pile[rand];
            pile.Remove(temp);
            pile.Insert(0, temp);
        }

    }
    /// <summary>
    /// Takes the last element of the pile, which is its top, and appends it to the hand. When the
    /// pile is empty it does nothing except play the sound.
    /// </summary>
    public void sendToHandFrom(List<GameObject> pile, int handIndex)
    {
        if(pile.Count >= 1)
        {
            GameObject temp = pile[pile.Count - 1];
            pile.Remove(temp);
            hand[handIndex].Add(temp);
        }

        gameSound.GetComponent<GameSound>().play(0);
    }
    /// <summary>
    /// Returns EMPTYPILEERROR for an empty deck and 0 otherwise. A hand that already has 19 cards
    /// receives nothing, but the call still returns 0.
    /// </summary>
    public int sendToHandFromDeck(int handIndex)
    {
        if (deck.Count == 0)
        {
            return EMPTYPILEERROR;
        }
        if (hand[handIndex].Count < 19)
        {
            sendToHandFrom(deck, handIndex);
            gameSound.GetComponent<GameSound>().play(0);
        }

        return 0;
    }
    /// <summary>
    /// Deals one round of one card to each seat, in seat order 0 to 3; changeStateTO schedules this
    /// ten times to deal a full hand.
    /// </summary>
    public int dealInitialHandStep()
    {

        for (int handIndex=0; handIndex <=3; handIndex++)
        {
            sendToHandFromDeck(handIndex);
        }
        return 0;
    }
    /// <summary>
    /// Same contract as sendToHandFromDeck but for the discard pile, taking the top discard.
    /// </summary>
    public int sendToHandFromDiscard(int handIndex)
    {
        if (discard.Count == 0)
        {
            return EMPTYPILEERROR;
        }
        if (hand[handIndex].Count < 19)
        {
            sendToHandFrom(discard, handIndex);
        }
        gameSound.GetComponent<GameSound>().play(0);
        return 0;
    }
    public void sendThisCardToDiscard(GameObject card, int handIndex)
    {
        hand[handIndex].Remove(card);
        discard.Add(card);
        gameSound.GetComponent<GameSound>().play(0);
    }
    /// <summary>
    /// General move between two piles. The card is appended to the end of the target list, so
    /// moving a card to discard makes it the new top.
    /// </summary>
    public void sendThisCardFromTO(GameObject card, List<GameObject> from, List<GameObject> to)
    {
        from.Remove(card);
        to.Add(card);
        gameSound.GetComponent<GameSound>().play(0);
    }
    /// <summary>
    /// Left and right inserts are separate because isRun reads card positions, so a card laid off
    /// at the low end of a run must go at index 0.
    /// </summary>
    public void appendToMeldZoneLeft(GameObject card, List<GameObject> from, List<GameObject> meldZone)
    {
        from.Remove(card);
        meldZone.Insert(0, card);
        gameSound.GetComponent<GameSound>().play(0);

    }
    public void appendToMeldZoneRight(GameObject card, List<GameObject> from, List<GameObject> meldZone)
    {
        from.Remove(card);
        meldZone.Add(card);
        gameSound.GetComponent<GameSound>().play(0);

    }
    /// <summary>
    /// Returns every card from discard, hands and meld zones to the deck and clears their meld
    /// flags, rotation and position. Each loop saves the count first and always removes index 0,
    /// because the list shrinks while it is being emptied.
    /// </summary>
    public void addAllCardInDeck()
    {
        int count = discard.Count;
        for (int j = 0; j < count; j++)
        {
            GameObject temp = discard[0];
            discard.Remove(temp);
            deck.Add(temp);
        }
        for (int i = 0; i < 4; i++)
        {
            if (hand == null)
            {
                break;
            }
            count = hand[i].Count;
            for (int j = 0; j < count; j++)
            {
                GameObject temp = hand[i][0];
                hand[i].Remove(temp);

                deck.Add(temp);
            }
            for (int zones=0; zones < 2; zones++) {
                count = meldZone[i,zones].Count;
                for (int j = 0; j < count; j++)
                {
                    GameObject temp = meldZone[i,zones][0];
                    meldZone[i,zones].Remove(temp);

                    deck.Add(temp);
                }
            }
        }
        for (int j = 0; j < deck.Count; j++)
        {
            deck[j].GetComponent<card>().resetCardProperties();
            deck[j].transform.localPosition = new Vector2(EXILE, 0);
            deck[j].transform.localScale = Vector2.one / 2;
            deck[j].GetComponent<card>().meld = false;
            deck[j].GetComponent<card>().potentialMeld = false;
            deck[j].transform.eulerAngles = new Vector3(0, 0, 0);
        }


    }

     /// <summary>
     /// Prepares a new hand: it clears per-hand flags, makes fresh target suits, gathers all cards
     /// and passes the deal to the next seat. For example, dealer 3 becomes (3 + 1) % 4 = 0.
     /// </summary>
     void reset()
    {
        playedWild = false;
        extraDrawn = new int[4];
        for (int i=0; i<4; i++)
        {
            extraDrawn[i] = 0;
        }
        alreadyMeld = new bool[4];
        targetType = new int[4,2];
        meldButton.gameObject.SetActive(true);
        addAllCardInDeck();
        melding = false;

        dealerID++;
        dealerID = dealerID % 4;
        currentPlayer = dealerID;
    }
    /// <summary>
    /// Each time the component is enabled, the cards are gathered and the name-entry screen is
    /// shown again.
    /// </summary>
    public void OnEnable()
    {
        reset();
        changeStateTO(GETNAMES);
        gl++;
        addednames = false;

    }
    /// <summary>
    /// CancelInvoke drops every pending Invoke on this component, so computer moves scheduled
    /// earlier cannot run after the game is turned off.
    /// </summary>
    public void OnDisable()
    {
        changeStateTO(DEFAULT);
        CancelInvoke();
        addednames = false;
        

    }
    /// <summary>
    /// Returns {start x, spacing} for a row of hand cards. For seat 0, the start is -28.5 × count
    /// and the spacing is 60; for example, 10 cards start at -285 and end at -285 + 9 × 60 = 255.
    /// Every other seat gets EXIL for both values.
    /// </summary>
    public float[] positions(int number, int player)
    {
        float[] temp = new float[2];
        if (player != 0)
        {
            temp[0] = EXIL;
            temp[1] = EXIL;
            return temp;
        }
        temp[0] = 0;
        temp[1] = 0;
        for (int i = 1; i <= number; i++)
        {
            temp[0] -= 28.5f;
        }
        temp[1] = 60;

        return temp;
    }
    /// <summary>
    /// Returns {start, spacing} for a meld zone row. multi = min(25, 200 / count), truncated to an
    /// int, the start is multi × (1 - count) and the spacing is 2 × multi, which centres the row on
    /// 0. For example, 3 cards give -50, 0, 50 and 10 cards give multi 20, spanning -180 to 180. It
    /// is only called inside loops over non-empty zones, so count is never 0.
    /// </summary>
    public float[] meldPosition(int number, int player, int ID)
    {
        int multi = (int)Mathf.Min(25f, 200f / number);
        float[] temp = new float[2];
        temp[0] = multi;
        temp[1] = 0;
        for (int i = 1; i <= number; i++)
        {
            temp[0] -= multi;
        }
        temp[1] = multi * 2;
        return temp;
    }

    /// <summary>
    /// Handles both stages of melding, and only for a seat that has not melded yet. In
    /// WAITFORMELDORDISCARD it just enters MELDING. In MELDING it checks the cards flagged as
    /// potentialMeld: if they are valid, they go to the seat's meld zones and the seat moves to
    /// LAYOFF; if not, the flags are cleared and the seat returns to WAITFORMELDORDISCARD.
    /// </summary>
    public void startMeldmode()
    {

        if (!alreadyMeld[currentPlayer])
        {
            if (STATE == MELDING)
            {
                if (checkIfMeldIsValid())
                {
                    int ID = 0;
                    int meldedCount = 0;
                    // Flagged cards are moved in hand order. Once the running count passes the
                    // first meld's length, ID switches to zone 1 and stays there. For example,
                    // with row {1, 3, 2, 4}, flagged cards one to three go to zone 0, and the
                    // fourth makes the count 4 > 3, so it and the rest go to zone 1.
                    for (int i = 0; i < hand[currentPlayer].Count; i++)
                    {
                        if (hand[currentPlayer][i].GetComponent<card>().potentialMeld)
                        {
                            meldedCount++;
                            if (meldedCount > meldPattern[currentMeldTask, 1 + ID * 2])
                            {
                                ID = 1;
                            }
                            hand[currentPlayer][i].GetComponent<card>().meld = true;
                            sendThisCardFromTO(hand[currentPlayer][i], hand[currentPlayer], meldZone[currentPlayer,ID]);
                            // Stepping i back compensates for the card just removed from the hand,
                            // so the next card, which has shifted into index i, is not skipped.
                            i--;
                        }
                    }
                    alreadyMeld[currentPlayer] = true;
                    changeStateTO(LAYOFF);
                }
                else
                {
                    for (int i = 0; i < hand[currentPlayer].Count; i++)
                    {
                        if (hand[currentPlayer][i].GetComponent<card>().potentialMeld)
                        {
                            hand[currentPlayer][i].GetComponent<card>().potentialMeld = false;
                        }
                    }
                    changeStateTO(WAITFORMELDORDISCARD);
                }
            } else if (STATE == WAITFORMELDORDISCARD)
            {
                changeStateTO(MELDING);
            }
        }

    }

    /// <summary>
    /// Checks that the flagged cards match the current contract. Their total must equal the two
    /// meld lengths added together. The first meld is then taken from the first flagged cards in
    /// hand order, and the second meld from the flagged cards after the index where the first meld
    /// ended. For example, with row {1, 3, 2, 3}, exactly six cards must be flagged: the first
    /// three must form a set and the next three a run, so the order of cards in the hand matters.
    /// </summary>
    public bool checkIfMeldIsValid()
    {
        int melderID = -1;
        int cardsMeldingCount = meldPattern[currentMeldTask, 1] + meldPattern[currentMeldTask, 3];
        int actualMelded = 0;
        for (int i = 0; i < hand[currentPlayer].Count; i++)
        {
            if (hand[currentPlayer][i].GetComponent<card>().potentialMeld)
            {
                actualMelded++;
            }
        }
        if (actualMelded != cardsMeldingCount)
        {
            return false;
        }
        if (meldPattern[currentMeldTask, 0] == SET)
        {
            melderID = isSetOf(meldPattern[currentMeldTask, 1], 0);
        } else
        {
            melderID = isRunOf(meldPattern[currentMeldTask,1], 0);
        }
        if (melderID != -1)
        {
            if (meldPattern[currentMeldTask, 2] == SET)
            {
                melderID = isSetOf(meldPattern[currentMeldTask, 3], melderID +1);
            }
            else
            {
                melderID = isRunOf(meldPattern[currentMeldTask,3], melderID+1);
            }
        }
        if (melderID != -1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// A set is any group whose non-wild cards all share one number; suits are not compared. An
    /// empty list or a list made only of wild cards returns false.
    /// </summary>
    public bool isSet(List<GameObject> list)
    {
        int number = -1;
        foreach (GameObject targCard in list)
        {
            if (!targCard.GetComponent<card>().isWildCard)
            {
                number = targCard.GetComponent<card>().number;
                break;
            }

        }

        if (number == -1)
        {
            return false;
        }
        foreach (GameObject targCard in list)
        {
            if (!targCard.GetComponent<card>().isWildCard)
            {
                if (number != targCard.GetComponent<card>().number)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The first non-wild card fixes the run: if it sits at index f with number n, the run starts
    /// at n - f. Each non-wild card at index i must then be start + i and have the same suit, while
    /// wild cards can fill any position. For example, [wild, 5♥, wild, 7♥] starts at 4 and passes.
    /// A start below 2 fails, and so does start + count &gt; 15, which keeps the highest card at or
    /// below 14, the ace.
    /// </summary>
    public bool isRun(List<GameObject> list)
    {
        int firstObj = -1;
        int startNum = -1;
        int type = -1;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].GetComponent<card>().isWildCard)
            {
                firstObj = i;
                startNum = list[i].GetComponent<card>().number;
                type = list[i].GetComponent<card>().type;

                break;
            }

        }
        if (firstObj == -1)
        {
            return false;
        }
        startNum -= firstObj;
        //start can't be less than 2
        if (startNum < 2)
        {
            return false;
        }
        if ((startNum + list.Count) > 15)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].GetComponent<card>().isWildCard)
            {
                if (startNum + i != list[i].GetComponent<card>().number)
                {
                    return false;
                }
                if (type != list[i].GetComponent<card>().type)
                {
                    return false;
                }
            }
        }

        return true;
    }
    /// <summary>
    /// Collects the next numberOfCards flagged cards, starting at startPosition, and checks them
    /// with isSet. It returns the hand index of the last card taken, so the next meld can begin
    /// after it, or -1 if the group fails or there are not enough flagged cards.
    /// </summary>
    int isSetOf(int numberOfCards, int startPosition)
    {
        List<GameObject> temp = new List<GameObject>();
        int count = 0;
        for (int i = startPosition; i < hand[currentPlayer].Count; i++)
        {
            if (hand[currentPlayer][i].GetComponent<card>().potentialMeld == true)
            {
                temp.Add(hand[currentPlayer][i]);
                count++;
                if (count == numberOfCards)
                {
                    if (isSet(temp))
                    {
                        return i;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// Same as isSetOf, but the collected group is checked with isRun.
    /// </summary>
    int isRunOf(int numberOfCards, int startPosition)
    {
        List<GameObject> temp = new List<GameObject>();
        int count = 0;
        for (int i = startPosition; i < hand[currentPlayer].Count; i++)
        {
            if (hand[currentPlayer][i].GetComponent<card>().potentialMeld == true)
            {
                temp.Add(hand[currentPlayer][i]);
                count++;
                if (count == numberOfCards)
                {
                    if (isRun(temp))
                    {
                        return i;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// A seat that has melded cannot take the discard. An empty deck is refilled from the whole
    /// discard pile without shuffling, and the card at index 0 is moved back to start a new discard
    /// pile. The draw itself only happens in WAITFORCARDDRAW.
    /// </summary>
    public void drawCard(int zone)
    {
        if (alreadyMeld[currentPlayer] && zone == DISCARDPILE)
        {
            return;
        }
        if (deck.Count == 0)
        {
            while (discard.Count > 0)
            {
                sendThisCardFromTO(discard[0], discard, deck);

            }
            sendThisCardFromTO(deck[0], deck, discard);
        }
        int temp =0;

        if (STATE == WAITFORCARDDRAW)
        {
            switch (zone)
            {

                case DECKPILE:
                    temp = sendToHandFromDeck(currentPlayer);
                    break;
                case DISCARDPILE:
                    temp = sendToHandFromDiscard(currentPlayer);
                    break;
            }

            // After a deck draw, each seat's wish to buy the discard is rolled: Random.Range(0, 3)
            // returns 0, 1 or 2, so the chance is one in three. The offer then starts with the
            // seat one place after the current player.
            if (zone == DECKPILE)
            {
                for (int i = 0; i <= 3; i++)
                {
                    wantsExtra[i] = UnityEngine.Random.Range(0, 3) > 1 ? true : false;
                }

                askStep = 1;
                changeStateTO(ASKFOREXTRA);
            }
            else if (temp != EMPTYPILEERROR)
            {
                if (alreadyMeld[currentPlayer])
                {
                    changeStateTO(LAYOFF);
                }
                else
                {
                    changeStateTO(WAITFORMELDORDISCARD);
                }
            }


        }
    }
    /// <summary>
    /// Chooses a pile for computer seats, and for seat 0 when its timer runs out. Seats that have
    /// melded must use the deck. A wild card on top of the discard pile is always taken, and an
    /// empty discard pile forces a deck draw.
    /// </summary>
    public void drawFromRandomZone()
    {
        if (alreadyMeld[currentPlayer])
        {
            drawCard(DECKPILE);
            return;
        }
        if (discard.Count > 0)
        {
            if (discard[discard.Count - 1].GetComponent<card>().isWildCard)
            {
                drawCard(DISCARDPILE);
                return;
            }
        }
        else
        {
            drawCard(DECKPILE);
            return;
        }

        // For seats other than 0, a contract of two sets takes the top discard when the hand
        // already holds that number, and a contract of two runs takes it when its suit is one of
        // the seat's target suits or the number is already held. Otherwise the pile is chosen at
        // random.
        if (currentPlayer != 0)
        {

            if (meldPattern[currentMeldTask,0] == SET && meldPattern[currentMeldTask, 2] == SET) //For 3 set
            {

                if (simpleCardValueCount(currentPlayer, discard[discard.Count - 1].GetComponent<card>().number) > 0)
                {
                    drawCard(DISCARDPILE);
                    return;
                }
            }
            else if (meldPattern[currentMeldTask, 0] == RUN && meldPattern[currentMeldTask, 2] == RUN) //For 3 RUN
            { 
                if (discard[discard.Count - 1].GetComponent<card>().type == targetType[currentPlayer, 0] || discard[discard.Count - 1].GetComponent<card>().type == targetType[currentPlayer, 1])
                {
                    drawCard(DISCARDPILE);
                    return;
                }
                else if (discard[discard.Count - 1].GetComponent<card>().type == targetType[currentPlayer, 0] || discard[discard.Count - 1].GetComponent<card>().type == targetType[currentPlayer, 1])
                {
                    drawCard(DISCARDPILE);
                    return;
                }
                else if (simpleCardValueCount(currentPlayer, discard[discard.Count - 1].GetComponent<card>().number) > 0)
                {
                    drawCard(DISCARDPILE);
                    return;
                }
            }
        }

        int num = UnityEngine.Random.Range(0, 2);

        drawCard(num);


    }
    /// <summary>
    /// Button handler that only acts on seat 0's turn, so clicks during computer turns do nothing.
    /// </summary>
    public void drawCardEditor(int zone)
    {
        if (currentPlayer == 0)
        {
            drawCard(zone);
        }
    }
    public void meldEditor()
    {
        if (currentPlayer == 0)
        {
            startMeldmode();
        }
    }

    /// <summary>
    /// Meld-or-discard gets 30 seconds; every other step gets 15.
    /// </summary>
    int targetStateTime(int targetSTATE)
    {
        if (targetSTATE == WAITFORMELDORDISCARD)
        {
            return 30;
        }
        return 15;
    }
    /// <summary>
    /// Timed states and UI follow from the new state. The nested checks skip the timer reset when
    /// switching between MELDING and WAITFORMELDORDISCARD in either direction, so opening and
    /// closing meld mode does not add time, and they also skip it when leaving GETNAMES.
    /// </summary>
    public void changeStateTO(int targetSTATE)
    {
        if (STATE != MELDING || targetSTATE != WAITFORMELDORDISCARD)
            if (STATE != WAITFORMELDORDISCARD ||  targetSTATE != MELDING)
                if (STATE != GETNAMES)
                    resetTimer(targetStateTime(targetSTATE));

        STATE = targetSTATE;
        // Once seat 0 has melded, the meld button is hidden for the rest of the hand; otherwise it
        // stays disabled until the meld states turn it back on. The skip-to-discard button is
        // hidden in every state except seat 0's LAYOFF.
        if (alreadyMeld[0])
        {
            meldButton.gameObject.SetActive(false);
        } else
        {
            meldButton.interactable = false;
        }
        goToDiscard.gameObject.SetActive(false);
        switch (targetSTATE)
        {

            case GETNAMES:
                resetTimer(15);

                inputField[0].gameObject.SetActive(true);

                for (int i = 0; i <= 2; i++)
                {

                    opNameDisplay[i].gameObject.transform.parent.gameObject.SetActive(true);
                }
                enterNames.gameObject.SetActive(true);
                mainText.text = "Enter your name!";
                break;

            // Gathers and shuffles all cards, then picks two different target suits for each seat.
            // Random.Range(1, 5) returns 1 to 4, and the while loop rolls the second suit again
            // until it differs from the first.
            case DEALINGFIRSTHAND:
                addAllCardInDeck();
                shuffle(deck);
                if (playerName[0].Equals("Tap here to enter name!"))
                {
                    playerName[0] = "me";
                }
                for (int i = 0; i < 4; i++)
                {
                    for (int t = 0; t < 2; t++)
                    {
                        targetType[i, t] = UnityEngine.Random.Range(1, 5);
                        if (t == 1)
                        {
                            while (true)
                            {
                                targetType[i, t] = UnityEngine.Random.Range(1, 5);
                                if (targetType[i, 0] != targetType[i, 1])
                                {
                                    break;
                                }
                            }
                        }
                    }
                    alreadyMeld[i] = false;

                }
                // Starts the discard pile from index 0 of the shuffled deck; draws take from the
                // end of the list.
                sendThisCardFromTO(deck[0], deck, discard);
                enterNames.gameObject.SetActive(false);
                // Schedules ten dealing rounds spaced i / 4 seconds apart, so 0 s, 0.25 s, and so
                // on up to 2.25 s.
                for (int i = 0; i <= 9; i++)
                {
                    Invoke("dealInitialHandStep", i / 4f);
                }

                mainText.text = "Dealing hands, rovers!";
                contractType.text = "Contract :" + (currentMeldTask + 1);
                updateScores(false);
                break;

            case WAITFORCARDDRAW:
                mainText.text = "Your turn, " + playerName[currentPlayer]+"! Draw a new card!\n From deck or discard pile!";
               
                if (alreadyMeld[currentPlayer])
                {
                    mainText.text = "Your turn, " + playerName[currentPlayer] + "! Draw a new card!\n Now you can only draw from deck!";
                }

                // Computer seats draw after a random delay of 1 to 5.5 seconds, which randomTime
                // provides.
                if (currentPlayer != 0)
                {
                    Invoke("drawFromRandomZone", randomTime());
                    mainText.text = playerName[currentPlayer] + " is drawing card!";
                }
                break;

            case WAITFORMELDORDISCARD:
                mainText.text = "Meld or discard, " + playerName[currentPlayer] + "!";
                if (currentPlayer != 0)
                {
                    Invoke("findMeldCards", randomTime());
                    mainText.text = playerName[currentPlayer] + " is deciding whether to meld or discard!";
                }
                else
                {
                    meldButton.interactable = true;
                }
                break;

            case MELDING:
                mainText.text = "You are melding, " + playerName[currentPlayer]+"!";
                if(currentPlayer != 0)
                {
                    mainText.text = playerName[currentPlayer] + " is melding!";
                }
                else
                {
                    meldButton.interactable = true; 
                }
                break;
            case LAYOFF:
                mainText.text = "Layoff or hit skip button to select a discard, " + playerName[currentPlayer] + "!";
                if (currentPlayer != 0)
                {
                    mainText.text = playerName[currentPlayer] + " is laying off or choosing to discard!";
                    Invoke("checkForPossibleLayOff", randomTime());
                }
                else
                {
                    goToDiscard.gameObject.SetActive(true);
                }

                break;
            case WAITFORDISCARD:
                mainText.text = "Discard, " + playerName[currentPlayer] + "!";
                if (currentPlayer != 0)
                {
                    Invoke("discardRandomCard", randomTime());
                    mainText.text = playerName[currentPlayer] + " is discarding!";
                }
                break;
            // Adds the cards left in each hand to the scores. Before the last contract it names
            // every seat with an empty hand and schedules the next hand after a delay of 2 to 11
            // seconds; after the last contract it updates counter "9" and ends the game two
            // seconds later.
            case HANDEND:
                updateScores(true);
                if (currentMeldTask < 6)
                {
                    mainText.text = "Contract has ended!";
                    
                    for (int i=0; i<=3; i++)
                    {
                        if (hand[i].Count == 0)
                        {
                            mainText.text += "\n" + playerName[i] + " won. Prepare for next contract!";
                        }
                    }
                    Invoke("starNextHand", randomTime()*2);
                } else
                {
                    updateACV("9");
                    mainText.text = "GAME OVER!";
                    Invoke("endGame", 2);
            
                }

                break;

            case GAMEEND:
                gameEndMenu.SetActive(true);
                // isMax stays true only if no seat has fewer points than seat 0, so seat 0 wins
                // with the lowest total, and ties also count as a win.
                bool isMax = true;
                for (int i=0; i<= 3; i++)
                {
                    if (points[i] < points[0]) {
                        isMax = false;
                        break;
                    }
                        
                }
                if (isMax)
                {
                    finalMSG.text = "Ye Won!\n With the score of " + points[0] + "points!!!";

                    updateACV("1");

                }
                else
                {
                    finalMSG.text = "Ye lost! \nYe landlubber, better try harder net time!";
                    updateACV("8");
                }
                addednames = false;


                break;

            // The seat being asked is (currentPlayer + askStep) % 4; for example, current player 3
            // with askStep 1 asks seat 0. Only seats with fewer than four buys that have not
            // melded are asked. Computer seats answer after a delay, seat 0 gets yes/no buttons,
            // and a seat that is not eligible is passed over at once through answerExtra.
            case ASKFOREXTRA:
                if (extraDrawn[(currentPlayer + askStep) % 4] < 4 && (!alreadyMeld[(currentPlayer + askStep) % 4]))
                {
                    if ((currentPlayer + askStep) % 4 != 0)
                    {
                        
                        Invoke("answerExtra", randomTime()*2);
                        mainText.text = playerName[(currentPlayer + askStep) % 4] + " decides to buy or not the current discard card!";
                    }
                    else
                    {
                        mainText.text = playerName[(currentPlayer + askStep) % 4] + ", do you want to buy the current discard card?";
                        extran.gameObject.SetActive(true);
                        extray.gameObject.SetActive(true);
                    
                    }
                }
                else {
                    answerExtra();
                }
                break;
            case DEFAULT:
                mainText.text = string.Empty;
                break;
        }
    }

    private IEnumerator delay()
    {
        yield return new WaitForSeconds(2);
    }

    /// <summary>
    /// Lists the states in which other code may let cards be moved.
    /// </summary>
    public bool canMoveCards()
    {
        if (STATE == WAITFORMELDORDISCARD || STATE == WAITFORDISCARD || STATE == WAITFORCARDDRAW || STATE == LAYOFF || STATE == ASKFOREXTRA)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Discarding is allowed before melding and after melding or laying off, but not in MELDING or
    /// LAYOFF.
    /// </summary>
    public bool canDiscardCard()
    {
        if (STATE == WAITFORDISCARD || STATE == WAITFORMELDORDISCARD)
        {
            return true;
        }
        return false;
    }
    public bool isMelding()
    {
        if (STATE == MELDING)
        {
            return true;
        }
        return false;
    }
    public bool isLayingOff()
    {
        return STATE == LAYOFF;
    }
    public bool canEndGame()
    {
        return false;
    }
    public void endGame()
    {
        changeStateTO(GAMEEND);
    }
    /// <summary>
    /// Passes the turn to the next seat, wrapping from seat 3 to seat 0.
    /// </summary>
    public void startTurn()
    {
        currentPlayer++;
        currentPlayer = currentPlayer % 4;
        changeStateTO(WAITFORCARDDRAW);
    }

    /// <summary>
    /// The deck image is fully opaque while the deck has cards and fully transparent (alpha 0) when
    /// it is empty.
    /// </summary>
    private void updateDeckSprite()
    {
        if (deck.Count != 0)
        {
            deckSprite.color = new Color(1, 1, 1, 1f);
        } else
        {
            deckSprite.color = new Color(0.3f, 0.11f, 1, 0f);
        }
        
    }

    /// <summary>
    /// Chooses and discards a card, then passes the turn; it serves computer seats and seat 0 when
    /// its timer runs out. rand is chosen before any branch so that the final fallback can use it.
    /// </summary>
    void discardRandomCard ()
    {
        int cardCount=hand[currentPlayer].Count;
        int rand = UnityEngine.Random.Range(0, cardCount);

        //Player wont discard cards that might be used for layoff
        if (currentPlayer == 0)
        {
            // For seat 0, discards the first card found holding the highest number from 14 down to
            // 3. Twos are never reached and jokers (number -1) never match.
            for (int i=14; i>=3; i--)
            {
                GameObject targCard = findInHandASimple(currentPlayer, i);
                if(targCard != null)
                {
                    sendThisCardFromTO(targCard, hand[currentPlayer], discard);
                    startTurn();
                    return;
                }
            }
        }
        else if (!alreadyMeld[currentPlayer])
        {
            // Unmelded computer seats keep cards that could be laid off and keep wild cards. With
            // two sets they discard a card whose number appears only once in the hand; with two
            // runs, such a card must also be off both target suits; with a mixed contract, any
            // card off both target suits qualifies.
            if (meldPattern[currentMeldTask, 0] == SET && meldPattern[currentMeldTask, 2] == SET)//For 3Set
            {
                for (int i = 0; i < hand[currentPlayer].Count; i++)
                {
                    if (canBeUsedInLayoff(hand[currentPlayer][i]))
                    {
                        continue;
                    }
                    if (!hand[currentPlayer][i].GetComponent<card>().isWildCard && simpleCardValueCount(currentPlayer, hand[currentPlayer][i].GetComponent<card>().number) == 1)
                    {
                        sendThisCardFromTO(hand[currentPlayer][i], hand[currentPlayer], discard);
                        startTurn();
                        return;
                    }
                }
            }
            else if (meldPattern[currentMeldTask, 0] == RUN && meldPattern[currentMeldTask, 2] == RUN) //For 3Run
            {
                for (int i = 0; i < hand[currentPlayer].Count; i++)
                {
                    if (canBeUsedInLayoff(hand[currentPlayer][i]))
                    {
                        continue;
                    }
                    if (!hand[currentPlayer][i].GetComponent<card>().isWildCard &&
                        hand[currentPlayer][i].GetComponent<card>().type != targetType[currentPlayer, 0] &&
                        hand[currentPlayer][i].GetComponent<card>().type != targetType[currentPlayer, 1] &&
                        simpleCardValueCount(currentPlayer, hand[currentPlayer][i].GetComponent<card>().number) == 1)
                    {
                        sendThisCardFromTO(hand[currentPlayer][i], hand[currentPlayer], discard);
                        startTurn();
                        return;
                    }
                }
            }
            else
            {
                for (int i = 0; i < hand[currentPlayer].Count; i++)
                {
                    if (canBeUsedInLayoff(hand[currentPlayer][i]))
                    {
                        continue;
                    }
                    if (!hand[currentPlayer][i].GetComponent<card>().isWildCard && 
                        hand[currentPlayer][i].GetComponent<card>().type != targetType[currentPlayer, 0] && 
                        hand[currentPlayer][i].GetComponent<card>().type != targetType[currentPlayer, 1])
                    {

                        sendThisCardFromTO(hand[currentPlayer][i], hand[currentPlayer], discard);
                        startTurn();
                        return;
                    }
                }
            }
        }

        Debug.Log("STANDARD");
        // Fallback for all other cases: scan the hand from index rand, wrapping around with
        // modulo, and discard the first card that is not wild and cannot be laid off. For example,
        // 5 cards with rand 3 are checked at 3, 4, 0, 1, 2. If none qualifies, the card at rand is
        // discarded. An empty hand discards nothing, but the turn still passes.
        if (cardCount >0)
        {
            for (int i = rand; i < cardCount + rand; i++)
            {
                if (!hand[currentPlayer][i % (cardCount)].GetComponent<card>().isWildCard && !canBeUsedInLayoff(hand[currentPlayer][i%cardCount]))
                {
                    sendThisCardFromTO(hand[currentPlayer][i % (cardCount)], hand[currentPlayer], discard);
                    startTurn();
                    return;
                }
            }
            sendThisCardFromTO(hand[currentPlayer][rand], hand[currentPlayer], discard);
        }
        startTurn();
    }

    /// <summary>
    /// Sets the countdown and updates the label at once, so the new value shows before the next
    /// Update.
    /// </summary>
    void resetTimer (int time)
    {
        availableTime = time;
        timeText.text = ((int)availableTime).ToString();
    }

    /// <summary>
    /// Counts down only during play. When time runs out on seat 0's turn, the move for that state
    /// is made for the player. During ASKFOREXTRA a timeout records a "no" for seat 0 and calls
    /// answerExtra for whichever seat is being asked.
    /// </summary>
    void updateTimer()
    {
        if (STATE != GETNAMES && STATE != GAMEEND && STATE != HANDEND) { 
            availableTime -= Time.deltaTime;
            if (availableTime < 0) {
                availableTime = 0;
                if (currentPlayer == 0)
                {
                    switch (STATE)
                    {
                        case WAITFORCARDDRAW:
                            drawFromRandomZone();
                            break;
                        case WAITFORMELDORDISCARD:
                            discardRandomCard();
                            break;
                        case MELDING:
                            startMeldmode();
                            break;
                        case LAYOFF:
                            changeStateTO(WAITFORDISCARD);
                            break;
                        case WAITFORDISCARD:
                            if(hand[currentPlayer].Count == 0)
                            {
                                changeStateTO(WAITFORCARDDRAW);
                            } else { 
                                discardRandomCard();
                            }
                            break;
                    }
                }
                if (STATE == ASKFOREXTRA)
                {
                    extracardplayer0(false);
                }
            }

            timeText.text = ((int)availableTime).ToString();
        }
    }
    /// <summary>
    /// Delay for scheduled computer moves: between 1 and 5.5 seconds.
    /// </summary>
    float randomTime()
    {
        return 1 + UnityEngine.Random.Range(0, 4.5f);
    }

    /// <summary>
    /// Moves the whole discard pile into the deck, shuffles it, and turns over index 0 so the
    /// discard pile is never left empty after a reshuffle.
    /// </summary>
    void reShuffleDiscard()
    {
        int count = discard.Count;
        for (int i=0; i<count; i++)
        {
            sendThisCardFromTO(discard[0], discard, deck);
        }
        //=== now shuffle deck
        shuffle(deck);
        sendThisCardFromTO(deck[0],deck,discard);
    }

    /// <summary>
    /// For a computer seat that has melded, tries each hand card on each zone of every seat that
    /// has melded, first at the front and then at the back, using the zone type from the current
    /// contract. The first placement that keeps the zone valid stays, the card leaves the hand, and
    /// play moves to discarding, so at most one card is laid off per call. A placement that fails
    /// is removed again before the next attempt.
    /// </summary>
    void checkForPossibleLayOff()
    {
        for (int i = 0; i < hand[currentPlayer].Count; i++)
        {
            for (int j = 0; j <= 3; j++)
            {
                
                if (alreadyMeld[j])
                {
                    for (int zones = 0; zones <= 1; zones++)
                    {
                        if (meldPattern[currentMeldTask, zones * 2] == SET)
                        {
                            
                            meldZone[j, zones].Insert(0, hand[currentPlayer][i]);
                            if (isSet(meldZone[j,zones]))
                            {
                                hand[currentPlayer][i].GetComponent<card>().meld = true;
                                hand[currentPlayer].Remove(hand[currentPlayer][i]);
                                changeStateTO(WAITFORDISCARD);
                                return;
                            }
                            meldZone[j, zones].Remove(hand[currentPlayer][i]);

                            meldZone[j, zones].Add(hand[currentPlayer][i]);
                            if (isSet(meldZone[j,zones]))
                            {
                                hand[currentPlayer][i].GetComponent<card>().meld = true;
                                hand[currentPlayer].Remove(hand[currentPlayer][i]);
                                changeStateTO(WAITFORDISCARD);
                                return;
                            }
                            meldZone[j,zones].Remove(hand[currentPlayer][i]);

                        }
                        else
                        {

                            
                            meldZone[j,zones].Insert(0, hand[currentPlayer][i]);
                            if (isRun(meldZone[j,zones]))
                            {
                                hand[currentPlayer][i].GetComponent<card>().meld = true;
                                hand[currentPlayer].Remove(hand[currentPlayer][i]);
                                changeStateTO(WAITFORDISCARD);
                                return;
                            }
                            meldZone[j,zones].Remove(hand[currentPlayer][i]);

                            meldZone[j,zones].Add(hand[currentPlayer][i]);
                            if (isRun(meldZone[j,zones]))
                            {
                                hand[currentPlayer][i].GetComponent<card>().meld = true;
                                hand[currentPlayer].Remove(hand[currentPlayer][i]);

                                changeStateTO(WAITFORDISCARD);
                                return;
                            }
                            meldZone[j, zones].Remove(hand[currentPlayer][i]);

                        }
                    }
                }

            }
        }
        changeStateTO(WAITFORDISCARD);
    }
    /// <summary>
    /// Searches every pair of starting numbers 2 to 14 for the two melds, 169 pairs in all. A set
    /// needs one card of that number, or a wild card, per slot. A run needs consecutive numbers in
    /// the seat's target suit for that zone, again allowing wild cards, and stops when a number
    /// would go past 14. For example, a run of three from 13 fails because it would need 15.
    /// </summary>
    void findMeldCards()
    {
       

        int[] number = new int[2];
        bool preventMeld = false;
        for (number[0] = 2; number[0] <= 14; number[0]++)
        {
            for (number[1] = 2; number[1] <= 14; number[1]++)
            {
                List<GameObject>[] tempZone = { new List<GameObject>(), new List<GameObject>() };
                preventMeld = false;
                for (int zone = 0; zone <= 1; zone++)
                {
                    for (int i = 1; i <= meldPattern[currentMeldTask,1 + zone*2]; i++)
                    {
                        GameObject temp = null;
                        if (meldPattern[currentMeldTask, zone * 2] == SET)
                        {
                            temp = findInHandA(currentPlayer, number[zone]);

                        } else if (number[zone] + i - 1 <= 14)
                        {
                            temp = findInHandAWithType(currentPlayer, number[zone] + i -1, targetType[currentPlayer, zone]);
                        }
                        if (temp == null)
                        {
                            preventMeld = true;
                            break;
                        }
                        // Cards are taken out of the hand while they are picked, so one physical
                        // card cannot fill two slots. They are always put back in the loop below.
                        hand[currentPlayer].Remove(temp);
                        tempZone[zone].Add(temp);
                    }
                    if (preventMeld)
                    {
                        break;
                    }
                    // A zone filled only with wild cards is rejected, because isSet and isRun both
                    // return false when there is no non-wild card.
                    bool allWilds = true;
                    for (int i = 0; i < tempZone[zone].Count; i++)
                    {
                        if (!tempZone[zone][i].GetComponent<card>().isWildCard)
                        {
                            
                            allWilds = false;
                            break;
                        
                        }
                    }
                    if (allWilds)
                    {
                       
                        preventMeld = true;
                    }
                 }
                
                
                if (!preventMeld)
                {

                    // The first startMeldmode call moves from WAITFORMELDORDISCARD into MELDING.
                    // The chosen cards are then put back at the end of the hand and flagged, zone
                    // 0 first and then zone 1, which matches the in-order split that
                    // checkIfMeldIsValid uses. The second call then validates and lays the meld.
                    startMeldmode();
                }
                for (int zone = 0; zone <= 1; zone++) {
                    int temp = tempZone[zone].Count;
                    for (int i = 0; i < temp; i++)
                    {
                        GameObject targ = tempZone[zone][0];
                        if (!preventMeld)
                        {
                            targ.GetComponent<card>().addToPotentialMeld();
                        }
                        tempZone[zone].Remove(targ);
                        hand[currentPlayer].Add(targ);

                    }
                }   
        
                if (!preventMeld)
                {
                    startMeldmode();
                    return;
                }

            }

        }
        //discard here!!!
        changeStateTO(WAITFORDISCARD);
    }

    /// <summary>
    /// Returns the first card with the exact number, or else the first wild card, or null.
    /// </summary>
    GameObject findInHandA(int currentPlayer, int number)
    {
        for (int i = 0; i < hand[currentPlayer].Count; i++)
        {
            if (hand[currentPlayer][i].GetComponent<card>().number == number)
            {
                return hand[currentPlayer][i];
            }
        }
        for (int i = 0; i < hand[currentPlayer].Count; i++)
        {
            if (hand[currentPlayer][i].GetComponent<card>().isWildCard)
            {
                return hand[currentPlayer][i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first card matching both number and suit, or else the first wild card, or null.
    /// </summary>
    GameObject findInHandAWithType(int currentPlayer, int number, int type)
    {
        for (int i = 0; i < hand[currentPlayer].Count; i++)
        {
            if (hand[currentPlayer][i].GetComponent<card>().number == number && hand[currentPlayer][i].GetComponent<card>().type == type)
            {
                return hand[currentPlayer][i];
            }
        }
        for (int i = 0; i < hand[currentPlayer].Count; i++)
        {
            if (hand[currentPlayer][i].GetComponent<card>().isWildCard)
            {
                return hand[currentPlayer][i];
            }
        }

        return null;
    }

    /// <summary>
    /// Exact number match only, without falling back to wild cards.
    /// </summary>
    GameObject findInHandASimple(int currentPlayer, int number)
    {
        for (int i = 0; i < hand[currentPlayer].Count; i++)
        {
            if (hand[currentPlayer][i].GetComponent<card>().number == number)
            {
                return hand[currentPlayer][i];
            }
        }
      
        return null;
    }

    /// <summary>
    /// Seat 0's name comes from the input text, or the placeholder if nothing was typed; opponents
    /// take the names shown on their labels. It hides the name widgets and starts the first deal.
    /// </summary>
    public void finishEnterNames()
    {
        playerName = new string[4];
        for (int i = 0; i <= 3; i++)
        {
            
            if (i == 0)
            {
                if (inputField[i].text.Length > 0)
                {
                    playerName[i] = inputField[i].GetComponent<InputField>().textComponent.text;
                    
                }
                else
                {
                    playerName[i] = inputField[i].placeholder.GetComponent<Text>().text;
                }
                inputField[i].gameObject.SetActive(false);
                

            }
            else
            {
                playerName[i] = opNameDisplay[i - 1].text;
                opNameDisplay[i - 1].gameObject.transform.parent.gameObject.SetActive(false);
            }

        }


        changeStateTO(DEALINGFIRSTHAND);
    }
    /// <summary>
    /// reset moves the dealer on before the contract index advances, so every new hand has a new
    /// dealer and a new contract.
    /// </summary>
    public void starNextHand()
    {
        reset();
        currentMeldTask++;

        changeStateTO(DEALINGFIRSTHAND);
    }
    /// <summary>
    /// Splits the text asset into lines and gives each opponent one line from its own range: 0–166,
    /// 167–333 and 334–499 (Random.Range with ints excludes the maximum). Because the ranges do not
    /// overlap, the three names come from different lines, and the asset needs at least 500 lines.
    /// </summary>
    void assignRandomNames()
    {
        if (!addednames)
        {
            char[] splitCommand = { '\n' };
            string[] allNames = playerNames.text.Split(splitCommand);
            opNameDisplay[0].text = allNames[UnityEngine.Random.Range(0, 167)];
            opNameDisplay[1].text = allNames[UnityEngine.Random.Range(167, 334)];
            opNameDisplay[2].text = allNames[UnityEngine.Random.Range(334, 500)];
            addednames = true;
        }
    }
    IEnumerator WaitForKeyDown(KeyCode keyCode)
    {
        while (!Input.GetKeyDown(keyCode))
            yield return null;
           
    }
    /// <summary>
    /// Per-seat wish to buy the current discard: rolled randomly for computer seats in drawCard,
    /// and set from the buttons for seat 0.
    /// </summary>
    bool[] wantsExtra;
    /// <summary>
    /// Number of discards each seat has bought this hand; only seats with fewer than four buys are
    /// offered more.
    /// </summary>
    int[] extraDrawn;
    /// <summary>
    /// askStep is the distance from the current player to the seat now being offered the discard.
    /// </summary>
    int askStep;
    public Button extray, extran;
    /// <summary>
    /// If the asked seat accepts and is eligible, it takes the top discard plus one card from the
    /// deck, and the current player goes on to lay off or to meld or discard. Otherwise askStep
    /// moves forward.
    /// </summary>
    public void answerExtra()
    {
        if (wantsExtra[(currentPlayer + askStep) % 4] && extraDrawn[(currentPlayer + askStep) % 4] < 4 && (!alreadyMeld[(currentPlayer + askStep) % 4]))
        {
            extraDrawn[(currentPlayer + askStep) % 4]++;
            sendToHandFromDiscard((currentPlayer + askStep) % 4);
            sendToHandFromDeck((currentPlayer + askStep) % 4);
            if (alreadyMeld[currentPlayer])
            {
                changeStateTO(LAYOFF);
            }
            else
            {
                changeStateTO(WAITFORMELDORDISCARD);
            }

        }
        else
        {
            
            // Starting from 1, the loop body runs once and askStep becomes 2, because its
            // condition only holds while askStep is below 2. So only the seats one and two places
            // after the current player are offered the card. After a refusal at step 2, askStep
            // becomes 3 > 2 and the current player's turn resumes.
            do {
                askStep++;
            } while (askStep < 2 && (extraDrawn[(currentPlayer + askStep) % 4] > 4 || alreadyMeld[(currentPlayer + askStep) % 4]));
            if (askStep > 2)
            {
                if (alreadyMeld[currentPlayer])
                {
                    changeStateTO(LAYOFF);
                }
                else
                {
                    changeStateTO(WAITFORMELDORDISCARD);
                }
            }
            else
            {
                changeStateTO(ASKFOREXTRA);
            }
        }
    }
    /// <summary>
    /// Yes/no button handler for seat 0: it records the answer, resolves the offer and hides both
    /// buttons.
    /// </summary>
    public void extracardplayer0(bool opt)
    {
        wantsExtra[0] = opt;
        answerExtra();
        extran.gameObject.SetActive(false);
        extray.gameObject.SetActive(false);
    }
    /// <summary>
    /// Running totals per seat of card values left in hand at each hand end; updateScores adds to
    /// them and GAMEEND compares them.
    /// </summary>
    int[] points;
    /// <summary>
    /// Adds each seat's remaining card values to its total. When called during dealing, the hands
    /// have just been gathered, so nothing is added. With acv true and seat 0's hand empty, it
    /// updates PlayerPrefs counters based on this hand's results.
    /// </summary>
    public void updateScores(bool acv)
    {
        for (int i = 0; i <= 3; i++)
        {
            int cardValue = 0;
            for (int j = 0; j < hand[i].Count; j++)
            {
                cardValue += hand[i][j].GetComponent<card>().value;
            }
            points[i] += cardValue;
            if (acv && i == 0 && cardValue == 0)
            {
                updateACV("3");
                int shanghaiedOpponents = 0;
                for (int j = 1; j <= 3; j++)
                {
                    if (!alreadyMeld[j])
                    {
                        shanghaiedOpponents++;
                    }
                }
                // Counts opponents that never melded this hand: one or two update counter "2", and
                // all three update counter "4".
                if (shanghaiedOpponents >= 1 && shanghaiedOpponents <= 2)
                {
                    updateACV("2");
                }
                if (shanghaiedOpponents == 3)
                {
                    updateACV("4");
                }
                // Finds the highest total. Because the comparison is >= starting from seat 0, the
                // later seat wins a tie. Counter "5" is updated when that seat is an opponent that
                // has not melded.
                int max = points[0];
                int maxID = 0;
                for (int j=0; j<=3; j++)
                {
                    if (points[j] >= max)
                    {
                        max = points[j];
                        maxID = j;
                    }
                }
                if (maxID > 0 && !alreadyMeld[maxID])
                {
                    updateACV("5");
                }
                // Counter "6" is updated when no card tagged "card" in the scene is both melded
                // and wild.
                bool hasWild = true;
                GameObject[] all = GameObject.FindGameObjectsWithTag("card");
                foreach (GameObject temp in all)
                {
                    if (temp.GetComponent<card>().meld && temp.GetComponent<card>().isWildCard)
                    {
                        hasWild = false;
                        break;
                    }
                }
                if (hasWild)
                {
                    updateACV("6");
                }
            }

        }
        scoresText.text = string.Empty;
        if (STATE != GETNAMES)
        {
            for (int i = 0; i <= 3; i++)
            {
                scoresText.text += ("\n" + playerName[i] + ": " + points[i]);
            }
        }
        if (acv)
        {
            // After every hand end, counter "7" is updated if seat 0 never melded.
            if (!alreadyMeld[0])
            {
                updateACV("7");
            }
        }

    }
    /// <summary>
    /// Increments an integer stored in PlayerPrefs under the given key, starting it at 1 the first
    /// time.
    /// </summary>
    public void updateACV(string name)
    {
        if (!PlayerPrefs.HasKey(name))
        {
            PlayerPrefs.SetInt(name, 1);
        }
        else
        {
            PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name) + 1);
        }
    }

    /// <summary>
    /// Counts cards with exactly this number. Jokers (number -1) are never counted, but twos count
    /// when number is 2.
    /// </summary>
    int simpleCardValueCount(int currentPlayer, int number)
    {
        int count = 0;
        for (int i = 0; i < hand[currentPlayer].Count; i++)
        {
            if (hand[currentPlayer][i].GetComponent<card>().number == number)
            {
                count++;
            }
        }

        return count;
    }
    /// <summary>
    /// Checks the same front and back placements as checkForPossibleLayOff, but uses a temporary
    /// copy of the card so the real card never leaves its list. The copy is taken back out of the
    /// zone after every attempt and destroyed on every return path.
    /// </summary>
    bool canBeUsedInLayoff(GameObject targetCard)
    {
        GameObject targ = Instantiate(cardPrefab);
        targ.GetComponent<card>().number = targetCard.GetComponent<card>().number;
        targ.GetComponent<card>().type = targetCard.GetComponent<card>().type;
        targ.GetComponent<card>().isWildCard = targetCard.GetComponent<card>().isWildCard;
        for (int j = 0; j <= 3; j++)
        {

            if (alreadyMeld[j])
            {
                for (int zones = 0; zones <= 1; zones++)
                {
                    if (meldPattern[currentMeldTask, zones * 2] == SET)
                    {
                        meldZone[j, zones].Insert(0, targ);
                        if (isSet(meldZone[j,zones]))
                        {
                            
                            meldZone[j, zones].Remove(targ);
                            Destroy(targ);

                            return true;
                        }
                        meldZone[j, zones].Remove(targ);

                        meldZone[j, zones].Add(targ);
                        if (isSet(meldZone[j,zones]))
                        {
                            
                            meldZone[j, zones].Remove(targ);
                            Destroy(targ);

                            return true;
                        }
                        meldZone[j,zones].Remove(targ);

                    }
                    else
                    {


                        meldZone[j,zones].Insert(0, targ);
                        if (isRun(meldZone[j,zones]))
                        {
                            
                            meldZone[j, zones].Remove(targ);
                            Destroy(targ);

                            return true;
                        }
                        meldZone[j, zones].Remove(targ);

                        meldZone[j, zones].Add(targ);
                        if (isRun(meldZone[j,zones]))
                        {
                            
                            meldZone[j, zones].Remove(targ);
                            Destroy(targ);

                            return true;
                        }
                        meldZone[j,zones].Remove(targ);

                    }
                }
            }

        }
        Destroy(targ);
        return false;
    }
    /// <summary>
    /// Panel shown in GAMEEND and hidden at the start of GETNAMES; finalMSG on it shows the result.
    /// </summary>
    public GameObject gameEndMenu;
    public Text finalMSG;
}
