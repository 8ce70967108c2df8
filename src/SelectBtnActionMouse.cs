/*
 * Gives a single button a mouse hover effect. Entering moves it to newPos at full scale with the
 * configured raycast padding; leaving or re-enabling puts it back at initPos, scale 0.9 and zero
 * padding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class SelectBtnActionMouse : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Button btn;
    [SerializeField]
    private Image btnImage;
    [SerializeField]
    private SpriteState sprite;
    [SerializeField]
    private Vector3 initPos;
    [SerializeField]
    private Vector3 newPos;
    [SerializeField]
    private Vector4 newRaycasrPadding;
    private Vector3 newScale = new Vector3(0.9f, 0.9f, 0.9f);
    private Vector3 initScale = new Vector3(1f, 1f, 1f);
    public void OnPointerEnter(PointerEventData eventData)
    {
        btn.spriteState = sprite;
        btn.transform.localPosition = newPos;
        btn.transform.localScale = initScale;
        btnImage.raycastPadding = newRaycasrPadding;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        btn.spriteState = sprite;
        btn.transform.localPosition = initPos;
        btn.transform.localScale = newScale;
        btnImage.raycastPadding = new Vector4(0, 0, 0, 0);
    }

    /// <summary>
    /// Resetting on enable means a button that was hovered when its object was disabled, and so
    /// never got a pointer exit, starts in its rest state.
    /// </summary>
    public void OnEnable()
    {
        btn.spriteState = sprite;
        btn.transform.localPosition = initPos;
        btn.transform.localScale = newScale;
        btnImage.raycastPadding = new Vector4(0, 0, 0, 0);
    }
}
