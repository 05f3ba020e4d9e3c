// The rules the jobs rest on: what makes a set and a run, wild cards included.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Rules : Play
{
    /// <summary>
    /// Looks up each face in the deck, skipping cards already picked, so "JK" twice gives two
    /// jokers; the cards stay in the deck.
    /// </summary>
    List<GameObject> Cards(params string[] faces)
    {
        List<GameObject> cards = new List<GameObject>();
        foreach (string face in faces)
        {
            cards.Add(game.deck.Find(c => Face(c) == face && !cards.Contains(c)));
        }
        return cards;
    }

    [Fact]
    public void Sets_and_runs_take_wild_cards_but_not_only_wild_cards()
    {
        Say("click Play");
        Assert.True(game.isSet(Cards("5H", "JK", "5S")));
        Assert.False(game.isSet(Cards("5H", "JK", "6S")));
        Assert.False(game.isSet(Cards("JK", "2C", "JK")));

        // 2C fills the missing 5H, so twos act as wild too.
        Assert.True(game.isRun(Cards("4H", "2C", "6H")));
        Assert.True(game.isRun(Cards("JK", "3H", "4H")));
        Assert.True(game.isRun(Cards("QH", "KH", "AH")));
        Assert.False(game.isRun(Cards("4H", "JK", "7H")));
        Assert.False(game.isRun(Cards("4H", "5S", "6H")));
        // A run may end on the ace, as QH KH AH does, but cannot continue past it.
        Assert.False(game.isRun(Cards("KH", "AH", "JK")));
        // Two wilds with one natural card fail as a run.
        Assert.False(game.isRun(Cards("JK", "JK", "3H")));
        Assert.False(game.isRun(Cards("JK", "2C", "JK")));
    }
}
