// One short test for each job of the game, played through the example's scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test gets a new Host on its own fresh temporary prefs file, with Random seeded to 7 first,
/// so each run starts from the same random state.
/// </summary>
public class Jobs : Play
{
    [Fact]
    public void Menu_shows_one_layer_and_plays_music_outside_the_game()
    {
        // A Host started with no stored date saves today's as year, month and day joined by
        // hyphens, without zero padding.
        DateTime now = DateTime.Now;
        Assert.Equal(now.Year + "-" + now.Month + "-" + now.Day, PlayerPrefs.GetString("date"));
        Assert.Contains("buttons: Play Stats Rules Quit", Say("show"));
        Say("click Play");
        // After Play only the second of the four menu layers is active, and the menu music stays
        // off until Back.
        Assert.Equal(new[] { false, true, false, false }, host.menu.layer.Select(l => l.activeSelf));
        Assert.False(host.menuMusic.isPlaying);
        Say("click Back");
        Assert.True(host.menuMusic.isPlaying);
        Say("click Rules");
        Say("click Side");
        // Back comes 0.2 s into the side menu's slide; the asserts below check that reopening
        // Rules finds that panel hidden and at x 0.
        Say("wait 0.2");
        Say("click Back");
        Say("click Rules");
        Assert.False(host.menu.hamburger[2].activeSelf);
        Assert.Equal(0, host.menu.hamburger[2].transform.localPosition.x);
        Say("click Back");
        Say("click Quit");
        Assert.True(host.quit);

        // A Host started on a prefs file that already holds a date keeps it; the fixed value shows
        // it was not rewritten.
        PlayerPrefs.SetString("date", "2020-1-2");
        host = new Host(prefs);
        Assert.Equal("2020-1-2", PlayerPrefs.GetString("date"));
    }

    [Fact]
    public void Side_menu_slides_out_to_400_and_back_and_opens_its_link()
    {
        GameObject panel = host.menu.hamburger[1];
        Say("click Stats");
        Say("click Side");
        Say("wait 1");
        Assert.Equal(400, panel.transform.localPosition.x);
        StringWriter printed = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(printed);
        Say("click Link");
        Console.SetOut(console);
        Assert.Contains("open https://", printed.ToString());
        // A second Side click slides the panel back; a second later it is hidden and at x 0.
        Say("click Side");
        Say("wait 1");
        Assert.False(panel.activeSelf);
        Assert.Equal(0, panel.transform.localPosition.x);
    }

    [Fact]
    public void Stats_show_the_first_run_date_games_played_and_counters_with_badges()
    {
        // As the asserts below show, key "9" is read as games played and "2" as the Shanghai a
        // single player count.
        PlayerPrefs.SetInt("9", 4);
        PlayerPrefs.SetInt("2", 12);
        PlayerPrefs.SetInt("1", 5);
        Say("click Stats");
        string shown = Say("show");
        Assert.Contains("You came ABROAD ON " + PlayerPrefs.GetString("date"), shown);
        Assert.Contains("You've played 4 games", shown);
        Assert.Contains("Shanghai a single player /  x 12", shown);
        Assert.Contains("Win a hand /  x 0", shown);
        // With the counts set above, the first two badge images on the third layer's StatsManager
        // get the silver sprite and the third gets none.
        StatsManager stats = host.menu.layer[2].GetComponent<StatsManager>();
        Assert.Equal("silver", stats.curACV[1].sprite.name);
        Assert.Equal("silver", stats.curACV[0].sprite.name);
        Assert.Null(stats.curACV[2].sprite);
    }

    [Fact]
    public void Opponents_get_a_name_from_each_third_of_the_list_and_an_empty_name_is_me()
    {
        Say("click Play");
        string[] names = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "playerNames.txt"));
        string shown = Say("show");
        for (int i = 0; i < 3; i++)
        {
            int at = Array.IndexOf(names, game.opNameDisplay[i].text);
            Assert.InRange(at, i * 167, i * 167 + 166);
            Assert.Contains(names[at], shown);
        }
        Say("click Go");
        Assert.Equal("me", game.playerName[0]);
    }

    [Fact]
    public void Deal_gives_ten_cards_each_and_one_to_the_pile()
    {
        // Four hands of ten plus one pile card take 41 of the 108 cards; the wild cards are
        // counted over deck, pile and hands together.
        StartGame("Anne");
        Assert.All(game.hand, h => Assert.Equal(10, h.Count));
        Assert.Single(game.discard);
        Assert.Equal(108 - 41, game.deck.Count);
        Assert.Equal(12, game.deck.Concat(game.discard).Concat(game.hand.SelectMany(h => h)).Count(c => c.GetComponent<card>().isWildCard));
        string shown = Say("show");
        Assert.Contains("Contract :1", shown);
        Assert.Contains("Anne: 0", shown);
    }

    [Fact]
    public void Draw_takes_from_deck_or_pile_and_after_a_meld_from_the_deck_only()
    {
        StartGame();
        // Taking the pile's top card appends it to the hand and moves from STATE 1 to STATE 2.
        MyTurn();
        GameObject top = game.discard.Last();
        Say("click Pile");
        Assert.Equal(top, game.hand[0].Last());
        Assert.Equal(2, game.STATE);
        // With eleven cards, taps 1 to 6 pick two sets of three, leaving five after the meld; the
        // drag then discards one, leaving four.
        Give(0, "5H", "5S", "5D", "9C", "9H", "9D", "3S", "4S", "7D", "8D", "KC");
        Say("click Meld");
        for (int i = 1; i <= 6; i++)
        {
            Say("tap " + i);
        }
        Say("click Meld");
        Say("click Skip");
        Say("drag 1 640 500");
        MyTurn();
        // Having melded, a pile click takes nothing, while the deck still draws.
        Say("click Pile");
        Assert.Equal(4, game.hand[0].Count);
        Say("click Deck");
        Assert.Equal(5, game.hand[0].Count);
    }

    [Fact]
    public void Buy_gives_the_player_the_discard_and_a_card_from_the_deck()
    {
        StartGame();
        // The buy offer comes with the extray button; after Yes, the hand gains the pile's top
        // card and one more.
        WaitUntil(() => game.extray.gameObject.activeInHierarchy);
        Assert.Contains("do you want to buy", Say("show"));
        GameObject top = game.discard.Last();
        int held = game.hand[0].Count;
        Say("click Yes");
        Assert.Equal(held + 2, game.hand[0].Count);
        Assert.Contains(top, game.hand[0]);
        Assert.False(game.extran.gameObject.activeInHierarchy);
    }

    [Fact]
    public void Meld_lays_a_valid_contract_down_and_drops_an_invalid_one_back()
    {
        StartGame();
        MyTurn();
        Say("click Pile");
        Give(0, "5H", "5S", "5D", "9C", "9H", "JK", "3S", "4S", "7D", "8D", "KC");
        Say("click Meld");
        // These taps pick 5H 5S 9C 9H JK 3S; a picked card shows a caret after its face.
        foreach (string n in new[] { "1", "2", "4", "5", "6", "7" })
        {
            Say("tap " + n);
        }
        Assert.Contains("1:5H^", Say("show"));
        // The invalid choice goes back: all 11 cards stay in hand, no caret remains and the state
        // is still 2.
        Say("click Meld");
        Assert.Equal(11, game.hand[0].Count);
        Assert.DoesNotContain("^", Say("show"));
        Assert.Equal(2, game.STATE);

        Say("click Meld");
        // Taps 1 to 6 give 5H 5S 5D and 9C 9H JK, the joker filling the second set.
        for (int i = 1; i <= 6; i++)
        {
            Say("tap " + i);
        }
        Say("click Meld");
        Assert.Equal(new[] { "5H", "5S", "5D" }, game.meldZone[0, 0].Select(Face));
        Assert.Equal(new[] { "9C", "9H", "JK" }, game.meldZone[0, 1].Select(Face));
        Assert.Equal(5, game.hand[0].Count);
        Assert.Contains("Skip", Say("show"));
    }

    [Fact]
    public void Lay_off_keeps_a_card_that_fits_a_meld_and_returns_one_that_does_not()
    {
        StartGame();
        MyTurn();
        Say("click Pile");
        Give(0, "5H", "5S", "5D", "9C", "9H", "9D", "5C", "7D", "8D", "KC", "QC");
        Say("click Meld");
        for (int i = 1; i <= 6; i++)
        {
            Say("tap " + i);
        }
        Say("click Meld");
        // Left in hand are 5C 7D 8D KC QC; 5C dropped on the fives joins them.
        Say("drag 1 " + Point(game.meldZone[0, 0].Last()));
        Assert.Equal(new[] { "5H", "5S", "5D", "5C" }, game.meldZone[0, 0].Select(Face));
        // 7D dropped on the nines does not fit, so the set stays at three and 7D returns to the
        // end of the hand.
        Say("drag 1 " + Point(game.meldZone[0, 1][0]));
        Assert.Equal(3, game.meldZone[0, 1].Count);
        Assert.Equal("7D", Face(game.hand[0].Last()));
        Say("click Skip");
        Assert.Equal(4, game.STATE);
    }

    [Fact]
    public void Discard_sends_a_card_dragged_up_to_the_pile_and_passes_the_turn()
    {
        StartGame();
        MyTurn();
        GameObject top = game.discard.Last();
        // Before drawing, a card dragged up is not discarded.
        Say("drag 1 640 500");
        Assert.Equal(top, game.discard.Last());
        Assert.Equal(10, game.hand[0].Count);
        Say("click Deck");
        Say("click No");
        Say("click No");
        // Once STATE is 2, the same drag discards the first card and play passes to player 1.
        WaitUntil(() => game.STATE == 2);
        GameObject first = game.hand[0][0];
        Say("drag 1 640 500");
        Assert.Equal(first, game.discard.Last());
        Assert.Equal(10, game.hand[0].Count);
        Assert.Equal(1, game.currentPlayer);
    }

    [Fact]
    public void Reorder_moves_a_card_sideways_within_the_hand()
    {
        StartGame();
        GameObject first = game.hand[0][0];
        // Dropping card 1 on the fourth card's place moves it to index 3.
        Say("drag 1 " + Point(game.hand[0][3]));
        Assert.Equal(3, game.hand[0].IndexOf(first));
        // The moved card is now card 4; dropping it at x 1200 puts it last.
        Say("drag 4 1200 60");
        Assert.Equal(first, game.hand[0].Last());
    }

    [Fact]
    public void Computer_players_draw_meld_lay_off_and_discard_in_turn()
    {
        StartGame();
        MyTurn();
        Say("click Pile");
        Say("drag 1 640 500");
        // Player 1 holds four fives and three nines; by player 2's turn the meld zones must hold
        // exactly 7 more cards.
        Give(1, "5H", "5S", "5D", "5C", "9H", "9S", "9D", "KC", "QD", "JD");
        GameObject mine = game.discard.Last();
        int melded = game.meldZone.Cast<List<GameObject>>().Sum(z => z.Count);
        WaitUntil(() => game.currentPlayer == 2);
        Assert.True(game.alreadyMeld[1]);
        Assert.Equal(melded + 7, game.meldZone.Cast<List<GameObject>>().Sum(z => z.Count));
        MyTurn();
        Assert.NotEqual(mine, game.discard.Last());
    }

    [Fact]
    public void Computer_player_tries_no_run_past_the_ace_and_goes_on_to_discard()
    {
        StartGame();
        game.currentMeldTask = 2;
        WaitUntil(() => game.currentPlayer == 1 && game.STATE == 2);
        // A set and a run of clubs: with the aces in the set, only A, wild, wild is left for the run.
        game.targetType[1, 1] = 4;
        Give(1, "3H", "5S", "10H", "10D", "KH", "KS", "AD", "AH", "AS", "AC", "2D", "JK");
        // The 30 s limit fails the test if player 1 never passes the turn with this hand.
        WaitUntil(() => game.currentPlayer == 2, 30);
    }

    [Fact]
    public void Timer_counts_down_and_plays_for_the_player_when_it_runs_out()
    {
        StartGame();
        MyTurn();
        // After a 5 s wait the count must read 4 to 6 less, allowing a second of rounding either
        // way.
        int left = int.Parse(game.timeText.text);
        Say("wait 5");
        Assert.InRange(int.Parse(game.timeText.text), left - 6, left - 4);
        // Left alone, the human's turn is played out: the hand reaches 11 or STATE becomes 7, and
        // by player 1's turn it is back to 10.
        WaitUntil(() => game.hand[0].Count == 11 || game.STATE == 7, 15);
        WaitUntil(() => game.currentPlayer == 1, 60);
        Assert.Equal(10, game.hand[0].Count);
    }

    [Fact]
    public void Going_out_scores_the_cards_left_and_the_seventh_contract_ends_the_game()
    {
        StartGame();
        for (int contract = 1; contract <= 7; contract++)
        {
            Assert.Contains("Contract :" + contract, Say("show"));
            MyTurn();
            Say("click Pile");
            // Each contract the human is left with only KC and discards it, going out.
            Give(0, "KC");
            if (contract == 1)
            {
                // Player 1's five fixed cards score 72 on the end screen, while the human scores
                // 0.
                Give(1, "AH", "KS", "7D", "JK", "2C");
            }
            Say("drag 1 640 500");
            Say("wait 0.5");
            if (contract == 1)
            {
                string shown = Say("show");
                Assert.Contains("Contract has ended! / me won.", shown);
                Assert.Contains(game.playerName[1] + ": 72", shown);
                Assert.Contains("me: 0", shown);
                Assert.Equal(1, PlayerPrefs.GetInt("3"));
            }
            // Waits for STATE 69, or for the next contract's deal to reach the human's draw with
            // ten cards.
            WaitUntil(() => game.STATE == 69 || game.hand[0].Count == 10 && game.STATE == 1, 30);
        }
        Assert.Contains("Ye Won!", Say("show"));
        Assert.Equal(1, PlayerPrefs.GetInt("9"));
        Assert.Equal(1, PlayerPrefs.GetInt("1"));
    }

    [Fact]
    public void Each_card_move_plays_the_draw_clip()
    {
        StartGame();
        MyTurn();
        // Counting plays before and after catches any clip played; the last one must be named
        // draw.
        int played = host.gameSound.playCount;
        Say("click Pile");
        Assert.True(host.gameSound.playCount > played);
        Assert.Equal("draw", host.gameSound.clip.name);
    }

    [Fact]
    public void Ad_plugin_types_compile()
    {
        // Only checks that the ad plugin's types exist with these values; CustomTemplate is
        // NativeAdType's zero value.
        Assert.Equal(0, (int)Gender.Unknown);
        Assert.Equal(6, (int)AdPosition.Center);
        Assert.True(typeof(IAdLoaderClient).IsInterface && typeof(IMobileAdsClient).IsInterface && typeof(ICustomNativeTemplateClient).IsInterface);
        Assert.Equal(NativeAdType.CustomTemplate, default(NativeAdType));
    }
}
