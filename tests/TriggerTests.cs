/*
 * Exercises the level's triggers: keys collected on the walk right and spent at the door, the
 * door's key count changed by reflection, hazards that kill and respawn, the sign, the audio
 * manager singleton and its missing-clip messages, the music volume slider and the blocReference
 * distance. Each test moves the player with held axes or PutPlayer, then runs timed steps before
 * asserting on active objects and recorded clips.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace MainGame.Tests
{
    public class TriggerTests : LevelTest
    {
        [Fact]
        public void KeysFollowThePlayerAndOpenTheDoorOnTheNextEntry()
        {
            Hold(1, 0);
            Engine.Play(1.2f);
            // After 1.2 s of walking right the inventory holds every key in level order, and the
            // first key trails the player past 0.6.
            Assert.Equal(level.keys, level.inventory.Keys);
            Assert.True(level.keys[0].transform.position.x > 0.6f);

            // Reaching the door spends and hides the keys and plays key_Use, yet the wall stays
            // active; the door opens only when the player enters it again.
            Engine.Play(1f);
            Assert.Empty(level.inventory.Keys);
            Assert.All(level.keys, key => Assert.False(key.gameObject.activeSelf));
            Assert.True(Played("key_Use"));
            Assert.True(level.wall.activeSelf);

            // Stepping back for 0.3 s and forward for 0.4 s re-enters the door, which now removes
            // the wall.
            Hold(-1, 0);
            Engine.Play(0.3f);
            Hold(1, 0);
            Engine.Play(0.4f);
            Assert.False(level.wall.activeSelf);
            Assert.True(Played("door"));
        }

        [Fact]
        public void DoorStaysShutWithTooFewKeys()
        {
            // Sets the door's private keyNumber to 3, more than the two keys the walk gathers, so
            // the door plays its lock clip and spends nothing.
            Engine.SetField(level.door, "keyNumber", 3);
            Hold(1, 0);
            Engine.Play(2.2f);
            Assert.Equal(2, level.inventory.Keys.Count);
            Assert.True(Played("door_Lock"));
            Assert.False(Played("key_Use"));
            Assert.True(level.wall.activeSelf);

            // A key with a body, trailing the player into the door, doesn't open it.
            level.keys[0].gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
            // The key now has a zero-gravity body and follows the player for 0.3 s into the door.
            Engine.Play(0.3f);
            Assert.False(Played("door"));
            Assert.True(level.wall.activeSelf);
        }

        [Theory]
        [InlineData("Lava")]
        [InlineData("Spikes")]
        [InlineData("Death zone")]
        public void HazardKillsOnceAndRespawnsAtTheSpawnPoint(string hazard)
        {
            // The first spirit is collected beforehand so that its reset on death can be checked.
            Vector3 spiritStart = level.spirits[0].transform.position;
            PutPlayer(spiritStart.x);
            Assert.True(level.spirits[0].canFollow);

            Vector3 hazardPosition = GameObject.Find(hazard).transform.position;
            // Landing on the hazard kills in that same step: control is disabled, every gate is
            // off and the music pitch drops to 0.65.
            PutPlayer(hazardPosition.x, hazardPosition.y);
            Assert.False(level.control.enabled || level.control.canMove || level.control.canJump || level.control.canDash);
            Assert.Equal(0.65f, level.audio.musicSource_LODH_8Bit.pitch);

            // The player is still frozen at 1.3 s and restored by 1.45 s, so the respawn falls
            // between them.
            Engine.Play(1.3f);
            Assert.False(level.control.canMove);
            Engine.Play(0.15f);
            Assert.True(level.control.enabled && level.control.canMove && level.control.canJump && level.control.canDash);
            Assert.Equal(0f, level.player.transform.position.x);
            Assert.Equal(1f, level.audio.musicSource_LODH_8Bit.pitch);
            // The death clip plays exactly once, and the spirit is released and returned to its
            // start.
            Assert.Single(level.sfx.played, clip => clip.name == "death");
            Assert.False(level.spirits[0].canFollow);
            Assert.Equal(spiritStart, level.spirits[0].transform.position);
        }

        [Fact]
        public void SignOpensNearThePlayerAndClosesWhenItLeaves()
        {
            Assert.False(level.sign.showSign.activeSelf);
            // Standing at the sign's x opens its panel and hides its arrow; returning to 0 closes
            // the panel.
            PutPlayer(level.sign.transform.position.x);
            Assert.True(level.sign.showSign.activeSelf);
            Assert.False(level.sign.arrow.activeSelf);
            Assert.True(Played("Sign_Open"));

            PutPlayer(0f);
            Assert.False(level.sign.showSign.activeSelf);
            Assert.True(Played("Sign_Close"));
        }

        [Fact]
        public void AudioManagerStaysSingleAndWarnsOfMissingClips()
        {
            Assert.True(level.audio.musicSource_LODH_8Bit.isPlaying);
            GameObject duplicate = new GameObject("AudioManager 2");
            duplicate.AddComponent<AudioManager>();
            // After one step the original stays the instance and the duplicate is destroyed;
            // Unity's object bool test is false for a destroyed object.
            Engine.Step();
            Assert.Same(level.audio, AudioManager.instance);
            Assert.False(duplicate);

            // Redirects the console to capture what the two null calls write, then restores the
            // previous writer.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            level.audio.PlaySFX(null);
            level.audio.PlayMusic(null);
            Console.SetOut(console);
            Assert.Contains("Aucun SFX", log.ToString());
            Assert.Contains("pas de MUSIC", log.ToString());
            // Null clips only write a message; nothing is added to the played list.
            Assert.Empty(level.sfx.played);
        }

        [Fact]
        public void SliderSetsTheMusicVolume()
        {
            // The slider value is set and its handler called by hand, without stepping the engine.
            level.slider.value = 0.4f;
            level.audioParamater.HandleChangeValue();
            Assert.Equal(0.4f, level.audio.musicSource_LODH_8Bit.volume);
        }

        [Fact]
        public void BlocReferenceCountsBlocksOf016()
        {
            // Compared to three decimal places.
            Assert.Equal(3f, level.blocReference.distance.x, 3);
        }
    }
}
