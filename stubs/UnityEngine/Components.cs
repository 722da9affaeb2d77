// Stand-in for the Unity engine: renderers, colliders, sounds and the assets that Resources loads.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

public class Renderer : Component {
    // The renderer's own material.
    public Material material = new Material();
}

public class MeshRenderer : Renderer {
}

public class SpriteRenderer : Renderer {
    public Sprite sprite;
}

public class Material : Object {
    public Texture mainTexture;
    public Color color = new Color(1, 1, 1);
    public Shader shader;

    /// <summary>
    /// Scripts can't create a material here, unlike Unity, whose Material has public constructors.
    /// </summary>
    internal Material() {
    }
}

public class Shader : Object {
    /// <summary>
    /// Any name gives a new shader here, unlike Unity, which returns null when no shader has that
    /// name.
    /// </summary>
    public static Shader Find(string name) {
        Shader shader = new Shader();
        shader.name = name;
        return shader;
    }
}

public class Texture : Object {
    /// <summary>
    /// Internal here, so scripts can't read a texture's size, which Unity exposes as public width
    /// and height.
    /// </summary>
    internal int width, height;
}

public class Texture2D : Texture {
}

public class Sprite : Object {
    internal Texture2D texture;
    internal Rect rect;

    // The rect must lie within the texture.
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
        if (texture == null) throw new ArgumentNullException("texture");
        if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            throw new ArgumentException("Could not create a sprite: the rect lies outside the texture " + texture.name + ".");
        Sprite sprite = new Sprite();
        sprite.texture = texture;
        sprite.rect = rect;
        return sprite;
    }
}

public class Collider : Component {
    public bool enabled = true;
    public bool isTrigger;
}

public class BoxCollider : Collider {
    public Vector3 center;
    public Vector3 size = Vector3.one;
}

public class MeshCollider : Collider {
}

public class Rigidbody : Component {
    public bool isKinematic;
    public bool useGravity = true;
    public Vector3 inertiaTensor;
    public bool freezeRotation;
    public Vector3 velocity;
}

public class Animation : Behaviour {
}

public class AnimationClip : Object {
}

public class Collision {
}

public class AudioClip : Object {
    internal float length;
}

// This machine plays no sound: a source is playing for its clip's length, or for ever when it loops.
public class AudioSource : Behaviour {
    public AudioClip clip;
    public float volume = 1;
    public bool loop;
    float playedAt = float.NegativeInfinity;

    public void Play() {
        playedAt = Time.time;
    }

    public bool isPlaying {
        get { return clip != null && (loop ? playedAt > float.NegativeInfinity : Time.time < playedAt + clip.length); }
    }
}

// Resources/path.png is a Texture2D and Resources/path.wav an AudioClip, beside the built program.
public static class Resources {
    static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

    public static Object Load(string path) {
        return Load(path, null);
    }

    public static Object Load(string path, Type type) {
        string key = path + "|" + type;
        if (!loaded.ContainsKey(key)) loaded[key] = Read(Path.Combine(AppContext.BaseDirectory, "Resources", path), type);
        return loaded[key];
    }

    static Object Read(string file, Type type) {
        Object asset = null;
        if ((type == null || type.IsAssignableFrom(typeof(Texture2D))) && File.Exists(file + ".png")) {
            byte[] png = File.ReadAllBytes(file + ".png");
            Texture2D texture = new Texture2D();
            texture.width = BigEndian(png, 16);
            texture.height = BigEndian(png, 20);
            asset = texture;
        } else if ((type == null || type == typeof(AudioClip)) && File.Exists(file + ".wav")) {
            byte[] wav = File.ReadAllBytes(file + ".wav");
            AudioClip clip = new AudioClip();
            int bytesPerSecond = 0;
            for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4)) {
                string chunk = System.Text.Encoding.ASCII.GetString(wav, at, 4);
                if (chunk == "fmt ") bytesPerSecond = BitConverter.ToInt32(wav, at + 16);
                if (chunk == "data") clip.length = BitConverter.ToInt32(wav, at + 4) / (float)bytesPerSecond;
            }
            asset = clip;
        }
        if (asset != null) asset.name = Path.GetFileName(file);
        return asset;
    }

    static int BigEndian(byte[] bytes, int at) {
        return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
    }
}

}
