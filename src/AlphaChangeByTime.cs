/*
 * Fades a RawImage or a TMP text in or out over a set number of seconds by changing the alpha of a
 * cached color and writing that color back to the chosen target each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaChangeByTime : MonoBehaviour
{
    [SerializeField] private float time;
    [SerializeField] private bool isIncrease;
    [SerializeField] private Type type;
    [SerializeField] private RawImage image;
    [SerializeField] private TMPro.TMP_Text text;

    private Color color;

    private float timer = 0;

    private enum Type { RAWIMAGE, TEXT}


    // Start is called before the first frame update
    void Start()
    {
        // The starting color is copied once, so RGB changes made to the target later are
        // overwritten every frame.
        switch (type)
        {
            case Type.RAWIMAGE:
                color = image.color;
                break;
            case Type.TEXT:
                color = text.color;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (timer <= time)
        {
            if(isIncrease)
            {
                // Alpha is the elapsed fraction: time 2 and timer 0.5 give 0.25, or 0.75 when
                // decreasing.
                color.a = timer / time;
            }
            else
            {
                color.a = 1 - timer / time;
            }
            
            // Once timer passes time the alpha stops changing and keeps its last value.
            timer += Time.deltaTime;
        }

        switch (type)
        {
            case Type.RAWIMAGE:
                image.color = color;
                break;
            case Type.TEXT:
                text.color = color;
                break;
        }
    }
}
