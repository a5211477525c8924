// Stand-in for NGUI's widgets: UIRect (anchors, alpha), UIWidget (colour, size, depth, pivot),
// UIBasicSprite, UISprite, UILabel, UITexture, NGUIText's alignment, UIAtlas with its sprite data,
// and UIFont. Nothing is drawn; the values are kept for the code and the host that read them.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    /// <summary>
    /// These are plain fields that take any value. In NGUI, width and height are properties that
    /// raise a value below the widget's minimum size up to that minimum.
    /// </summary>
    public int width = 100;
    public int height = 100;
    public int depth;
    public Pivot pivot = Pivot.Center;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum Flip { Nothing, Horizontally, Vertically, Both }
    public enum AdvancedType { Invisible, Sliced, Tiled }

    public Type type = Type.Simple;
    public Flip flip = Flip.Nothing;
    public AdvancedType centerType = AdvancedType.Sliced;
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public class UILabel : UIWidget
{
    /// <summary>
    /// A null text stays null in this stub. NGUI's UILabel stores it as an empty string.
    /// </summary>
    public string text = "";
    public int fontSize = 16;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public int spacingX;
    public int spacingY;
}

[Serializable]
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        return spriteList.Find(s => s.name == name);
    }
}

public class UIFont : MonoBehaviour
{
}
