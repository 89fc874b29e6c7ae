// Stand-in for Unity's post-processing package (UnityEngine.Rendering.PostProcessing), which no
// registry serves: the volume and its weight, the effect settings, attribute and renderer types,
// and a render context whose command buffer records the blits it is asked for. The renderer
// itself (the stack that draws the effects) is not rebuilt.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering.PostProcessing;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0;
    }
}

namespace UnityEngine.Rendering
{
    public struct RenderTargetIdentifier
    {
        public string name;

        public RenderTargetIdentifier(string name)
        {
            this.name = name;
        }
    }

    public class CommandBuffer
    {
        /// <summary>
        /// The blits recorded, in order (the stand-in's own member).
        /// </summary>
        public readonly List<(RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet sheet, int pass)> blits =
            new List<(RenderTargetIdentifier, RenderTargetIdentifier, PropertySheet, int)>();
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public float weight = 1;
    }

    public enum PostProcessEvent
    {
        BeforeTransparent,
        BeforeStack,
        AfterStack,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PostProcessAttribute : Attribute
    {
        public readonly Type renderer;

        public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem)
        {
            this.renderer = renderer;
        }
    }

    public class PostProcessEffectSettings
    {
    }

    public class FloatParameter
    {
        public float value;

        public static implicit operator float(FloatParameter parameter) => parameter.value;
    }

    public abstract class PostProcessEffectRenderer<T> where T : PostProcessEffectSettings
    {
        public T settings;

        public abstract void Render(PostProcessRenderContext context);
    }

    public class PostProcessRenderContext
    {
        public PropertySheetFactory propertySheets = new PropertySheetFactory();
        public CommandBuffer command = new CommandBuffer();
        public RenderTargetIdentifier source, destination;
    }

    public class PropertySheetFactory
    {
        readonly Dictionary<Shader, PropertySheet> sheets = new Dictionary<Shader, PropertySheet>();

        /// <summary>
        /// One sheet per shader, made on first use.
        /// </summary>
        public PropertySheet Get(Shader shader)
        {
            if (!sheets.TryGetValue(shader, out var sheet))
                sheets[shader] = sheet = new PropertySheet();
            return sheet;
        }
    }

    public class PropertySheet
    {
        public readonly MaterialPropertyBlock properties = new MaterialPropertyBlock();
    }

    public static class RuntimeUtilities
    {
        public static void BlitFullscreenTriangle(this CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass) =>
            cmd.blits.Add((source, destination, propertySheet, pass));
    }
}
