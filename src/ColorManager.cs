using System.Collections.Generic;
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public Color[] colors;
    public Camera cam;

    // A random colour from the list other than the one the camera shows now.
    public void ChangeColor()
    {
        List<Color> others = new List<Color>();
        for (int i = 0; i < colors.Length; i++)
        {
            if (colors[i] != cam.backgroundColor)
            {
                others.Add(colors[i]);
            }
        }
        cam.backgroundColor = others[Random.Range(0, others.Count)];
    }
}
