/*
 * Each frame lowers the fracture material's alpha from 1 toward zero over about 1.5 seconds, and
 * destroys the object once alpha drops below 0.05.
 */
using UnityEngine;

public class ShellFadeOut : MonoBehaviour
{
    public GameObject[] shellParts;
    public Material fractureMat;
    public Color color;
    private float alpha = 1;

    private void Update()
    {
        alpha -= Time.deltaTime / 1.5f;
        if (alpha < 0.05f)
        {
            Destroy(gameObject);
        }
        else
        {
            fractureMat.SetColor("_Color", color.WithAlpha(alpha));
        }
    }
}
