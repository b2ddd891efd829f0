// Small working replacement of the ex2D sprite classes: atlas frames, sprite, sprite font. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class exAtlas : Object
{
    public class Element { public string name; public float width, height; }
    public List<Element> elements = new List<Element>();
    public int GetIndexByName(string name) => elements.FindIndex(e => e.name == name);
}

public class exSpriteBase : MonoBehaviour
{
    public Vector2 scale = Vector2.one;
}

public class exSprite : exSpriteBase
{
    public exAtlas atlas;
    public int index;
    public Color color = Color.white;

    public void SetSprite(exAtlas atlas, int index) { this.atlas = atlas; this.index = index; }
    public void SetSprite(exAtlas atlas, int index, bool keepSize) { SetSprite(atlas, index); }
    public void setAlpha(float a) { color.a = a; }

    // The frame's size times scale, centred on (0,0): units relative to the sprite's position.
    public Rect boundingRect
    {
        get
        {
            if (atlas == null || index < 0 || index >= atlas.elements.Count) return new Rect();
            var e = atlas.elements[index];
            float w = e.width * scale.x, h = e.height * scale.y;
            return new Rect(-w / 2, -h / 2, w, h);
        }
    }

    public bool IsBoundHit(Vector3 p) => boundingRect.Contains(p - transform.position);
}

public class exSpriteFont : exSpriteBase
{
    public string text;
    public Color topColor, botColor;
}
