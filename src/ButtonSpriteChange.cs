/*
 * Swaps a button's Image between a highlight texture and a base texture, building a fresh Sprite
 * from the whole texture each time. The InChildren variants target the first child Image and the
 * others target the Image on this object. All four methods share the one sprite field, so each
 * call destroys the sprite made by the previous call of any of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSpriteChange : MonoBehaviour
{
    [SerializeField] public Texture2D highLightTex;
    [SerializeField] Texture2D baseTex;
    // The sprite made last; the next one replaces and destroys it.
    Sprite sprite;

    /// <summary>
    /// Only stores the texture; InventoryButton calls HighLightButton right after this to show it.
    /// </summary>
    public void ChangeHighlightTex(Texture2D _highlight)
    {
        highLightTex = _highlight;
    }

    public void HighLightButtonInChildren()
    {
        // Builds a new centred Sprite (the pivot is normalized) in place of the last one.
        Destroy(sprite);
        sprite = Sprite.Create(highLightTex, new Rect(0, 0, highLightTex.width, highLightTex.height), new Vector2(0.5f, 0.5f));
        GetComponentInChildren<Image>().sprite = sprite;
    }

    public void BaseButtonInChildren()
    {
        Destroy(sprite);
        sprite = Sprite.Create(baseTex, new Rect(0, 0, baseTex.width, baseTex.height), new Vector2(0.5f, 0.5f));
        GetComponentInChildren<Image>().sprite = sprite;
    }

    /// <summary>
    /// Same as HighLightButtonInChildren, but requires an Image on this object itself.
    /// </summary>
    public void HighLightButton()
    {
        Destroy(sprite);
        sprite = Sprite.Create(highLightTex, new Rect(0, 0, highLightTex.width, highLightTex.height), new Vector2(0.5f, 0.5f));
        GetComponent<Image>().sprite = sprite;
    }

    public void BaseButton()
    {
        Destroy(sprite);
        sprite = Sprite.Create(baseTex, new Rect(0, 0, baseTex.width, baseTex.height), new Vector2(0.5f, 0.5f));
        GetComponent<Image>().sprite = sprite;
    }
}
