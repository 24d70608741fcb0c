using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using Example;
using Levels;
using LineCustomization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One test for each thing the heads do, each through the example's scene as the start joins it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void BalloonHeadFollowsItsHeadAndLetsItsAirFall()
        {
            using Scene scene = new Scene();
            Animator animator = scene.balloon.GetComponent<Animator>();
            scene.Play(scene.levelLeft);
            scene.character.Tap();
            Assert.Equal(1, animator.GetInteger("state"));
            Assert.Equal(100, scene.balloon.airParticles.maxParticles);
            scene.character.Die();
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("kill"));

            scene.head.HeroStopped(false);
            Assert.Equal(0, animator.GetInteger("state"));
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("idle"));
            Scene.Frames(15);
            Assert.InRange(scene.balloon.airParticles.maxParticles, 49, 50);
            Scene.Frames(15);
            Assert.Equal(5, scene.balloon.airParticles.maxParticles);
        }

        [Fact]
        public void PaperLineUnfoldsBehindTheHeroClampedFreezesAndClears()
        {
            using Scene scene = new Scene();
            PaperPiece[] pieces = scene.paperLine.GetComponentsInChildren<PaperPiece>();
            scene.Play(scene.levelLeft);
            scene.character.speed = 0f;
            scene.character.Tap();
            scene.hero.transform.position = new Vector3(0f, 0f, 0.6f);
            Scene.Frames(1);
            Assert.Equal(new[] { true, true, false, false }, pieces.Select(p => p.renderer.enabled));
            Assert.Equal(0.175f, pieces[0].transform.localScale.x, 4);
            Assert.Equal(Quaternion.Lerp(pieces[0].startQuaternion, pieces[0].endQuaternion, 0.175f).x, pieces[0].transform.localRotation.x, 4);

            scene.hero.transform.position = new Vector3(0f, 0f, 5f);
            Scene.Frames(1);
            Assert.Equal(1f, pieces[0].transform.localScale.x);
            scene.character.Die();
            scene.hero.transform.position = new Vector3(0f, 0f, 0.6f);
            Scene.Frames(1);
            Assert.Equal(1f, pieces[0].transform.localScale.x);

            scene.head.HeroStopped(true);
            Assert.Null(scene.paperLine.target);
            Assert.All(pieces, p => Assert.False(p.renderer.enabled));
        }

        [Fact]
        public void JellyMaterialFollowsTheFocusedLevelsBrightness()
        {
            using Scene scene = new Scene();
            scene.Play(scene.levelLeft);
            Scene.Frames(1);
            Assert.Equal(new Color(0.4f, 0.3f, 0.2f, 0.5f), scene.jellyMaterial.color);
            scene.levelButtons.FocusLevel(scene.levelRight);
            Scene.Frames(1);
            Assert.Equal(new Color(0.8f, 0.6f, 0.4f, 0.5f), scene.jellyMaterial.color);
        }

        [Fact]
        public void HeadRelaysTheGame()
        {
            using Scene scene = new Scene();
            List<string> raised = new List<string>();
            Program.Listen(scene.head, "head", raised);
            scene.Play(scene.levelLeft);
            scene.character.Tap();
            scene.character.Tap();
            scene.Leave();
            scene.Touch();
            scene.levelLeft.Pause();
            scene.levelLeft.Resume();
            scene.character.Die();
            scene.head.HeroStopped(false);
            scene.game.ChangeState(GameState.MENU);
            Assert.Equal(new[]
            {
                "head.OnLevelInit", "head.OnClear", "head.OnValidGameState",
                "head.OnLevelInit", "head.OnClear", "head.OnValidGameState",
                "head.OnHeroStarted", "head.OnStartLeftShow", "head.OnStartRightHide",
                "head.OnDirectionChanged", "head.OnTurnEvenChanged", "head.OnTurnRightChanged",
                "head.OnBackgroundLeaved", "head.OnBackgroundTouched", "head.OnGamePaused", "head.OnGameResumed",
                "head.OnKilled", "head.OnHeroStopped", "head.OnInValidGameState", "head.OnClear"
            }, raised);

            Scene.Frames(1);
            Assert.Equal(scene.hero.HeroMaterial.color, scene.tintMaterial.color);
            Object.Destroy(scene.head.gameObject);
            Assert.True(scene.paperLine == null);
        }

        [Fact]
        public void HeadRestylesItsMaterialsPerLevel()
        {
            using Scene scene = new Scene();
            scene.levelButtons.FocusLevel(scene.levelRight);
            Assert.Equal("Unlit/Color", scene.headMaterial.shader.name);
            Assert.Equal(new Color(1f, 0.2f, 0.2f), scene.headMaterial.color);
            scene.levelButtons.FocusLevel(null);
            Assert.Equal("Unlit/Color", scene.headMaterial.shader.name);
            scene.levelButtons.FocusLevel(scene.levelLeft);
            Assert.Equal("Standard", scene.headMaterial.shader.name);
            Assert.Equal(new Color(1f, 1f, 1f), scene.headMaterial.color);

            scene.levelButtons.FocusLevel(scene.levelRight);
            scene.head.matParams[0].defaultParams.shaderName = "";
            scene.levelButtons.FocusLevel(scene.levelLeft);
            Assert.Equal("Unlit/Color", scene.headMaterial.shader?.name);
        }

        [Fact]
        public void PreviewHeadFollowsOnlyItsPreview()
        {
            using Scene scene = new Scene();
            List<string> raised = new List<string>();
            Program.Listen(scene.previewHead, "preview", raised);
            scene.Play(scene.levelLeft);
            raised.Clear();
            scene.character.Tap();
            scene.character.Tap();
            scene.Leave();
            scene.Touch();
            scene.character.Die();
            Assert.Empty(raised);
            scene.preview.Tap();
            scene.preview.Tap();
            Assert.Equal(new[] { "preview.OnHeroStarted", "preview.OnDirectionChanged", "preview.OnTurnEvenChanged", "preview.OnTurnRightChanged" }, raised);
        }

        [Fact]
        public void DirectRotateHeadLagsBehindItsParent()
        {
            using Scene scene = new Scene();
            scene.Play(scene.levelLeft);
            scene.character.Tap();
            Scene.Frames(1);
            Assert.InRange(scene.rotateHead.DiffAngle, -31f, -29f);
            Scene.Frames(30);
            Assert.InRange(scene.rotateHead.DiffAngle, -0.5f, 0f);
        }

        [Fact]
        public void DragonHeadPoolsTailsAndGatesBackgroundEvents()
        {
            using Scene scene = new Scene();
            List<GameObject> pool = Program.Tails(scene.dragon);
            Assert.Equal(4, pool.Count);
            Assert.Same(scene.dragon.tailPrefab, pool[0]);
            Assert.All(pool, tail => Assert.False(tail.activeSelf));

            List<string> raised = new List<string>();
            Program.Listen(scene.dragon, "dragon", raised, "OnBackgroundTouched", "OnBackgroundLeaved");
            scene.Play(scene.levelLeft);
            scene.Touch();
            scene.Leave();
            scene.Touch();
            scene.Touch();
            scene.Leave();
            scene.game.ChangeState(GameState.LEVEL_PICK);
            scene.Touch();
            scene.Leave();
            Assert.Equal(new[] { "dragon.OnBackgroundLeaved", "dragon.OnBackgroundTouched", "dragon.OnBackgroundLeaved", "dragon.OnBackgroundLeaved" }, raised);
        }

        [Fact]
        public void PaintBrushPaintsWhileTouchingAndFreesUnseenTrails()
        {
            using Scene scene = new Scene();
            PaintBrush brush = scene.brush;
            TrailRenderer[] trails = brush.trails;
            ParticleSystem paint = brush.particlesController.particles[0];
            scene.Play(scene.levelLeft);
            scene.character.Tap();
            Assert.Same(brush.trailsParent, trails[0].transform.parent);
            Assert.True(trails[0].enabled);
            Assert.True(paint.isPlaying);
            Assert.Equal((int)PaintBrush.AnimState.Walk, brush.brushAnim.GetInteger("State"));
            Assert.Equal(1, brush.myAnim.GetComponent<Animator>().GetInteger("state"));

            Scene.Frames(3);
            scene.Leave();
            Vector3 painted = trails[0].transform.position;
            Assert.Null(trails[0].transform.parent);
            Assert.False(paint.isPlaying);
            Scene.Frames(3);
            Assert.Equal(painted, trails[0].transform.position);

            scene.Touch();
            Assert.Same(brush.trailsParent, trails[1].transform.parent);
            trails[0].isVisible = false;
            Scene.Frames(14);
            Assert.True(trails[0].enabled);
            Scene.Frames(2);
            Assert.False(trails[0].enabled);
            Assert.Same(brush.trailsParent, trails[0].transform.parent);

            scene.character.Die();
            Assert.Equal((int)PaintBrush.AnimState.Death, brush.brushAnim.GetInteger("State"));
            Assert.Equal(0, brush.myAnim.GetComponent<Animator>().GetInteger("state"));
            Assert.Equal(1, brush.myDeadAnim.GetComponent<Animator>().GetInteger("state"));
        }

        [Fact]
        public void RotateControllerTurnsInSelfOrWorldSpace()
        {
            using Scene scene = new Scene();
            Transform rotator = scene.rotator.transform;
            float yaw = Program.Yaw(rotator.rotation * Vector3.forward);
            Scene.Frames(15);
            Assert.InRange(Mathf.DeltaAngle(yaw, Program.Yaw(rotator.rotation * Vector3.forward)), 44.5f, 45.5f);

            rotator.localRotation = Quaternion.Euler(90f, 0f, 0f);
            scene.rotator.space = Space.World;
            Scene.Frames(15);
            Assert.InRange((rotator.rotation * Vector3.forward).y, -1.001f, -0.999f);
            Assert.InRange(Program.Yaw(rotator.rotation * new Vector3(1f, 0f, 0f)), 134.5f, 135.5f);
        }
    }
}
