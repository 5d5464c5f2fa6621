// Stand-in for the Unity engine (not Unity's code): assets (Sprite, TextAsset, ...) and plain components.
namespace UnityEngine
{
    // A blank placeholder: the game's art is not part of the project.
    public class Sprite : Object
    {
        internal Sprite(string name)
        {
            this.name = name;
        }

        public Rect rect { get; } = new Rect(0, 0, 100, 100);
    }

    public class RuntimeAnimatorController : Object
    {
        internal RuntimeAnimatorController(string name)
        {
            this.name = name;
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }

        public string text { get; }
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    // Holds its settings; nothing plays.
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public class Camera : Behaviour
    {
        internal static Camera mainCamera;

        public float orthographicSize { get; set; } = 5f;

        // The one main camera, made on first use (and again after a reset).
        public static Camera main
        {
            get
            {
                if (mainCamera == null)
                {
                    var go = new GameObject("Main Camera");
                    go.transform.localPosition = new Vector3(0, 0, -10);
                    mainCamera = go.AddComponent<Camera>();
                }
                return mainCamera;
            }
        }
    }
}
