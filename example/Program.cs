/*
 * Main builds a Scene, hooks recording listeners onto the heads' events through reflection, then
 * drives a fixed script of taps, frames, contacts, pauses and level changes. After each action it
 * prints state read off the objects. Every scripted action goes through Step, which prints its
 * title, runs the action, then prints and empties the shared raised list that the listeners
 * filled, so each "raised" line holds only events from that step. The listeners are attached after
 * the Scene constructor has run its first frame, so anything raised during that frame is not
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AssemblyCSharp;
using LineCustomization;
using UnityEngine;
using UnityEngine.Events;

namespace Example
{
    /// <summary>
    /// Plays the scene through, doing the engine's part (frames, taps, contacts), and prints what
    /// each head did, read off the objects.
    /// </summary>
    public static class Program
    {
        #region Members
        private static readonly List<string> raised = new List<string>();
        #endregion Members

        #region Methods
        public static void Main()
        {
            Scene scene = new Scene();
            PaintBrush brush = scene.brush;
            Animator balloon = scene.balloon.GetComponent<Animator>();
            PaperPiece[] pieces = scene.paperLine.GetComponentsInChildren<PaperPiece>();
            Program.Listen(scene.head, "head", Program.raised);
            Program.Listen(scene.previewHead, "preview head", Program.raised);
            // For the dragon only OnBackgroundTouched and OnBackgroundLeaved are recorded; a name
            // that matches no field simply never matches.
            Program.Listen(scene.dragon, "dragon", Program.raised, "OnBackgroundTouched", "OnBackgroundLeaved");
            Console.WriteLine($"dragon: {Program.Tails(scene.dragon).Count(t => !t.activeSelf)} of {scene.dragon.tailPoolCount} pooled tails inactive");

            Program.Step("Level 1 focused, LEVEL_PICK, TAP_TO_PLAY, a frame", () => { scene.Play(scene.levelLeft); Scene.Frames(1); });
            Program.Say($"head material (no entry for level 1): {scene.headMaterial.shader.name} {scene.headMaterial.color}; jelly: {scene.hero.HeroMaterial.color} x 0.5 -> {scene.jellyMaterial.color}");
            // The hero is standing, so Tap starts it facing startDirection, which the Scene leaves
            // at its default LEFT, and raises HeroObject.OnHeroStarted.
            Program.Step("Tap: the hero starts", scene.character.Tap);
            Program.Say($"balloon: state {balloon.GetInteger("state")}, air cap {scene.balloon.airParticles.maxParticles}");
            Program.PrintBrush(brush);
            // Fifteen frames of Scene.Frame (1/30 s) make half a second.
            Program.Step("Half a second", () => Scene.Frames(15));
            Program.Say($"hero at {scene.hero.transform.position}; balloon air cap {scene.balloon.airParticles.maxParticles}; trail time {brush.trails[0].time:F2}");
            Program.Say($"paper shown/scale: {string.Join(", ", pieces.Select(p => $"{p.renderer.enabled}/{p.transform.localScale.x:F2}"))}");
            Program.Say($"head tint {scene.tintMaterial.color}; propeller yaw {Program.Yaw(scene.rotator.transform.localRotation * Vector3.forward):F1}");

            // The hero is running now, so Tap turns it from LEFT to RIGHT: its rotation becomes
            // Euler(0, 45, 0), Yaw reads 45.0, and OnDirectionChanged is raised.
            Program.Step("Tap: turn", scene.character.Tap);
            Program.Say($"hero yaw {Program.Yaw(scene.hero.transform.rotation * Vector3.forward):F1}, brush yaw kept at {Program.Yaw(brush.rotateTrans.rotation * Vector3.forward):F1}");
            Program.Step("Three frames", () => Scene.Frames(3));
            Program.Say($"neck yaw still to go {scene.rotateHead.DiffAngle:F1}; brush yaw {Program.Yaw(brush.rotateTrans.rotation * Vector3.forward):F1}");
            Program.Step("Tap: turn", scene.character.Tap);

            Program.Step("The hero leaves the background, five frames", () => { scene.Leave(); Scene.Frames(5); });
            Program.PrintBrush(brush);
            Program.Step("The hero touches the background, twice", () => { scene.Touch(); scene.Touch(); });
            Program.PrintBrush(brush);
            Program.Step("No camera sees trail 1 any more; sixteen frames", () => { brush.trails[0].isVisible = false; Scene.Frames(16); });
            Program.PrintBrush(brush);

            Program.Step("Level paused and resumed", () => { scene.levelLeft.Pause(); scene.levelLeft.Resume(); });
            // Die clears the running flag and raises OnHeroDied, so the following frames no longer
            // move the hero.
            Program.Step("The hero dies, two frames", () => { scene.character.Die(); Scene.Frames(2); });
            Program.Say($"balloon in kill: {balloon.GetCurrentAnimatorStateInfo(0).IsName("kill")}; paper frozen: {string.Join(", ", pieces.Select(p => p.transform.localScale.x.ToString("F2")))}");
            Program.PrintBrush(brush);
            Program.Step("The preview starts and turns", () => { scene.preview.Tap(); scene.preview.Tap(); });
            // After Die the hero is standing again, so this Tap starts it rather than turning it.
            Program.Step("Tap: the hero starts again", scene.character.Tap);
            Program.Step("The level ends: HeroStopped(true)", () => scene.head.HeroStopped(true));
            Program.Say($"balloon state {balloon.GetInteger("state")}, in idle: {balloon.GetCurrentAnimatorStateInfo(0).IsName("idle")}; paper shown: {pieces.Count(p => p.renderer.enabled)}");

            // FocusLevel only moves the focus and raises its event; levels.currentLevel still
            // points at level 1.
            Program.Step("Level 2 focused, a frame", () => { scene.levelButtons.FocusLevel(scene.levelRight); Scene.Frames(1); });
            Program.Say($"head material: {scene.headMaterial.shader.name} {scene.headMaterial.color}; jelly {scene.jellyMaterial.color}");
            Program.Step("MENU", () => scene.game.ChangeState(Levels.GameState.MENU));
            Program.Step("The scene is destroyed", scene.Dispose);
            // The paper line is a root of its own and is not in the Scene's roots, so Dispose does
            // not destroy it directly; UnityEngine.Object's == null is true once the object has
            // been destroyed.
            Program.Say($"paper line destroyed with the head: {scene.paperLine == null}");
        }

        /// <summary>
        /// Adds to raised the name of each of the head's events as it is raised; with names, only
        /// those events.
        /// </summary>
        public static void Listen(CustomizedHead head, string who, List<string> raised, params string[] names)
        {
            // GetFields with no flags returns only public fields; a field whose value is null or
            // not a UnityEvent is skipped, and an empty names array lets every event through.
            foreach (FieldInfo field in typeof(CustomizedHead).GetFields())
            {
                // The foreach variable is new on each pass, so each listener records its own
                // field's name.
                if (field.GetValue(head) is UnityEvent unityEvent && (names.Length == 0 || names.Contains(field.Name)))
                    unityEvent.AddListener(() => raised.Add(who + "." + field.Name));
            }
        }

        /// <summary>
        /// The dragon's pool of tails.
        /// </summary>
        public static List<GameObject> Tails(DragonHead dragon)
        {
            // Returns the dragon's own list, not a copy, so counts read from it follow the pool as
            // it changes.
            return (List<GameObject>)typeof(DragonHead).GetField("tailUnused", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dragon);
        }

        private static void Step(string title, Action act)
        {
            Console.WriteLine(title);
            act();
            if (Program.raised.Count > 0)
                Program.Say("raised: " + string.Join(", ", Program.raised));
            Program.raised.Clear();
        }

        private static void Say(string line)
        {
            Console.WriteLine("  " + line);
        }

        private static void PrintBrush(PaintBrush brush)
        {
            // GetInteger yields 0 for a parameter never set, so a 0 here can also mean the
            // parameter was never touched.
            Program.Say($"brush: State {brush.brushAnim.GetInteger("State")}, paint playing {brush.particlesController.particles[0].isPlaying}, walk {brush.myAnim.GetComponent<Animator>().GetInteger("state")}, dead {brush.myDeadAnim.GetComponent<Animator>().GetInteger("state")}");
            // held stays true while the trail is still parented to trailsParent.
            foreach (TrailRenderer trail in brush.trails)
                Program.Say($"trail: on {trail.enabled}, held {trail.transform.parent == brush.trailsParent}, at {trail.transform.position}");
        }

        /// <summary>
        /// The heading of a direction about the vertical, in degrees.
        /// </summary>
        public static float Yaw(Vector3 direction)
        {
            // Atan2(x, z) measures from +z toward +x: (0,0,1) gives 0, (1,0,0) gives 90 and
            // (-0.71,0,0.71) gives -45, with results in (-180, 180].
            return Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
        }
        #endregion Methods
    }
}
