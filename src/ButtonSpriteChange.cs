using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps Image sprites between base and highlight textures.
/// </summary>
public class ButtonSpriteChange : MonoBehaviour
{
    [SerializeField] public Texture2D highLightTex;
    [SerializeField] Texture2D baseTex;

    public void ChangeHighlightTex(Texture2D _highlight)
    {
        highLightTex = _highlight;
    }

    public void HighLightButtonInChildren()
    {
        // Builds a new Sprite on each call. The pivot argument is normalized in Unity, so width/2
        // sets it far outside the sprite, not at its centre.
        Sprite sprite = Sprite.Create(highLightTex, new Rect(0, 0, highLightTex.width, highLightTex.height), new Vector2(highLightTex.width / 2, highLightTex.height / 2));
        // The InChildren variants change the first Image found, which may be this object's own.
        GetComponentInChildren<Image>().sprite = sprite;
    }

    public void BaseButtonInChildren()
    {
        Sprite sprite = Sprite.Create(baseTex, new Rect(0, 0, baseTex.width, baseTex.height), new Vector2(baseTex.width / 2, baseTex.height / 2));
        GetComponentInChildren<Image>().sprite = sprite;
    }

    public void HighLightButton()
    {
        Sprite sprite = Sprite.Create(highLightTex, new Rect(0, 0, highLightTex.width, highLightTex.height), new Vector2(highLightTex.width / 2, highLightTex.height / 2));
        GetComponent<Image>().sprite = sprite;
    }

    public void BaseButton()
    {
        Sprite sprite = Sprite.Create(baseTex, new Rect(0, 0, baseTex.width, baseTex.height), new Vector2(baseTex.width / 2, baseTex.height / 2));
        GetComponent<Image>().sprite = sprite;
    }
}
