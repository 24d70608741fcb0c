using System.Collections.Generic;
using System.Linq;
using Example;
using Levels;
using LineCustomization;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules and branches the jobs rest on, through the example's scene.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void TurnParityStartsAgainWithEachStart()
        {
            using Scene scene = new Scene();
            List<string> raised = new List<string>();
            Program.Listen(scene.head, "head", raised, "OnTurnEvenChanged", "OnTurnSingularChanged");
            scene.Play(scene.levelLeft);
            for (int i = 0; i < 4; i++)
                scene.character.Tap();
            scene.character.Die();
            scene.character.Tap();
            scene.character.Tap();
            Assert.Equal(new[] { "head.OnTurnEvenChanged", "head.OnTurnSingularChanged", "head.OnTurnEvenChanged", "head.OnTurnEvenChanged" }, raised);
        }

        [Fact]
        public void StartDirectionComesFromTheRescuePointWhenSet()
        {
            using Scene scene = new Scene();
            List<string> raised = new List<string>();
            Program.Listen(scene.head, "head", raised, "OnStartLeftHide", "OnStartLeftShow", "OnStartRightHide", "OnStartRightShow");
            scene.levelLeft.savePoints.rescuePoint = scene.levelRight.startPosition;
            scene.Play(scene.levelLeft);
            scene.character.Tap();
            Assert.Equal(new[] { "head.OnStartLeftHide", "head.OnStartRightShow" }, raised);
        }

        [Fact]
        public void BrushDrawsNothingUntilATrailIsFreed()
        {
            using Scene scene = new Scene();
            TrailRenderer[] trails = scene.brush.trails;
            scene.Play(scene.levelLeft);
            scene.character.Tap();
            scene.Leave();
            scene.Touch();
            scene.Leave();
            scene.Touch();
            Assert.All(trails, t => Assert.Null(t.transform.parent));
            trails[0].isVisible = false;
            Scene.Frames(16);
            Assert.False(trails[0].enabled);
            scene.Leave();
            scene.Touch();
            Assert.True(trails[0].enabled);
            Assert.Same(scene.brush.trailsParent, trails[0].transform.parent);
        }

        [Fact]
        public void BrushPlaysTheDeadAnimationOnlyWhenTouching()
        {
            using Scene scene = new Scene();
            scene.Play(scene.levelLeft);
            scene.character.Tap();
            scene.Leave();
            scene.character.Die();
            Assert.Equal((int)PaintBrush.AnimState.Death, scene.brush.brushAnim.GetInteger("State"));
            Assert.Equal(0, scene.brush.myDeadAnim.GetComponent<Animator>().GetInteger("state"));
        }

        [Fact]
        public void BrushLagsBehindTheHeroAndKeepsItsRotationThroughATurn()
        {
            using Scene scene = new Scene();
            Transform rotateTrans = scene.brush.rotateTrans;
            scene.Play(scene.levelLeft);
            scene.character.Tap();
            Scene.Frames(30);
            Assert.InRange(Program.Yaw(rotateTrans.rotation * Vector3.forward), -45.5f, -44.5f);
            scene.character.Tap();
            Assert.InRange(Program.Yaw(rotateTrans.rotation * Vector3.forward), -45.5f, -44.5f);
            Scene.Frames(1);
            Assert.InRange(Program.Yaw(rotateTrans.rotation * Vector3.forward), -17f, -14f);
        }

        [Fact]
        public void TrailTimeSwingsBetweenItsBounds()
        {
            using Scene scene = new Scene();
            scene.Play(scene.levelLeft);
            scene.character.Tap();
            List<float> times = new List<float>();
            for (int i = 0; i < 70; i++)
            {
                Scene.Frames(1);
                times.Add(scene.brush.trails[0].time);
            }
            Assert.Equal(scene.brush.trailTimeFrom, times.Min(), 4);
            Assert.Equal(scene.brush.trailTimeTo, times.Max(), 4);
        }

        [Fact]
        public void LevelPickResetsTheBrush()
        {
            using Scene scene = new Scene();
            PaintBrush brush = scene.brush;
            scene.Play(scene.levelLeft);
            scene.character.Tap();
            Scene.Frames(5);
            scene.character.Die();
            scene.game.ChangeState(GameState.LEVEL_PICK);
            Assert.Equal(0, brush.brushAnim.GetInteger("State"));
            Assert.True(brush.myAnim.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("idle"));
            Assert.False(brush.particlesController.particles[0].isPlaying);
            Assert.Equal(Quaternion.identity, brush.rotateTrans.localRotation);
            Assert.All(brush.trails, t => Assert.True(!t.enabled && t.transform.parent == brush.trailsParent));
        }
    }
}
