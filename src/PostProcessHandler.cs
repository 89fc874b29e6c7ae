/*
 * Defines a screen-inversion post-process effect and a component that briefly pulses a
 * post-process volume's weight up toward 1 and back to 0. InvertRenderer passes the Invert
 * intensity to a hidden shader and blits the whole frame. UpdateEffect starts a coroutine that
 * spends half of transitionLength rising and half falling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(InvertRenderer), PostProcessEvent.AfterStack, "Game/Invert")]
public class Invert : PostProcessEffectSettings
{
    [Range(0f, 1f), Tooltip("Intensity of inversion.")]
    public FloatParameter intensity = new FloatParameter { value = 0f };
}


public class InvertRenderer : PostProcessEffectRenderer<Invert>
{
    public override void Render(PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/PostProcess/Invert"));
        sheet.properties.SetFloat("_Intensity", settings.intensity);
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
    }
}

[RequireComponent(typeof(PostProcessVolume))]
public class PostprocessHandler : MonoBehaviour
{
    PostProcessVolume volume;
    public float transitionLength = 0.75f;

    //Use this
    public void UpdateEffect(bool isLoop = false)
    {
        // Each call starts a separate coroutine, so overlapping calls all write volume.weight.
        StartCoroutine(UpdateCoroutine(isLoop));
    }
    private void Start()
    {
        volume = GetComponent<PostProcessVolume>();
    }

    IEnumerator UpdateCoroutine(bool isLoop)
    {
        var time = 0f;
        var current = volume.weight;

        // With the default 0.75, the weight rises for 0.375 s and then falls for 0.375 s.
        var firstLoopLength = transitionLength / 2;
        while (time < firstLoopLength)
        {

            yield return new WaitForEndOfFrame();
            volume.weight = Mathf.Lerp(current, 1, time / firstLoopLength);
            time += Time.deltaTime;
        }
        // Time advances in deltaTime steps, so the rise may stop short of 1; the fall starts from
        // the weight actually reached.
        current = volume.weight;
        while (time < transitionLength)
        {
            yield return new WaitForEndOfFrame();
            volume.weight = Mathf.Lerp(current, 0f, (time - firstLoopLength) / firstLoopLength);
            time += Time.deltaTime;
        }
        // The fall loop can exit before its lerp reaches 0, so the weight is set to 0 here.
        volume.weight = 0;

    }
}
