/*
 * Tints the assigned UI Image with a given color and logs it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarColorSetter : MonoBehaviour
{
    public Image mainImage;

    public void setColor(Color color)
    {
        // Does nothing when no Image is assigned or it was destroyed.
        if(mainImage)
        {
            mainImage.color = color;
            Debug.Log("COLOR " + color);
        }
    }
}
