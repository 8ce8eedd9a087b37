/*
 * Exercises notifications, language and music through the settings popup. It checks both the live
 * objects and what survives a quit and a fresh Start. Reminders are read from
 * UM_NotificationController.Pending, and the list is fetched again after a restart. The language
 * checks scan every active Text for characters at or above U+3000, and the music test watches the
 * AudioSource's clip, volume and play state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J19 notifications, J20 language, J21 music.</summary>
public class SettingsTests
{
    /// <summary>
    /// Raw word, so a test can pick its JP or En text.
    /// </summary>
    static Word W(int id) => WordManager.GetWordById(id);

    [Fact]
    public void RemindersFollowTutorial4TheToggleAndTheLanguage()
    {
        using var p = new Play();
        // Tutorials 0, 2 and 3 are done, so tutorial 4 comes after the skill.
        p.Restart(away: null, wait: 0, done: new[] { 0, 2, 3 });
        var pending = UM_NotificationController.Pending;
        // The skill is used and runs out; no reminder is scheduled until tutorial 4's OK is
        // clicked.
        p.Run("wait 5", "click BtSkill", "wait 31", "wait 3");
        Assert.Empty(pending);
        p.Run("click BtTutorialOK");
        Assert.True(PlayerPrefs.HasKey("Tutorial4"));
        // That click schedules one reminder, word 11001 in Japanese, about five minutes out.
        Assert.Equal(W(11001).JP, Assert.Single(pending).Message);
        Assert.InRange(pending[0].Seconds, 296, 305);

        // Pausing schedules 27 reminders, 26 of them on whole-day offsets; the first six days
        // carry words 11002 to 11007 in order.
        p.Run("pause 1");
        Assert.Equal(27, pending.Count);
        Assert.Equal(26, pending.Count(n => n.Seconds % 86400 == 0));
        Assert.Equal(Enumerable.Range(11002, 6).Select(i => W(i).JP), pending.Where(n => n.Seconds <= 6 * 86400 && n.Seconds % 86400 == 0).OrderBy(n => n.Seconds).Select(n => n.Message));

        BtOnOff bt = LocalNotification.Instance.BtTurnOn;
        // Turning notifications off clears the list and shows the off sprite; the choice is kept
        // through quit and restart, where a pause schedules nothing.
        p.Run("click BtSettings", "click BtNotification");
        Assert.Empty(pending);
        Assert.Same(bt.m_SpriteOff, bt.m_ImageOn.sprite);
        p.Run("quit");
        p.Start();
        p.Run("wait 5", "pause 1");
        pending = UM_NotificationController.Pending;
        bt = LocalNotification.Instance.BtTurnOn;
        Assert.Empty(pending);
        Assert.Same(bt.m_SpriteOff, bt.m_ImageOn.sprite);

        // Turning them on again restores 27 reminders with exactly one for 11001; switching to
        // English keeps the count and gives the daily ones English text.
        p.Run("click BtSettings", "click BtNotification");
        Assert.Same(bt.m_SpriteOn, bt.m_ImageOn.sprite);
        Assert.Equal(27, pending.Count);
        Assert.Single(pending, n => n.Message == W(11001).JP);
        p.Run("click BtEN");
        Assert.Equal(27, pending.Count);
        Assert.All(pending.Where(n => n.Seconds % 86400 == 0), n => Assert.Contains(n.Message, Enumerable.Range(11002, 6).Select(i => W(i).En)));
    }

    /// <summary>
    /// True if any active label holds a character at or above U+3000.
    /// </summary>
    static bool AnyJapanese() => Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UnityEngine.UI.Text>())
        .Any(t => t != null && t.text != null && t.text.Any(c => c >= 0x3000));

    [Fact]
    public void EnAndJpSwitchEveryLabelAndTheChoiceIsKept()
    {
        using var p = new Play();
        p.Restart(away: null, wait: 0, done: new[] { 0 });
        p.Run("wait 5", "click BtSettings");
        // The settings title is Japanese by default.
        Assert.Equal(W(6008).JP, Play.Label("Popups/PopupSettings/Title"));
        p.Run("click BtEN");
        Assert.Equal("Stage 1", Play.Label("Canvas/Top/LbStage"));
        Assert.Equal("Settings", Play.Label("Popups/PopupSettings/Title"));
        Assert.False(AnyJapanese());

        // English is kept through quit and restart; BtJP brings the Japanese labels back.
        p.Run("quit");
        p.Start();
        p.Run("wait 5", "click BtSettings");
        Assert.Equal("Stage 1", Play.Label("Canvas/Top/LbStage"));
        Assert.False(AnyJapanese());
        p.Run("click BtJP");
        Assert.Equal("ステージ1", Play.Label("Canvas/Top/LbStage"));
        Assert.Equal(W(6009).JP, Play.Label("Popups/PopupSettings/BtMusic/Lb"));
    }

    [Fact]
    public void MusicFadesInTurnsOffAndOnKeptAndPlaysTheSkillClip()
    {
        using var p = new Play();
        p.Restart(away: null, wait: 0, done: new[] { 0, 2, 3, 4 });
        // Polls in quarter seconds, at most 20 times, until loading prints 100%.
        string[] seen = { };
        for (int i = 0; i < 20 && !seen.Contains("label Loading/lbPercent: 100%"); i++)
            seen = p.Run("wait 0.25");
        BgMusic music = BgMusic.Instance;
        AudioSource source = music.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        // Music starts quiet and reaches full volume within 3 seconds.
        Assert.True(source.volume < 0.5f);
        p.Run("wait 3");
        Assert.Equal(1, source.volume);

        // The skill swaps in its own clip, and the main clip is back after 31 seconds.
        p.Run("click BtSkill");
        Assert.Same(music.SkillAu, source.clip);
        p.Run("wait 31");
        Assert.Same(music.auMain, source.clip);
        Assert.True(source.isPlaying);

        // Off is kept through a restart; switching on again fades up from low, with the volume
        // between 0.01 and 0.5 after half a second.
        p.Run("click BtSettings", "click BtMusic");
        Assert.False(source.isPlaying);
        Assert.Same(music.BtTurnOn.m_SpriteOff, music.BtTurnOn.m_ImageOn.sprite);
        p.Run("quit");
        p.Start();
        p.Run("wait 5");
        music = BgMusic.Instance;
        source = music.GetComponent<AudioSource>();
        Assert.False(source.isPlaying);
        Assert.Same(music.BtTurnOn.m_SpriteOff, music.BtTurnOn.m_ImageOn.sprite);
        p.Run("click BtSettings", "click BtMusic", "wait 0.5");
        Assert.True(source.isPlaying);
        Assert.InRange(source.volume, 0.01f, 0.5f);
        Assert.Same(music.BtTurnOn.m_SpriteOn, music.BtTurnOn.m_ImageOn.sprite);
    }
}
