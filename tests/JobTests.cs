/*
 * Plays Game with the same text commands stdin takes and checks the status line each one returns,
 * always from a scene freshly loaded by Load. Shared openings, up to a full three-hit win, set up
 * each case before the tests assert on moving, throwing, reloading, winning, restarting and the
 * chocolate refill.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class JobTests
{
    static string Started()
    {
        Game.Load();
        return Game.Do("start");
    }

    static string Run(params string[] commands)
    {
        string status = null;
        foreach (var command in commands)
            status = Game.Do(command);
        return status;
    }

    /// <summary>
    /// Each of the three rounds throws, reloads so the next throw has ammo, and waits 60 frames for
    /// the shot to land.
    /// </summary>
    static string Win(string throwKey, string reloadKey)
    {
        Started();
        string status = null;
        for (int i = 0; i < 3; i++)
            status = Run(throwKey, reloadKey, "- 60");
        return status;
    }

    [Fact]
    public void LaunchOpensPausedBehindTheMenuWithMusic()
    {
        Game.Load();
        // With the menu up and time at 0, 20 frames holding both players' move and jump keys leave
        // positions and ammo at their start values.
        Assert.StartsWith("menu=on time=0 P1=(-6.0,0.5) ammo1=1 sugar1=1 P2=(6.0,0.5)", Game.Do("D+X+J+M 20"));
        Assert.True(Object.FindFirstObjectByType<AudioSource>().isPlaying);
    }

    [Fact]
    public void StartHidesTheMenuAndRunsTime()
    {
        Assert.StartsWith("menu=off time=1", Started());
        Assert.All(Object.FindFirstObjectByType<Menu>().players, rb => Assert.Equal(RigidbodyType2D.Dynamic, rb.bodyType));
    }

    [Theory]
    [InlineData("Player1", "D", "A", "X")]
    [InlineData("Player2", "L", "J", "M")]
    public void PlayerRunsTurnsAndJumpsFromTheGroundOnly(string tag, string right, string left, string jump)
    {
        Started();
        var player = GameObject.FindGameObjectWithTag(tag).transform;
        float x = player.position.x;
        Game.Do(right + " 10");
        Assert.True(player.position.x > x + 1);
        float facing = player.localScale.x;
        Game.Do(left + " 20");
        Assert.True(player.position.x < x - 1);
        Assert.Equal(-facing, player.localScale.x);
        // The first jump and 30 idle frames lift the player above y = 5; the second press comes in
        // mid-air and must not lift it again, so 140 frames later it rests at 0.5.
        Game.Do(jump);
        Game.Do("- 30");
        Assert.True(player.position.y > 5);
        Game.Do(jump);
        Game.Do("- 140");
        Assert.Equal(0.5f, player.position.y, 0.01f);
    }

    [Theory]
    [InlineData("1", "C", "T", "A", "hearts=2/3")]
    [InlineData("2", "N", "Y", "L", "hearts=3/2")]
    public void PlayerThrowsAndReloads(string player, string throwKey, string reloadKey, string turnKey, string hit)
    {
        Started();
        Assert.Contains($"ammo{player}=0 sugar{player}=0", Game.Do(throwKey));
        Assert.Contains(hit, Game.Do("- 60"));
        Assert.Contains($"ammo{player}=0 sugar{player}=0", Game.Do(throwKey));
        Assert.Contains($"ammo{player}=1 sugar{player}=1", Game.Do(reloadKey));
        // Turned away from the opponent, the next throw must miss, so hearts stay at the count the
        // first hit left.
        Game.Do(turnKey);
        Game.Do(throwKey);
        Assert.Contains(hit, Game.Do("- 100"));
    }

    [Fact]
    public void Player2ReloadStopsAtMaxAmmoWhileSugarCounts()
    {
        Started();
        // A '-' frame between presses releases Y so each press counts anew; three reloads from 1
        // cap ammo at 3 while sugar reaches 4.
        Assert.Contains("ammo2=3 sugar2=4", Run("Y", "-", "Y", "-", "Y"));
    }

    [Theory]
    [InlineData("C", "T", "hearts=0/3", "win=Elleza")]
    [InlineData("N", "Y", "hearts=3/0", "win=Dravorio")]
    public void ThreeHitsWinAndStopTime(string throwKey, string reloadKey, string hearts, string win)
    {
        var status = Win(throwKey, reloadKey);
        Assert.Contains("time=0", status);
        Assert.Contains(hearts, status);
        Assert.EndsWith(win, status);
    }

    [Theory]
    [InlineData("C", "T")]
    [InlineData("N", "Y")]
    public void RestartAfterAWinLoadsTheRoundAfresh(string throwKey, string reloadKey)
    {
        Win(throwKey, reloadKey);
        Assert.Equal("menu=on time=0 P1=(-6.0,0.5) ammo1=1 sugar1=1 P2=(6.0,0.5) ammo2=1 sugar2=1 hearts=3/3 chocolate=none win=none",
            Game.Do("restart"));
    }

    [Fact]
    public void ChocolateFallsForAPlayerOutOfAmmoAndRefillsWhoCatchesIt()
    {
        Started();
        Assert.Contains("chocolate=none", Game.Do("- 150"));
        // After ammo runs out, walking right toward the spawner at x = 0 leaves no chocolate
        // showing, and later ammo and sugar are back at 1.
        Game.Do("C");
        Assert.Contains("chocolate=none", Game.Do("D 38"));
        Assert.Contains("ammo1=1 sugar1=1", Game.Do("- 200"));
        Game.Do("C");
        Game.Do("A 30");
        // After spending the refill and walking left, the chocolate must fall unclaimed to (0,-5)
        // and later show again at the spawner's (0,5).
        var falls = Enumerable.Range(0, 500).Select(_ => Game.Do("-").Split("chocolate=")[1]).ToList();
        int missed = falls.IndexOf("(0.0,-5.0) win=none");
        Assert.True(missed > 0 && falls.IndexOf("(0.0,5.0) win=none", missed) > missed);
    }
}
