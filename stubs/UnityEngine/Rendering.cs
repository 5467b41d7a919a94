// Stand-in for the Unity engine: cameras, materials, renderers, animation and sound, with no pixels.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine;

public class Camera : Behaviour {
    public DepthTextureMode depthTextureMode;
    public Matrix4x4 projectionMatrix = new Matrix4x4 { m = N.Matrix4x4.CreatePerspectiveFieldOfView(MathF.PI / 3, 16f / 9, 0.3f, 1000) };

    // The first enabled camera.
    public static Camera main => Scene.Active().OfType<Camera>().FirstOrDefault(c => c.enabled);

    // An orthographic view: the ray starts x units along the camera's right and y along its up.
    public Ray ScreenPointToRay(Vector3 position) =>
        new Ray(transform.position + transform.right * position.x + transform.rotation * Vector3.up * position.y, transform.forward);
}

[Flags]
public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

public enum HideFlags { None = 0, DontSave = 52 }

// No shader of the project is here: a blank one stands in.
public class Shader : Object {
    public bool isSupported = true;
}

public class Material : Object {
    public Shader shader;
    public HideFlags hideFlags;
    public Vector2 mainTextureOffset;
    public readonly Dictionary<string, object> properties = new Dictionary<string, object>();

    public Material(Shader shader) => this.shader = shader;

    public void SetFloat(string name, float value) => properties[name] = value;
    public void SetMatrix(string name, Matrix4x4 value) => properties[name] = value;
    public void SetTexture(string name, Texture value) => properties[name] = value;
}

public class Texture : Object {
    public int width;
}

public class Texture2D : Texture {
    /// <summary>
    /// The height argument is dropped here, while Unity's Texture2D keeps it as its height.
    /// </summary>
    public Texture2D(int width, int height) => this.width = width;
}

public class RenderTexture : Texture { }

public static class Graphics {
    /// <summary>
    /// Unity's Blit draws the source into the destination through the given material pass; this
    /// stub's empty body draws nothing.
    /// </summary>
    public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
}

public static class SystemInfo {
    public static bool supportsImageEffects = true;
}

public class Renderer : Component {
    public Material[] sharedMaterials;
}

public class SkinnedMeshRenderer : Renderer { }

public class LineRenderer : Renderer {
    public Material material = new Material(null);
    readonly Vector3[] positions = new Vector3[2];

    public void SetPosition(int index, Vector3 position) => positions[index] = position;
    public Vector3 GetPosition(int index) => positions[index];
}

public class Animator : Behaviour {
    readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
}

public class AudioClip : Object { }

// The speaker is standard output.
public class AudioSource : Behaviour {
    public AudioClip clip;

    public void Play() => Console.WriteLine(name + " plays " + clip.name);
}

public class RangeAttribute : Attribute {
    /// <summary>
    /// Unity's RangeAttribute keeps min and max as fields; this stub discards both.
    /// </summary>
    public RangeAttribute(float min, float max) { }
}

public class ExecuteInEditMode : Attribute { }

public class RequireComponent : Attribute {
    public RequireComponent(Type type) { }
}
