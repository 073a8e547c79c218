using System.Linq;
using Example;
using MainGame;
using UnityEngine;
using Xunit;

// The engine stand-in is one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MainGame.Tests
{
    /// <summary>
    /// Each test plays the example's level, joined as the scene joins it, on the frame step.
    /// </summary>
    public abstract class LevelTest
    {
        protected readonly Level level;

        protected LevelTest()
        {
            AudioManager.instance = null;
            level = new Level();
            Engine.Step();
        }

        protected bool Played(string clip) => level.sfx.played.Any(c => c.name == clip);

        protected string State => level.animation.animator.state;

        protected float CameraSize => level.cameraManager.cameraCineMachine.m_Lens.OrthographicSize;

        protected static void Hold(float x, float y)
        {
            Input.SetAxis("Horizontal", x);
            Input.SetAxis("Vertical", y);
        }

        protected static void Press(string button)
        {
            Input.PressButton(button);
            Engine.Step();
        }

        protected void PutPlayer(float x, float y = 0.08f)
        {
            level.player.transform.position = new Vector3(x, y, 0f);
            Engine.Step();
        }
    }
}
