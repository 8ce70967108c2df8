using UnityEngine;

public class DisableMouseStart : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Hides the cursor once when this object starts; nothing here shows it again.
        Cursor.visible = false;
    }

}
