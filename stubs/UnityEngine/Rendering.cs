// Stand-in for the Unity engine's seen things: cameras (orthographic), renderers and materials,
// lights, particle emitters, text meshes and the GUI elements (GUITexture, GUIText, GUILayer).
// Nothing is drawn: they keep what scripts set, and the host's screen lists them.
using System.Globalization;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 10;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in FindTagged("MainCamera")) { Camera c = go.camera; if (c && c.enabled) return c; }
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }

        static GameObject[] FindTagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

        float PixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + local.x * PixelsPerUnit, Screen.height / 2f + local.y * PixelsPerUnit, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit, (position.y - Screen.height / 2f) / PixelsPerUnit, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
        }

        // Where a world point shows on screen, in GUI coordinates (origin top-left).
        internal static string GuiPoint(Vector3 world)
        {
            Camera cam = main;
            if (!cam) return "";
            Vector3 s = cam.WorldToScreenPoint(world);
            return string.Format(CultureInfo.InvariantCulture, " ({0},{1})", Mathf.RoundToInt(s.x), Mathf.RoundToInt(Screen.height - s.y));
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null for a name it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : "material"; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material _material;
        [System.NonSerialized] bool own;

        public Material material
        {
            get
            {
                if (!own) { _material = _material ? new Material(_material) : new Material(Shader.Find("Diffuse")); own = true; }
                return _material;
            }
            set { _material = value; own = true; }
        }

        internal override string Describe()
        {
            if (!enabled) return null;
            Vector3 p = transform.position;
            return "object " + gameObject.name + Camera.GuiPoint(p) + " world " + p + (own ? " " + _material.color : "");
        }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEnergy, maxEnergy;
    }

    public class TextMesh : Component
    {
        public string text = "";

        internal override string Describe()
        {
            Renderer r = renderer;
            if (r && !r.enabled) return null;
            return "text" + Camera.GuiPoint(transform.position) + " \"" + text.Replace("\n", "\\n") + "\"" + (r ? " " + r.material.color : "");
        }
    }

    public class GUIElement : Behaviour
    {
        /// <summary>
        /// Always false in this stub, and GUIText keeps it, so text never reports a hit, while
        /// Unity's GUIElement.HitTest checks the element's screen rect.
        /// </summary>
        public virtual bool HitTest(Vector3 screenPosition) { return false; }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        // The screen rect, bottom-left origin: the viewport position and scale plus the pixel inset.
        internal Rect ScreenRect
        {
            get
            {
                Vector3 p = transform.position, s = transform.localScale;
                return new Rect(p.x * Screen.width - s.x * Screen.width / 2 + pixelInset.x, p.y * Screen.height - s.y * Screen.height / 2 + pixelInset.y,
                    pixelInset.width + s.x * Screen.width, pixelInset.height + s.y * Screen.height);
            }
        }

        public override bool HitTest(Vector3 screenPosition) { return enabled && ScreenRect.Contains(screenPosition); }

        internal override string Describe()
        {
            if (!enabled) return null;
            Rect r = ScreenRect;
            return string.Format(CultureInfo.InvariantCulture, "guitexture {0} ({1},{2},{3},{4}) {5}", gameObject.name, Mathf.RoundToInt(r.x),
                Mathf.RoundToInt(Screen.height - r.yMax), Mathf.RoundToInt(r.width), Mathf.RoundToInt(r.height), texture ? "[" + texture.name + "]" : "[none]")
                + (color != new Color(0.5f, 0.5f, 0.5f, 0.5f) ? " " + color : "");
        }
    }

    public class GUIText : GUIElement
    {
        public string text = "";
        public Vector2 pixelOffset;
        public Material material = new Material(Shader.Find("Font"));

        internal override void Cloned() { material = new Material(material); }

        internal override string Describe()
        {
            if (!enabled) return null;
            Vector3 p = transform.position;
            return string.Format(CultureInfo.InvariantCulture, "guitext {0} ({1},{2}) \"{3}\" {4}", gameObject.name,
                Mathf.RoundToInt(p.x * Screen.width + pixelOffset.x), Mathf.RoundToInt(Screen.height - (p.y * Screen.height + pixelOffset.y)),
                text.Replace("\n", "\\n"), material.color);
        }
    }

    public class GUILayer : Behaviour
    {
        // The frontmost element (highest z) under the point.
        public GUIElement HitTest(Vector3 screenPosition)
        {
            GUIElement hit = null;
            foreach (GameObject go in Scene.Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is GUIElement && ((GUIElement)c).HitTest(screenPosition) && (hit == null || c.transform.position.z >= hit.transform.position.z)) hit = (GUIElement)c;
            }
            return hit;
        }
    }
}
