/*
 * Checks that loading the plug-ins logs the Gnomed load line, and that a gnome gets its clips by
 * Awake, which AddComponent sends. It also checks that a music box gets its clips by Start, which
 * is sent by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GnomedTests
    {
        [Fact]
        public void AGnomeWakesWithTheClipsOfGnomefx()
        {
            Assert.Contains("[Info: evrania.Gnomed] evrania.gnomed is loaded", Host.Load());
            EnemyGnomeAnim gnome = new GameObject("Gnome").AddComponent<EnemyGnomeAnim>();
            Assert.Equal(new[] { "gnome_notice_1", "gnome_notice_2", "gnome_notice_3" }, gnome.soundNotice.Sounds.Select(clip => clip.name));
        }

        [Fact]
        public void AMusicBoxStartsWithTheClipsOfRick()
        {
            Host.Load();
            MusicBoxTrap musicBox = new GameObject("Music Box").AddComponent<MusicBoxTrap>();
            musicBox.gameObject.SendMessage("Start");
            Assert.Equal(new[] { "rick" }, musicBox.MusicBoxMusic.Sounds.Select(clip => clip.name));
        }
    }
}
