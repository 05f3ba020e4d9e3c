// Drives the example's scene as a player does: clicks, taps, typing, drags and waits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
    protected readonly string prefs = Path.GetTempFileName();
    protected Host host;

    public Play()
    {
        UnityEngine.Random.InitState(7);
        host = new Host(prefs);
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    protected GameManager game { get { return host.manager; } }

    protected string Say(string command)
    {
        string said = host.Run(command);
        Assert.Equal(0, Engine.exceptions);
        return said;
    }

    protected void StartGame(string name = "")
    {
        Say("click Play");
        Say("type " + name);
        Say("click Go");
        Say("wait 3");
    }

    protected void WaitUntil(Func<bool> done, float seconds = 900)
    {
        for (float waited = 0; !done(); waited += 0.5f)
        {
            Assert.True(waited < seconds, "waited " + seconds + " s; " + game.mainText.text);
            Say("wait 0.5");
        }
    }

    protected void MyTurn()
    {
        WaitUntil(() => game.currentPlayer == 0 && game.STATE == 1);
    }

    protected static string Face(GameObject card)
    {
        return card.GetComponent<Image>().sprite.name;
    }

    // Screen point of a card as "X Y", for drag.
    protected static string Point(GameObject card)
    {
        Vector2 p = Host.ScreenPoint(card.transform);
        return p.x + " " + p.y;
    }

    // Gives a player the named cards from the deck, or from elsewhere on the table in exchange for a
    // deck card; the cards held before go back into the deck.
    protected void Give(int player, params string[] faces)
    {
        game.deck.AddRange(game.hand[player]);
        game.hand[player].Clear();
        foreach (string face in faces)
        {
            List<List<GameObject>> places = new List<List<GameObject>> { game.deck, game.discard };
            places.AddRange(game.hand);
            places.AddRange(game.meldZone.Cast<List<GameObject>>());
            List<GameObject> place = places.Find(p => p.Exists(c => Face(c) == face));
            GameObject found = place.Find(c => Face(c) == face);
            if (place != game.deck)
            {
                GameObject swap = game.deck.Find(c => Array.IndexOf(faces, Face(c)) < 0);
                game.deck.Remove(swap);
                place.Insert(place.IndexOf(found), swap);
            }
            place.Remove(found);
            found.GetComponent<card>().resetCardProperties();
            game.hand[player].Add(found);
        }
        Say("wait 0.1");
    }
}
