/*
 * Presses Fire1 twice while aiming at one spot: the first press enters the loop and the second
 * leaves it. After each press the test checks the mixer snapshot, which hint text is enabled, and
 * that the volume's weight rises above 0.9 and falls back to 0 within 37 frames. A second test
 * builds the Invert renderer from the type its PostProcess attribute names and checks the
 * intensity on its sheet and the single blit it records.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What entering and leaving the loop shows and plays (GameMaster.ModeChanged, PostprocessHandler,
/// AudioControl, StateCondition), and the invert effect.
/// </summary>
public class FeedbackTests : GameTest
{
    [Fact]
    public void EnteringAndLeavingTheLoopFlashesTheEffectAndSwapsSnapshotAndHints()
    {
        StartGame();
        var volume = Find("Post").GetComponent<PostProcessVolume>();
        var mixer = Find("Audio").GetComponent<AudioControl>().loopedSnapshot.audioMixer;
        Program.Aim(new Vector3(0, -8.2f, 10));
        foreach (var looped in new[] { true, false })
        {
            Press("Fire1");
            Assert.Equal(looped, GameMaster.isInLoop);
            Assert.Equal(looped ? "Looped" : "Unlooped", mixer.snapshot.name);
            float highest = 0;
            // Keeps the peak weight across the frames, since one reading at the end would miss the
            // flash.
            for (int i = 0; i < 37; i++)
            {
                Engine.Frame();
                highest = Math.Max(highest, volume.weight);
            }
            Assert.True(highest > 0.9f);
            Assert.Equal(0, volume.weight);
            Assert.Equal(looped, Find("Loop hint").GetComponent<Text>().enabled);
            Assert.Equal(!looped, Find("Hint").GetComponent<Text>().enabled);
        }
    }

    [Fact]
    public void InvertSetsTheIntensityOfItsShaderAndBlitsSourceToDestination()
    {
        var settings = new Invert();
        settings.intensity.value = 0.6f;
        var effect = (PostProcessAttribute)Attribute.GetCustomAttribute(typeof(Invert), typeof(PostProcessAttribute));
        var renderer = (InvertRenderer)Activator.CreateInstance(effect.renderer);
        renderer.settings = settings;
        var context = new PostProcessRenderContext { source = new RenderTargetIdentifier("camera"), destination = new RenderTargetIdentifier("screen") };
        renderer.Render(context);

        // PropertySheetFactory hands back one sheet per shader, so this is the sheet the renderer
        // filled.
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/PostProcess/Invert"));
        Assert.Equal(0.6f, sheet.properties.GetFloat("_Intensity"));
        // Exactly one blit, from the context's source to its destination, with that sheet and pass
        // 0.
        Assert.Equal(("camera", "screen", sheet, 0), context.command.blits.Select(b => (b.source.name, b.destination.name, b.sheet, b.pass)).Single());
    }
}
