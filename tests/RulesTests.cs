/*
 * Unit-tests the game's rule code directly, building components on bare GameObjects instead of
 * loading a scene. Place makes one grid cell with its type, answer letter and text objects. Grid
 * puts the cells into a GamePlay and sets its private activePlaceCount so Shuffle and CheckTrue
 * see them. The other tests cover BigDouble formatting and conversion, time strings, and a
 * currency kept through PlayerPrefs.
 */
using BreakInfinity;
using Dalsaza.system.Currency;
using Dalsaza.Tool.Timer;
using RTLTMPro;
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on, in its own code.</summary>
public class RulesTests
{
    static PlaceController Place(GamePlay.Type type, string letter)
    {
        var g = new GameObject("Place");
        var p = g.AddComponent<PlaceController>();
        p.cell = new GamePlay.Cell { type = type, Letter = letter };
        // The shown letter starts equal to the answer letter. Tests overwrite nowchar to misplace
        // a cell.
        p.nowchar = letter;
        p.char_txt = g.AddComponent<RTLTextMeshPro3D>();
        p.trueObj = new GameObject("True");
        p.selectedObj = new GameObject("Selected");
        return p;
    }

    static GamePlay Grid(params PlaceController[] places)
    {
        var play = new GameObject("GamePlay").AddComponent<GamePlay>();
        play.activePlace.AddRange(places);
        // activePlaceCount is private, and adding to the list does not change it, so reflection
        // sets it to the number of cells.
        typeof(GamePlay).GetField("activePlaceCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(play, places.Length);
        return play;
    }

    [Fact]
    public void Shuffle_keeps_the_letters_a_rearrangement_of_the_answer_and_leaves_clues_and_placed_letters()
    {
        // A clue cell with no letter comes first in the grid, and Shuffle must leave it null.
        var clue = Place(GamePlay.Type.q1, null);
        var letters = new[] { "م", "ن", "و", "ا", "گ" }.Select(l => Place(GamePlay.Type.a, l)).ToArray();
        var play = Grid(letters.Prepend(clue).ToArray());
        // Only cells 0 and 1 are misplaced. After Shuffle they must hold م and ن in either order,
        // cells 2 to 4 stay unchanged, and CheckTrue accepts the result.
        letters[0].nowchar = "x";
        letters[1].nowchar = "y";

        play.Shuffle();

        Assert.Equal(new[] { "م", "ن" }.OrderBy(x => x), letters.Take(2).Select(p => p.nowchar).OrderBy(x => x));
        Assert.Equal(new[] { "و", "ا", "گ" }, letters.Skip(2).Select(p => p.nowchar));
        Assert.Null(clue.nowchar);
        Assert.True(play.CheckTrue());
    }

    [Fact]
    public void CheckTrue_fails_when_a_letter_is_not_one_of_the_answer()
    {
        var letters = new[] { "د", "ر", "و" }.Select(l => Place(GamePlay.Type.a, l)).ToArray();
        var play = Grid(letters);
        // Swapping د and و still passes because each letter is still one of the answer's letters.
        // ز is not, so the check fails.
        letters[0].nowchar = "و";
        letters[2].nowchar = "د";
        Assert.True(play.CheckTrue());
        letters[1].nowchar = "ز";
        Assert.False(play.CheckTrue());
    }

    /// <summary>
    /// Below a thousand, FormatCashInt drops the decimal: 12.5 gives "12.5" and "12". At 1500 and
    /// 2,500,000 both give the K or M form, and -1500 keeps its sign.
    /// </summary>
    [Theory]
    [InlineData(1500, "1.5K", "1.5K")]
    [InlineData(12.5, "12.5", "12")]
    [InlineData(999, "999", "999")]
    [InlineData(2_500_000, "2.5M", "2.5M")]
    [InlineData(-1500, "-1.5K", "-1.5K")]
    [InlineData(0, "0", "0")]
    public void FormatCash_shows_a_short_number_with_its_suffix(double value, string cash, string cashInt)
    {
        Assert.Equal(cash, new BigDouble(value).FormatCash());
        Assert.Equal(cashInt, new BigDouble(value).FormatCashInt());
    }

    [Fact]
    public void ToInt_truncates_and_clamps()
    {
        // 12.9 truncates to 12, and 1e20, past int range, clamps to int.MaxValue.
        Assert.Equal(12, new BigDouble(12.9).ToInt());
        Assert.Equal(int.MaxValue, new BigDouble(1e20).ToInt());
    }

    [Fact]
    public void TimeHelper_formats_minutes_hours_and_right_to_left()
    {
        // 125 seconds is 02:05, and 3700 is 01:01:40. The right-to-left form puts seconds first,
        // as 05:02.
        Assert.Equal("02:05", TimeHelper.ConvertIntToTime(125));
        Assert.Equal("01:01:40", TimeHelper.ConvertIntToTime(3700f));
        Assert.Equal("02:05", TimeHelper.ConvertIntToTime(125f));
        Assert.Equal("05:02", TimeHelper.ConvertIntToTimeRTL(125f));
    }

    [Fact]
    public void A_currency_is_kept_through_PlayerPrefs_and_checked_against_its_balance()
    {
        // Each call builds a fresh currency with the same name. firstCount 40 is set before Init.
        // The second build reads 1290, so Init takes the saved count when one exists.
        CurrencyData.Currency Make()
        {
            var c = new CurrencyData.Currency { name = "TestCoin" + nameof(A_currency_is_kept_through_PlayerPrefs_and_checked_against_its_balance) };
            typeof(CurrencyData.Currency).GetField("firstCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(c, new BigDouble(40));
            c.Init();
            return c;
        }
        var first = Make();
        Assert.Equal(new BigDouble(40), first.nowCount);
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // The changes run under a culture that writes decimals with a comma. Reloading 40 + 1260 -
        // 10 = 1290 shows the saved value survives it.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            first.AddCurrency(1260, "", "");
            first.UseCurrency(10, "", "");
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

        var again = Make();
        Assert.Equal(new BigDouble(1290), again.nowCount);
        // ChekCount passes when the balance covers the amount: 1290 passes and 1291 fails.
        Assert.True(again.ChekCount(1290));
        Assert.False(again.ChekCount(1291));
    }
}
