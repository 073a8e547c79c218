/*
 * Drives the level through the shared frame-stepping base and checks the camera manager: which
 * camera object is current, which room collider bounds it, and the orthographic lens size read
 * through CameraSize.
 */
using Cinemachine;
using UnityEngine;
using Xunit;

namespace MainGame.Tests
{
    public class CameraTests : LevelTest
    {
        [Fact]
        public void CameraSwitchesToEachRoomThePlayerEnters()
        {
            // The first room's camera starts at size 0.9.
            Assert.Equal(0.9f, CameraSize);
            GameObject first = level.cameraManager.currentCamera;

            PutPlayer(4.2f);
            // The held axis stays set, so the 0.3 s run keeps walking right from 4.2 into the
            // second room.
            Hold(1, 0);
            Engine.Play(0.3f);
            Assert.NotSame(first, level.cameraManager.currentCamera);
            // The new camera must be confined by room 1's own collider.
            Assert.Same(level.rooms[1].GetComponent<Collider>(), level.cameraManager.currentCamera.GetComponent<CinemachineConfiner>().m_BoundingVolume);
            Assert.Equal(1.2f, CameraSize);

            // Walking back returns the very first camera object rather than a new one, and its
            // size goes back to 0.9.
            Hold(-1, 0);
            Engine.Play(0.4f);
            Assert.Same(first, level.cameraManager.currentCamera);
            Assert.Equal(0.9f, CameraSize);
        }

        [Fact]
        public void TauntZoomsInAndFeedBackKonamiFreezesThePlayer()
        {
            level.animation.isTaunting = true;
            // A single step is enough for the camera to react to the taunt flag.
            Engine.Step();
            Assert.Equal(0.35f, CameraSize);

            // Called directly with no step, so the freeze must take effect at once.
            level.cameraManager.CameraHandleState(CameraManager.CameraState.feedBackKonami);
            Assert.False(level.control.canMove || level.control.canJump || level.control.canDash);
        }
    }
}
