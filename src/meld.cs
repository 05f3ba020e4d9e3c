/*
 * Holds the requirement data: each RequiredMeld has two RequiredHand slots, each giving a type and
 * a length.
 */
using UnityEngine;

class RequiredHand
{
    public int type;
    public int length;
    public RequiredHand()
    {

    }
}
class RequiredMeld
{
    public RequiredHand[] hand;
    public RequiredMeld()
    {
        hand = new RequiredHand[2];
        for (int i = 0; i < 2; i++)
        {
            hand[i] = new RequiredHand();
        }
    }
}
