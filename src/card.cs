/*
 * Lets the player drag a card in hand 0, click it to mark it for a meld, and on release either
 * discard it, lay it off onto a meld on the table, or move it to a new place in the hand. The drag
 * handlers convert the pointer into a fixed 1280x720 space centred on the origin and store the
 * result in potentialX and potentialY, which OnEndDrag then reads to choose an outcome. Every
 * action goes through the tagged "manager" object's GameManager component and is allowed only
 * while canMoveCards() holds and the card is not yet in a finished meld.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class card : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public int value;
    public bool isWildCard;
    public int type;
    public int number;
    public GameObject gameManager;
    public GameObject canvas;
    /// <summary>
    /// Last drag position in the 1280x720 space; OnEndDrag reads it, so it keeps the previous
    /// drag's value if OnDrag never ran.
    /// </summary>
    private float potentialX;
    private float potentialY;
    /// <summary>
    /// Toggled by clicks during melding; true while the card is raised 25 units.
    /// </summary>
    public bool potentialMeld;
    /// <summary>
    /// Set once the card completes a meld while laying off; from then on the drag handlers ignore
    /// the card.
    /// </summary>
    public bool meld;
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("manager");
        canvas = GameObject.FindGameObjectWithTag("canvas");
        // Button clicks only toggle the meld selection and never move the card through the drag
        // path.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            addToPotentialMeld();
        });
        potentialMeld = false;
    }
    void Update()
    {
    }
    public void OnBeginDrag(PointerEventData data)    
    {
        if (gameManager.GetComponent<GameManager>().canMoveCards() && meld == false)
        {
            // Cleared for the duration of the drag and set again when the drag ends.
            gameManager.GetComponent<GameManager>().noCardInHandMoving = false;
        }
        Debug.Log("meld is "+meld);
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (gameManager.GetComponent<GameManager>().canMoveCards() && meld == false)
        {
            // Pointer pixels are divided by the screen resolution to get a 0..1 fraction, so the
            // same card position results at any resolution.
            float realXPos = eventData.position.x / gameManager.GetComponent<GameManager>().actualXRes;
            float realYPos = eventData.position.y / gameManager.GetComponent<GameManager>().actualYRes;
            // The fraction is mapped onto the centred 1280x720 space, so 0.5 gives 0, 0 gives -640
            // and 1 gives 640.
            potentialX = (-640) + (realXPos * 1280);
            potentialY = (-360) + (realYPos * 720);
            transform.localPosition = new Vector2(potentialX, potentialY);
            // Moving the card to the end of its parent's children draws it on top of its siblings
            // while it is dragged.
            transform.SetAsLastSibling();
        }
    }
    public void OnEndDrag(PointerEventData data)
    {
        if (gameManager.GetComponent<GameManager>().canMoveCards() && meld == false)
        {
            gameManager.GetComponent<GameManager>().noCardInHandMoving = true;
            //discard to discard area
            if (gameManager.GetComponent<GameManager>().canDiscardCard() && potentialY > -100)
            {
                if(gameManager.GetComponent<GameManager>().currentPlayer == 0)
                {
                    gameManager.GetComponent<GameManager>().sendThisCardToDiscard(gameObject, 0);
                    // The game either ends after the discard or moves on to the next turn.
                    if (gameManager.GetComponent<GameManager>().canEndGame())
                    {
                        gameManager.GetComponent<GameManager>().endGame();
                    }
                    else
                    {
                        gameManager.GetComponent<GameManager>().startTurn();
                    }
                }
            }//if player is laying off, check position
            else if(gameManager.GetComponent<GameManager>().isLayingOff() && gameManager.GetComponent<GameManager>().currentPlayer == 0)
            {
                List<GameObject>[,] meldTable = gameManager.GetComponent<GameManager>().meldZone;
                int id = gameManager.GetComponent<GameManager>().currentMeldTask;
                int j;
                bool meldComplete = false;
                BoxCollider2D col = this.gameObject.GetComponent<BoxCollider2D>();
                // Finds every collider that overlaps this card's box, and the card's own collider
                // is among them, so more than one hit means it touches something else.
                Collider2D[] hitColliders = Physics2D.OverlapAreaAll(col.bounds.min, col.bounds.max);
                if(hitColliders.Length > 1)
                {
                    foreach (Collider2D hitCollider in hitColliders)
                    {
                        if (meldComplete)
                        {
                            break;
                        }
                        // The table is searched as 4 rows by 2 melds, and the card can join a meld
                        // only when it is dropped on that meld's first or last card.
                        for (int u = 0; u < 4; u++)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                j = meldTable[u, i].Count;
                                if (j > 0)
                                {
                                    if (meldTable[u, i][0] == hitCollider.gameObject)
                                    {
                                        gameManager.GetComponent<GameManager>().appendToMeldZoneLeft(gameObject, gameManager.GetComponent<GameManager>().hand[0], gameManager.GetComponent<GameManager>().meldZone[u,i]);
                                        // Column i*2 of the current task's meldPattern decides the
                                        // check: 1 means the group must be a set, and any other
                                        // value means it must be a run.
                                        if (gameManager.GetComponent<GameManager>().meldPattern[id, i*2] == 1)
                                        {
                                            meldComplete = gameManager.GetComponent<GameManager>().isSet(gameManager.GetComponent<GameManager>().meldZone[u, i]);
                                        }
                                        else
                                        {
                                            meldComplete = gameManager.GetComponent<GameManager>().isRun(gameManager.GetComponent<GameManager>().meldZone[u, i]);
                                        }

                                        if (meldComplete == false)
                                        {
                                            // If the group is no longer a valid set or run, the
                                            // card now at the front goes back to hand 0.
                                            gameManager.GetComponent<GameManager>().sendThisCardFromTO(gameManager.GetComponent<GameManager>().meldZone[u, i][0], gameManager.GetComponent<GameManager>().meldZone[u, i], gameManager.GetComponent<GameManager>().hand[0]);
                                        }
                                        else
                                        {
                                            meld = true;
                                        }
                                       
                                    }
                                    else if (meldTable[u, i][j-1] == hitCollider.gameObject)
                                    {
                                        gameManager.GetComponent<GameManager>().appendToMeldZoneRight(gameObject, gameManager.GetComponent<GameManager>().hand[0], gameManager.GetComponent<GameManager>().meldZone[u, i]);
                                        if (gameManager.GetComponent<GameManager>().meldPattern[id, i*2] == 1)
                                        {
                                            meldComplete = gameManager.GetComponent<GameManager>().isSet(gameManager.GetComponent<GameManager>().meldZone[u, i]);
                                        }
                                        else
                                        {
                                            meldComplete = gameManager.GetComponent<GameManager>().isRun(gameManager.GetComponent<GameManager>().meldZone[u, i]);
                                        }

                                        if (meldComplete == false)
                                        {
                                            // If the check fails, the card now at the end of the
                                            // meld goes back to hand 0.
                                            gameManager.GetComponent<GameManager>().sendThisCardFromTO(gameManager.GetComponent<GameManager>().meldZone[u, i][meldTable[u, i].Count - 1], gameManager.GetComponent<GameManager>().meldZone[u, i], gameManager.GetComponent<GameManager>().hand[0]);
                                        }
                                        else
                                        {
                                            meld = true;
                                        }
                                       
                                    }                               
                                }                      
                            }
                        }
                    }                    
                }
            }//reorder hand
            else
            {
                // positions[1] acts as the slot width, and a drop within half of it either side of
                // a card's x counts as landing on that card.
                float[] positions = gameManager.GetComponent<GameManager>().positions(gameManager.GetComponent<GameManager>().hand[0].Count, 0);
                int pos = gameManager.GetComponent<GameManager>().hand[0].IndexOf(this.gameObject);
                for(int i=0; i<gameManager.GetComponent<GameManager>().hand[0].Count; i++)
                {
                    if(pos != i)
                    {
                        // For example, with a width of 80 and a card at x = 100, a drop anywhere
                        // from 60 to 140 takes that card's index.
                        if (potentialX >= (gameManager.GetComponent<GameManager>().hand[0][i].transform.localPosition.x) - (positions[1] / 2))
                        {
                            if (potentialX <= (gameManager.GetComponent<GameManager>().hand[0][i].transform.localPosition.x) + (positions[1] / 2))
                            {
                                // After the Remove, the Insert puts the card at the index of the
                                // card it was dropped on.
                                gameManager.GetComponent<GameManager>().hand[0].Remove(this.gameObject);
                                gameManager.GetComponent<GameManager>().hand[0].Insert(i, this.gameObject);
                                return;
                            }
                        }
                    }
                }
                // A drop left of the first slot moves the card to the front.
                if (potentialX < ((gameManager.GetComponent<GameManager>().hand[0][0].transform.localPosition.x) - (positions[1] / 2)))
                {
                    gameManager.GetComponent<GameManager>().hand[0].Remove(this.gameObject);
                    gameManager.GetComponent<GameManager>().hand[0].Insert(0, this.gameObject);
                    return;
                }
                // A drop right of the last slot moves the card to the end, because after the
                // Remove, Count is one past the last index.
                if (potentialX > (gameManager.GetComponent<GameManager>().hand[0][gameManager.GetComponent<GameManager>().hand[0].Count - 1].transform.localPosition.x) + (positions[1] / 2))
                {
                    gameManager.GetComponent<GameManager>().hand[0].Remove(this.gameObject);
                    gameManager.GetComponent<GameManager>().hand[0].Insert(gameManager.GetComponent<GameManager>().hand[0].Count, this.gameObject);
                    return;
                }
            }
            // A drop that matches no slot leaves the hand order unchanged.
            gameManager.GetComponent<GameManager>().noCardInHandMoving = true;
        }
    }
    public void addToPotentialMeld()
    {
        // Clicks do anything only while the manager reports melding, and each click raises or
        // lowers the card by 25 units in turn.
        if (gameManager.GetComponent<GameManager>().isMelding())
        {
            if (!potentialMeld)
            {
                transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y + 25);
            }
            else
            {
                transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - 25);

            }
            potentialMeld = !potentialMeld;
        }      
    }
    /// <summary>
    /// Clears both meld flags but leaves the card's position unchanged, so any 25-unit raise stays
    /// in place.
    /// </summary>
    public void resetCardProperties()
    {
        potentialMeld = false;
        meld = false;
    }
}
