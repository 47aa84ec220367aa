// A stand-in for the Unity engine, not Unity itself: assets, audio, 2D physics and UI components.
// Drawing, layout, sound output and physics are not simulated: their members store values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>
    /// Blank: there is no art here, only the name.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetColor(string name, Color value) => properties[name] = value;

        public void SetFloat(string name, float value) => properties[name] = value;

        public float GetFloat(string name) => properties.TryGetValue(name, out object value) ? (float)value : 0;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public class Gradient
    {
        /// <summary>
        /// Sorted by time, from 0 to 1.
        /// </summary>
        public GradientColorKey[] colorKeys;

        /// <summary>
        /// Interpolates linearly between the keys around time; before the first and after the last key their colour holds.
        /// </summary>
        public Color Evaluate(float time)
        {
            time = Mathf.Clamp01(time);
            GradientColorKey previous = colorKeys[0];
            foreach (GradientColorKey key in colorKeys)
            {
                if (key.time >= time)
                    return key.time == previous.time ? key.color : Vector4.Lerp(previous.color, key.color, (time - previous.time) / (key.time - previous.time));
                previous = key;
            }
            return previous.color;
        }
    }

    /// <summary>
    /// The device's output is standard output: each one-shot prints "sound: NAME".
    /// </summary>
    public class AudioSource : Component
    {
        public float volume = 1, pitch = 1;

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class Canvas : Component
    {
        /// <summary>
        /// Layout is not simulated: sizes and positions are already final.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size;
    }

    /// <summary>
    /// Marks a click target; the host says what the pointer is over.
    /// </summary>
    public class CircleCollider2D : Component
    {
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public Vector2 velocity;

        /// <summary>
        /// Only stores the push, as an impulse on a mass of 1: nothing moves the body.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Material material;
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public Sprite sprite;

        /// <summary>
        /// Blank sprites have no pixel size, so the size stays as it is.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Slider : Component
    {
        public RectTransform fillRect;
        private float sliderValue;

        /// <summary>
        /// Clamped to 0..1; moves the fill's right anchor with it.
        /// </summary>
        public float value
        {
            get => sliderValue;
            set
            {
                sliderValue = Mathf.Clamp01(value);
                fillRect.anchorMax = new Vector2(sliderValue, fillRect.anchorMax.y);
            }
        }
    }

    public class CanvasScaler : Component
    {
        public float referencePixelsPerUnit = 100;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// AudioManager names this namespace and uses none of its types; a namespace reaches another assembly only
    /// through a type in it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
        public float fontSize = 36;
    }
}
