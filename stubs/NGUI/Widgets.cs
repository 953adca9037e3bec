// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel,
// UIPanel): they hold what they would draw; nothing is rendered.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [SerializeField] private float _alpha = 1;

    public float alpha
    {
        get { return _alpha; }
        set { _alpha = value; }
    }
}

public class UIWidget : UIRect
{
    /// <summary>
    /// This stub keeps color and alpha apart, so setting one leaves the other unchanged. In NGUI, a
    /// widget's alpha is its color's alpha.
    /// </summary>
    [SerializeField] private Color _color = Color.white;
    [SerializeField] private int _width = 100;
    [SerializeField] private int _height = 100;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public int width
    {
        get { return _width; }
        set { _width = value; }
    }

    public int height
    {
        get { return _height; }
        set { _height = value; }
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally
    }

    [SerializeField] private float _fillAmount = 1;
    [SerializeField] private Flip _flip;

    /// <summary>
    /// This stub keeps any value, whereas NGUI's UIBasicSprite clamps fillAmount to between 0 and
    /// 1.
    /// </summary>
    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = value; }
    }

    public Flip flip
    {
        get { return _flip; }
        set { _flip = value; }
    }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] private string _spriteName;

    public string spriteName
    {
        get { return _spriteName; }
        set { _spriteName = value; }
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] private Texture _mainTexture;

    public Texture mainTexture
    {
        get { return _mainTexture; }
        set { _mainTexture = value; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] private string _text = "";
    [SerializeField] private int _fontSize = 32;

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    public int fontSize
    {
        get { return _fontSize; }
        set { _fontSize = value; }
    }
}

public class UIPanel : UIRect
{
    [SerializeField] private int _depth;

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }
}
