/*
 * Plays the player through the base class's held axes, button presses and timed engine runs,
 * asserting on position, the control flags, the animator's state and parameters, and the recorded
 * sound clips. Held axes persist across steps until the next Hold, so each test's later phases
 * inherit the earlier input. Tests cover walking, jumping, dashing, movement gates, crouching, the
 * wall hold and wall jump, spirit chaining and banking, and the victory area.
 */
using UnityEngine;
using Xunit;

namespace MainGame.Tests
{
    public class PlayerTests : LevelTest
    {
        Vector3 Position => level.player.transform.position;

        [Fact]
        public void PlayerWalksJumpsLandsAndDashes()
        {
            Hold(1, 0);
            Engine.Play(0.5f);
            // Half a second of walking covers about half a unit; the range absorbs frame timing.
            Assert.InRange(Position.x, 0.4f, 0.6f);
            Assert.True(level.control.isRight);
            Assert.Equal(true, level.animation.animator.values["Walking"]);

            // Press runs exactly one frame, so the jump start state and clip are checked right
            // after it.
            Press("Jump");
            Assert.Equal("AN_Player_JumpStart", State);
            Assert.True(Played("jump"));
            Engine.Play(0.1f);
            Assert.False(level.control.isGround);
            // The player is airborne 0.1 s in and has landed by 0.6 s.
            Engine.Play(0.5f);
            Assert.True(level.control.isGround);
            Assert.Equal("AN_Player_Landing_Alt", State);

            // Dash distance is measured from here, with right still held, and must exceed 0.2
            // within 0.1 s.
            float before = Position.x;
            Press("Dash");
            Assert.True(level.control.isDashing);
            Assert.True(Played("dash"));
            Engine.Play(0.1f);
            Assert.True(Position.x - before > 0.2f);
        }

        [Fact]
        public void GatesCrouchAndInputAngles()
        {
            // With the movement gate off, holding right leaves the player exactly at the start x
            // of 0.
            level.control.canMove = false;
            Hold(1, 0);
            Engine.Play(0.3f);
            Assert.Equal(0f, Position.x);
            // With the jump gate off, the press neither lifts the player nor plays the jump clip.
            level.control.canJump = false;
            Press("Jump");
            Assert.True(level.control.isGround);
            Assert.False(Played("jump"));

            level.control.canMove = true;
            Hold(-1, -1);
            Engine.Play(0.3f);
            // Down-left reads as -135 degrees and down-right as 135, so only the sign follows the
            // horizontal axis here.
            Assert.Equal(-135, level.control.InputAngle());
            Assert.True(level.control.isCrouching);
            Assert.Equal("AN_Player_Crouch", State);
            // Crouching holds the player in place even though left is held.
            Assert.Equal(0f, Position.x);
            Hold(1, -1);
            Engine.Step();
            Assert.Equal(135, level.control.InputAngle());
        }

        [Fact]
        public void PlayerHoldsToAWallAndJumpsOffIt()
        {
            // From 8.8, walking right then jumping reaches the wall within 0.1 s of the jump.
            PutPlayer(8.8f);
            Hold(1, 0);
            Engine.Play(0.2f);
            Press("Jump");
            Engine.Play(0.1f);
            Assert.True(level.control.isWall);
            Assert.Equal("AN_Player_OnWall", State);

            Press("Jump");
            Assert.Equal("AN_Player_WallJump", State);
            // Jumping off the wall sends the body left, away from it, and upward.
            Assert.True(level.control.rb.velocity.x < 0 && level.control.rb.velocity.y > 0);
        }

        [Fact]
        public void SpiritsChainAndAreBankedAfterGroundTimerOnTheGround()
        {
            // Visiting each spirit's x, one frame apiece, collects them in order.
            foreach (Spirit spirit in level.spirits)
            {
                PutPlayer(spirit.transform.position.x);
            }
            // Spirits form a chain: the first follows the player and each later one follows the
            // one before it.
            Assert.Same(level.player.transform, level.spirits[0].target);
            Assert.Same(level.spirits[0].transform, level.spirits[1].target);
            Assert.Same(level.spirits[1].transform, level.spirits[2].target);

            Engine.Play(0.5f);
            Press("Jump");
            Engine.Play(0.6f);
            Assert.True(level.control.isGround);
            // The first spirit survives 0.8 s more on the ground but is banked 0.4 s later, after
            // which the next spirit follows the player directly.
            Engine.Play(0.8f);
            Assert.True(level.spirits[0].gameObject.activeSelf);
            Engine.Play(0.4f);
            Assert.False(level.spirits[0].gameObject.activeSelf);
            Assert.True(Played("recoltable_collect"));
            Assert.Same(level.player.transform, level.spirits[1].target);
        }

        [Fact]
        public void VictoryShowsTheCanvasAndTauntsWhileStandingStill()
        {
            Assert.False(level.victoryCanvas.activeSelf);
            // Standing at 8.4 inside the victory area shows the canvas, starts the taunt and swaps
            // the level music for the theme.
            PutPlayer(8.4f);
            Engine.Play(0.1f);
            Assert.True(level.victoryCanvas.activeSelf);
            Assert.True(level.animation.isTaunting);
            Assert.True(level.audio.musicSource_Orin_Theme.isPlaying);
            Assert.False(level.audio.musicSource_LODH_8Bit.isPlaying);

            // One frame of input is enough to end the taunt and stop the theme.
            Hold(1, 0);
            Engine.Step();
            Assert.False(level.animation.isTaunting);
            Assert.False(level.audio.musicSource_Orin_Theme.isPlaying);
        }
    }
}
