/*
 * Plays the boxing scene as a Run of scripted steps (swipes, taps, button clicks, waits) and
 * checks the log in Output, the fighters' components, the health bars and the run's stored files.
 * Match builds each run and seeds UnityEngine.Random before the first step, so the opponent's
 * random answers follow the seed constants, and each test picks the seed whose answer it needs.
 * The static accessors look objects up by name in the current scene, so they are read only after
 * Match. Count tells how often a text was logged, so a test can require an event once or not at
 * all.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UIHealthAlchemy;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The boxing match (scene UIBox). Seeds fix the opponent's random answer to the first punch.</summary>
public class BoxingTests
{
    // The opponent's answer to the first punch, and when its own first punch comes, for these seeds.
    const int NoAnswer = 12, TwoLand = 2, Blocks = 10, DodgesBack = 33, DodgesDown = 26, EnemyJabsAt1_3s = 16, EnemyPunchesAt1_1s = 35;

    static ShootController Player => Run.Get<ShootController>("t-pose");
    static EnemyShootController Enemy => Run.Get<EnemyShootController>("Enemy");
    static PositionController Gap => Run.Get<PositionController>("t-pose");
    static MaterialHealhBar Bar(string name) => Run.Get<MaterialHealhBar>(name);
    /// <summary>
    /// Positive while the opponent stands further along z; a jab_right with gap target -0.9 should
    /// leave about 0.9.
    /// </summary>
    static float Distance => Run.Find("Enemy").transform.position.z - Run.Find("t-pose").transform.position.z;
    static int Count(Run run, string text) => Regex.Matches(run.Output, Regex.Escape(text)).Count;

    static Run Match(int seed)
    {
        var run = new Run(Play.Scenes.Boxing);
        UnityEngine.Random.InitState(seed);
        run.Steps("wait 0.1");
        return run;
    }

    /// <summary>
    /// Each row gives a gesture in screen pixels, the punch it must start, whether the right hand's
    /// trigger is the armed one, and the gap shift: Gap.offset.z becomes -1 + closer, e.g. -0.8
    /// after jab_left and -1.15 after a direct. A short swipe counts as a tap on its half of the
    /// screen.
    /// </summary>
    [Theory]
    [InlineData("swipe 1200 500 900 500", "jab_right", true, 0.1f)]
    [InlineData("swipe 1200 500 1000 500", "right_direct", true, -0.15f)] // 200 px: short of an eighth of the width
    [InlineData("swipe 900 500 1200 500", "jab_left", false, 0.2f)]
    [InlineData("tap 1400 500", "right_direct", true, -0.15f)]
    [InlineData("swipe 1400 700 1400 500", "appercot_right", true, 0f)]
    [InlineData("tap 500 500", "left_direct", false, -0.15f)]
    [InlineData("swipe 500 700 500 500", "left_direct", false, -0.15f)] // 200 px down: short of a quarter of the height
    [InlineData("swipe 500 800 500 500", "appercot_left", false, 0.2f)]
    public void GesturesPlayTheirPunchArmTheHandShiftTheGapAndLockInput(string gesture, string punch, bool right, float closer)
    {
        // Blocks makes the opponent block, so the gap keeps the punch's shift to be read; a landed
        // punch puts it back at -1.
        using var run = Match(Blocks);
        run.Steps(gesture);
        Assert.Contains("animator t-pose: " + punch, run.Output);
        Assert.Equal(right, Player.right.enabled);
        Assert.Equal(!right, Player.left.enabled);
        Assert.Equal(-1 + closer, Gap.offset.z, 3);
        Assert.True(Player.block);

        // This tap falls in the lock and must start no second punch; the wait outlasts the lock.
        run.Steps("tap 1400 500; wait 0.3");
        Assert.Equal(1, Count(run, "animator t-pose: "));
        Assert.False(Player.block);
        // The distance closes toward the new gap, within half the shift: for a direct, within
        // 0.076 of 1.15.
        Assert.InRange(Math.Abs(Distance - (1 - closer)), 0, Math.Abs(closer) / 2 + 0.001f);
    }

    [Fact]
    public void OpponentBlocksForOneToTwoSecondsThenLowersItsGuard()
    {
        using var run = Match(Blocks);
        Transform head = Run.Find("EnemyHead").transform;
        // 0.05 s after the tap the opponent already blocks: guard collider on, head collider off,
        // head up from 1.6 to 2.3, bar full.
        run.Steps("tap 1400 500; wait 0.05");
        Assert.Contains("warning: DISABLE WORK", run.Output);
        Assert.False(Player.right.enabled);
        Assert.True(Run.Get<SphereCollider>("EnemyBlock").enabled);
        Assert.False(Run.Get<SphereCollider>("EnemyHeadCollider").enabled);
        Assert.Equal(2.3f, head.localPosition.y, 3);
        Assert.Equal(1f, Bar("HealthEnemy").Value);

        // Still blocking 0.95 s after the tap and done by 2.05 s, so the block lasts between these
        // two times.
        run.Steps("wait 0.9");
        Assert.True(Run.Get<SphereCollider>("EnemyBlock").enabled);
        run.Steps("wait 1.1");
        Assert.Contains("blockButtonEnd", run.Output);
        Assert.False(Run.Get<SphereCollider>("EnemyBlock").enabled);
        Assert.True(Run.Get<SphereCollider>("EnemyHeadCollider").enabled);
        Assert.Equal(1.6f, head.localPosition.y, 3);
    }

    [Theory]
    [InlineData(DodgesBack, "animator Enemy: DodgeBack")]
    [InlineData(DodgesDown, "animator Enemy: DodgeDown")]
    [InlineData(NoAnswer, null)]
    public void OtherwiseTheOpponentMayDodgeBackOrDownAndADodgedPunchMisses(int seed, string dodge)
    {
        using var run = Match(seed);
        run.Steps("tap 1400 500");
        Assert.DoesNotContain("] blockButtonStart", run.Output);
        Assert.Equal(dodge != null ? 1 : 0, Count(run, "animator Enemy: Dodge"));
        if (dodge != null) Assert.Contains(dodge, run.Output);
        // The punch either lands, sounding on the opponent's head collider and draining its bar,
        // or misses the dodge and leaves the bar full.
        run.Steps("wait 1.2");
        Assert.Equal(dodge != null ? 0 : 1, Count(run, "sound: EnemyHeadCollider"));
        Assert.Equal(dodge != null, Bar("HealthEnemy").Value == 1);
    }

    [Theory]
    [InlineData("dodgeBackButtonStart")]
    [InlineData("dodgeDownButtonStart")]
    public void TheEnemysPunchDuringThePlayersDodgeMisses(string button)
    {
        using var run = Match(EnemyJabsAt1_3s);
        // The dodge starts 1.0 s into the match, before the 1.3 s jab, and is held; no TRIGGER
        // line means no hit landed.
        run.Steps($"wait 0.9; click {button}; wait 1.5");
        Assert.Contains("animator Enemy: jab_left", run.Output);
        Assert.DoesNotContain("TRIGGER", run.Output);
        Assert.Equal(1f, Bar("HealthPlayer").Value);
    }

    [Theory]
    [InlineData("swipe 1200 500 900 500", 1, "right_hit")]
    [InlineData("swipe 900 500 1200 500", 3, "left_hit")]
    [InlineData("swipe 1400 700 1400 500", 2, "appercot_hit")]
    [InlineData("swipe 500 800 500 500", 4, "appercot_hit")]
    [InlineData("tap 1400 500", 0, "direct_hit")]
    [InlineData("tap 500 500", 5, "direct_hit")]
    public void ALandedPunchIsDisarmedSoundsDrainsTheBarAndPlaysItsReaction(string gesture, int state, string reaction)
    {
        using var run = Match(NoAnswer);
        run.Steps(gesture + "; wait 0.05");
        Assert.Contains("TRIGGER " + state, run.Output);
        Assert.False(Player.left.enabled || Player.right.enabled);
        Assert.Equal(-1f, Gap.offset.z, 3);
        Assert.Equal(1, Count(run, "sound: EnemyHeadCollider punch_"));
        Assert.Contains("animator Enemy: " + reaction, run.Output);
        run.Steps("wait 1");
        // The bar eases toward 1 - power and may rest up to 0.01 above it after a second, but not
        // more than 0.001 below.
        Assert.InRange(Bar("HealthEnemy").Value, 1 - Player.power - 0.001f, 1 - Player.power + 0.01f);
    }

    [Fact]
    public void APunchLandedDuringTheDrainTakesItsPowerFromWhereTheDrainEnds()
    {
        using var run = Match(TwoLand);
        // The second tap comes 0.4 s after the first, past the input lock but while the first
        // drain still runs.
        run.Steps("tap 1400 500; wait 0.4; tap 1400 500; wait 0.05");
        Assert.Equal(2, Count(run, "TRIGGER 0"));
        run.Steps("wait 1.5");
        // The drains add up: power p twice leaves 1 - 2p within 0.001, e.g. 0.5 for p = 0.25.
        Assert.Equal(1 - 2 * Player.power, Bar("HealthEnemy").Value, 3);
    }

    [Fact]
    public void TheEnemyPunchDrainsThePlayersBarWithItsReaction()
    {
        using var run = Match(EnemyJabsAt1_3s);
        // 0.1 + 1.25 = 1.35 s into the match, just after the 1.3 s jab the seed name gives.
        run.Steps("wait 1.25");
        Assert.Contains("animator Enemy: jab_left", run.Output);
        Assert.Contains("animator t-pose: left_hit", run.Output);
        Assert.Equal(1, Count(run, "sound: HeadCollider punch_"));
        Assert.False(Enemy.left.enabled);
        run.Steps("wait 1");
        Assert.InRange(Bar("HealthPlayer").Value, 1 - Enemy.power - 0.001f, 1 - Enemy.power + 0.01f);
    }

    [Fact]
    public void TheEnemySkipsItsTurnWhileBlocking()
    {
        using var run = Match(EnemyJabsAt1_3s);
        // Started before the 1.3 s jab and lasting past the 1.5 s the test reaches.
        Enemy.startBlockFor(1.5f);
        run.Steps("wait 1.4");
        Assert.DoesNotContain("animator Enemy: jab_left", run.Output);
        Assert.Equal(-1, Enemy.mainState);
    }

    [Fact]
    public void APunchOnThePlayersBlockPlaysABlockSoundAndPushesBack()
    {
        using var run = Match(EnemyJabsAt1_3s);
        // Blocking from 0.1 s through the jab: the block collider takes it, so no hit or damage
        // follows and the gap goes from -1 to -1.1.
        run.Steps("click blockButtonStart; wait 1.25");
        Assert.Contains("BLOCK HIT", run.Output);
        Assert.Equal(1, Count(run, "sound: CapsuleForBlock block_"));
        Assert.DoesNotContain("sound: HeadCollider", run.Output);
        Assert.DoesNotContain("left_hit", run.Output);
        Assert.False(Enemy.left.enabled);
        Assert.Equal(-1.1f, Gap.offset.z, 3);
        Assert.Equal(1f, Bar("HealthPlayer").Value);
    }

    [Fact]
    public void BlockButtonRaisesTheHeadAndSwapsTriggersUntilReleased()
    {
        using var run = Match(NoAnswer);
        Transform head = Run.Find("FakeHeadPositionPlayer").transform;
        run.Steps("click blockButtonStart; tap 1400 500");
        Assert.False(Run.Get<SphereCollider>("HeadCollider").enabled);
        Assert.True(Run.Get<SphereCollider>("CapsuleForBlock").enabled);
        Assert.Equal(2.3f, head.localPosition.y, 3);
        Assert.True(Run.Get<Animator>("t-pose").GetBool("Block"));
        Assert.DoesNotContain("animator t-pose", run.Output);

        run.Steps("click blockButtonEnd");
        Assert.True(Run.Get<SphereCollider>("HeadCollider").enabled);
        Assert.False(Run.Get<SphereCollider>("CapsuleForBlock").enabled);
        Assert.Equal(1.6f, head.localPosition.y, 3);
        Assert.False(Run.Get<Animator>("t-pose").GetBool("Block"));
        run.Steps("tap 1400 500");
        Assert.Contains("animator t-pose: right_direct", run.Output);
    }

    [Fact]
    public void BlockIsRefusedDuringThePunchLock()
    {
        using var run = Match(NoAnswer);
        // The block click right after the tap falls in the punch lock and changes neither collider
        // nor head height.
        run.Steps("tap 1400 500; click blockButtonStart");
        Assert.True(Run.Get<SphereCollider>("HeadCollider").enabled);
        Assert.Equal(1.6f, Run.Find("FakeHeadPositionPlayer").transform.localPosition.y, 3);
    }

    [Theory]
    [InlineData("dodgeBackButton", "DodgeBack")]
    [InlineData("dodgeDownButton", "DodgeDown")]
    public void DodgeButtonsDodgeAndLockInputWhileHeld(string button, string dodge)
    {
        using var run = Match(NoAnswer);
        // Half a second into a held dodge, both the tap and the block click are ignored.
        run.Steps($"click {button}Start; wait 0.5; tap 1400 500; click blockButtonStart");
        Assert.Contains("animator t-pose: " + dodge, run.Output);
        Assert.DoesNotContain("right_direct", run.Output);
        Assert.True(Run.Get<SphereCollider>("HeadCollider").enabled);
        run.Steps($"click {button}End; tap 1400 500");
        Assert.Contains("animator t-pose: right_direct", run.Output);
    }

    [Fact]
    public void BackToIdleRestoresTheGapHeadAndTriggers()
    {
        using var run = Match(Blocks);
        // The block click 0.5 s after the tap is accepted, the lock being over; the gap still
        // holds the direct's -1.15.
        run.Steps("tap 1400 500; wait 0.5; click blockButtonStart");
        Assert.Equal(-1.15f, Gap.offset.z, 3);
        Assert.False(Run.Get<SphereCollider>("HeadCollider").enabled);

        // By then the IDLE_BEH reset offset has been logged twice; going idle undoes the block and
        // disarms both hands.
        run.Steps("wait 0.5");
        Assert.Equal(2, Count(run, "IDLE_BEH=(0.00, 0.00, -1.00)"));
        Assert.Equal(-1f, Gap.offset.z, 3);
        Assert.Equal(Vector3.zero, Gap.offsetRotation);
        Assert.True(Run.Get<SphereCollider>("HeadCollider").enabled);
        Assert.False(Run.Get<SphereCollider>("CapsuleForBlock").enabled);
        Assert.Equal(1.6f, Run.Find("FakeHeadPositionPlayer").transform.localPosition.y, 3);
        Assert.False(Player.left.enabled || Player.right.enabled);
    }

    [Fact]
    public void KnockOutWinStoresFifteenCoinsOnceAndLoadsTheMenuWithAnAd()
    {
        using var run = Match(NoAnswer);
        // Coins start at 5 and the ad counter at 3; power 1 on both sides makes the one landed
        // punch a knock-out.
        run.File("mv", "5");
        run.File("adcount", "3");
        Player.power = 1;
        Enemy.power = 1;
        run.Steps("tap 1400 500; wait 0.05");
        Assert.Contains("animator Enemy: death", run.Output);
        Assert.False(Gap.enabled);
        Assert.Same(Run.Find("FakeHeadPositionPlayer").transform, Run.Get<CameraTargetBox>("Main Camera").targetRotation);
        Assert.Equal("You Win!", Run.Get<Text>("Result").text);

        run.Steps("wait 1");
        Assert.InRange(Run.Find("Result").transform.localScale.x, 1.15f, 1.2f);
        run.Steps("wait 4");
        Assert.Equal("+15", Run.Get<Text>("PlusMoney").text);
        // About five seconds after the punch (0.05 + 1 + 4) the 15 coins join the stored 5.
        Assert.Equal("20", run.Read("mv"));
        run.Steps("tap 1400 500; wait 0.05");
        Assert.Equal("20", run.Read("mv"));
        Assert.Equal(1, Count(run, "TRIGGER"));
        Assert.Equal(1f, Bar("HealthPlayer").Value);
        Assert.Equal("You Win!", Run.Get<Text>("Result").text);
        // Still boxing about 5.1 s after the punch, the menu by 5.6 s; that load shows one
        // interstitial and raises adcount to 4.
        Assert.Equal(Play.Scenes.Boxing, Run.Scene);
        run.Steps("wait 0.5");
        Assert.Equal(Play.Scenes.Menu, Run.Scene);
        Assert.Contains("ad shown: interstitial", run.Output);
        Assert.Equal("4", run.Read("adcount"));
    }

    [Fact]
    public void TheFourthLandedQuarterPunchKnocksThePlayerOut()
    {
        using var run = Match(NoAnswer); // standing still, the opponent's 2nd and 3rd punches land 1.14 s apart
        // Tenth-second steps, at most 400 (40 s), until the player's death animation; with no
        // input sent, four opponent hits, each a quarter of the bar, empty it.
        for (int i = 0; i < 400 && !run.Output.Contains("animator t-pose: death"); i++) run.Steps("wait 0.1");
        Assert.Equal(4, Count(run, "TRIGGER"));
        Assert.Equal("You Lose!", Run.Get<Text>("Result").text);
    }

    [Fact]
    public void KnockOutLossStopsTheEnemyAndLoadsTheMenuWithoutCoinsOrAd()
    {
        using var run = Match(EnemyPunchesAt1_1s);
        // With power 1 the opponent's 1.1 s punch ends the match before the 1.35 s check.
        Enemy.power = 1;
        run.Steps("wait 1.25");
        Assert.Contains("animator t-pose: death", run.Output);
        Assert.Equal("You Lose!", Run.Get<Text>("Result").text);
        Assert.Null(Run.Find("PlusMoney"));
        Assert.False(Gap.enabled);
        Assert.Same(Run.Find("FakeHeadPositionPlayer").transform, Run.Get<CameraTargetBox>("Main Camera").targetRotation);

        // After the loss, punches at power 1 land nothing: one TRIGGER only, opponent idle, its
        // bar full.
        Player.power = 1;
        run.Steps("tap 1400 500; wait 0.5; tap 500 500; wait 3");
        Assert.Equal(1, Count(run, "TRIGGER"));
        Assert.Equal(-1, Enemy.mainState);
        Assert.Equal(1f, Bar("HealthEnemy").Value);
        Assert.Equal("You Lose!", Run.Get<Text>("Result").text);
        // About 6.9 s into the match the menu loads, with no coins stored and no ad, yet adcount
        // reads 1.
        run.Steps("wait 2");
        Assert.Equal(Play.Scenes.Menu, Run.Scene);
        Assert.Null(run.Read("mv"));
        Assert.DoesNotContain("ad shown", run.Output);
        Assert.Equal("1", run.Read("adcount"));
    }
}
